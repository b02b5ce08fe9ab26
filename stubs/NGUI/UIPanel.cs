// Stand-in for NGUI's UIPanel (NGUI is not here): a clipped area with a draw depth.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	// Brings the anchored rects under the panel up to date.
	public void Refresh()
	{
		foreach (UIRect rect in GetComponentsInChildren<UIRect>(true)) rect.UpdateAnchors();
	}
}
