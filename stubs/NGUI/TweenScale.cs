// Stand-in for NGUI's TweenScale (NGUI is not here): changes an object's local scale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor, bool finished)
	{
		transform.localScale = finished ? to : from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Prepare<TweenScale>(go);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.Restart(duration);
		return comp;
	}
}
