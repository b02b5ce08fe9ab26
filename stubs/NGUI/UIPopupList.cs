// Stand-in for NGUI's UIPopupList (NGUI is not here): a drop-down list of items; a change of the
// chosen value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public UIFont bitmapFont;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}
