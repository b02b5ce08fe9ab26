using UnityEngine;

/// <summary>
/// Value from "from" to "to" at progress t (clamped to 0..1).
/// </summary>
public static class Interpolate
{
	public static float Linear(float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * t;
	}

	/// <summary>
	/// Slow start, fast middle, slow end: cubic on each half.
	/// </summary>
	public static float EaseInOutCubic(float from, float to, float t)
	{
		t = Mathf.Clamp01(t) * 2f;
		float half = (to - from) / 2f;
		if (t < 1f)
		{
			return from + half * t * t * t;
		}
		t -= 2f;
		return from + half * (t * t * t + 2f);
	}
}
