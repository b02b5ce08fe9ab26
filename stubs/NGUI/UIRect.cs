// Stand-in for NGUI's UIRect (NGUI is not here): the base of widgets and panels, with a left anchor.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float absolute;

		// Keeps the edge localPos away from the target, measured in parent's space.
		public void SetHorizontal(Transform parent, float localPos)
		{
			float targetX = 0f;
			if (target != null && parent != null) targetX = target.position.x - parent.position.x;
			absolute = localPos - targetX;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		leftAnchor.absolute = 0f;
		UpdateAnchors();
	}

	// The anchored rect follows its target along x, keeping the offset.
	public void UpdateAnchors()
	{
		Transform t = leftAnchor.target;
		if (t == null) return;
		if (t.parent == transform.parent)
		{
			Vector3 p = transform.localPosition;
			p.x = t.localPosition.x + leftAnchor.absolute;
			transform.localPosition = p;
		}
		else
		{
			Vector3 p = transform.position;
			p.x = t.position.x + leftAnchor.absolute;
			transform.position = p;
		}
	}

	protected virtual void Update()
	{
		UpdateAnchors();
	}
}
