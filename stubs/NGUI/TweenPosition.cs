// Stand-in for NGUI's TweenPosition (NGUI is not here): moves an object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor, bool finished)
	{
		transform.localPosition = finished ? to : from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Prepare<TweenPosition>(go);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.Restart(duration);
		return comp;
	}
}
