// Stand-in for NGUI's UIScrollView (NGUI is not here): a scrollable area, referenced by drag handles.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
