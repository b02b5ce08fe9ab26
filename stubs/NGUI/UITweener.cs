// Stand-in for NGUI's UITweener (NGUI is not here): runs a value from one end to the other over
// game time, after an optional delay, shaped by an animation curve; the end value is applied
// exactly and the tween then switches itself off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve;
	public float duration = 1f;
	public float delay;

	float mElapsed;

	protected void Restart(float duration)
	{
		this.duration = duration;
		mElapsed = 0f;
		enabled = true;
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}

	protected void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay) return;
		float factor = duration > 0f ? (mElapsed - delay) / duration : 1f;
		if (factor >= 1f)
		{
			Sample(1f, true);
			enabled = false;
			return;
		}
		Sample(animationCurve != null ? animationCurve.Evaluate(factor) : factor, false);
	}

	protected abstract void Sample(float factor, bool finished);

	protected static T Prepare<T>(GameObject go) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}
}
