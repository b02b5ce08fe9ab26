// Stand-in for NGUI's UISprite (NGUI is not here): names a sprite in an atlas.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
}
