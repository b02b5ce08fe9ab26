// Stand-in for NGUI's UIGrid (NGUI is not here): lays its children out in cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive;

	// Places child n in cell n, going right (Horizontal) or down (Vertical), wrapping after
	// maxPerLine when that is set. Children move at once.
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child == null) continue;
			if (hideInactive && !child.gameObject.activeSelf) continue;
			children.Add(child);
		}
		if (sorting == Sorting.Alphabetic)
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			int x = arrangement == Arrangement.Horizontal ? along : across;
			int y = arrangement == Arrangement.Horizontal ? across : along;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
		}
	}
}
