// Stand-in for NGUI's UIBasicSprite (NGUI is not here): the fill amount shared by sprites and textures.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
