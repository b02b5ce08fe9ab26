// Stand-in for NGUI's UIButtonColor (NGUI is not here): the colour a button shows when idle.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
}
