// Stand-in for NGUI's UIToggle (NGUI is not here): a check box; a change of value runs onChange.
// Toggles sharing a non-zero group act as radio buttons: turning one on turns the others off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in list.ToArray())
					if (other != this && other != null && other.group == group) other.value = false;
			}
			EventDelegate.Execute(onChange);
		}
	}

	protected void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}

	protected void OnDestroy()
	{
		list.Remove(this);
	}
}
