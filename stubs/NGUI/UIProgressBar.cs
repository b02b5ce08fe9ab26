// Stand-in for NGUI's UIProgressBar (NGUI is not here): a bar filled from 0 to 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
