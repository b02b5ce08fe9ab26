/*
 * Holds title, content and jewel labels for a consumable item button; it has no behavior of its
 * own.
 */
using UnityEngine;
using LitJson;

public class ConsumeItemButton : MonoBehaviour {
	public UILabel title;
	public UILabel content;
	public UILabel jewel;

	private void Start () {
		
	}

	private void Update () {
		
	}
}
