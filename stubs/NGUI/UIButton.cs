// Stand-in for NGUI's UIButton (NGUI is not here): runs its onClick list when clicked while enabled.
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	// The sprite shown when idle; the button's own sprite takes the name.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	// The click NGUI's camera sends to the tapped object.
	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
