// Stand-in for NGUI's UILabel (NGUI is not here): keeps its text, font settings and colours.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }

	public string text = string.Empty;
	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 16;
	public int spacingX;
	public int spacingY;
	public Color effectColor = Color.black;
	public Overflow overflowMethod = Overflow.ShrinkContent;

	// A freely resizing label takes the size of its text: half the font size per character and
	// one font size plus spacingY per line.
	public override int width
	{
		get
		{
			if (overflowMethod != Overflow.ResizeFreely) return mWidth;
			int longest = 0;
			foreach (string line in Lines()) longest = Mathf.Max(longest, line.Length);
			return longest * (fontSize / 2 + spacingX);
		}
		set { mWidth = value; }
	}

	public override int height
	{
		get
		{
			if (overflowMethod != Overflow.ResizeFreely) return mHeight;
			return Lines().Length * (fontSize + spacingY);
		}
		set { mHeight = value; }
	}

	string[] Lines()
	{
		return (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
	}
}
