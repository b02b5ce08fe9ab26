// Stand-in for 2D Toolkit's tk2dTextMesh (2D Toolkit is not here): a text in the game world with a
// top and a bottom colour and a scale.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public Color color2 = Color.white;
	public Vector3 scale = Vector3.one;
}
