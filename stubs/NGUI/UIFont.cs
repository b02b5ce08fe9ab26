// Stand-in for NGUI's UIFont (NGUI is not here): a bitmap font asset, referenced by labels.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
