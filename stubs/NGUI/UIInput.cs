// Stand-in for NGUI's UIInput (NGUI is not here): a text field; its label shows the value and a
// change of value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = string.Empty;
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}
}
