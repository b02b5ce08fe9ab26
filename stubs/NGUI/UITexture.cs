// Stand-in for NGUI's UITexture (NGUI is not here): shows one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}
