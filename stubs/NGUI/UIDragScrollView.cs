// Stand-in for NGUI's UIDragScrollView (NGUI is not here): names the scroll view a drag moves.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
