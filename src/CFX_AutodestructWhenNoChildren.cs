using UnityEngine;

/// <summary>
/// Destroy this object when there are no children left.
/// </summary>

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	void Update ()
	{
		// This also fires on the first frame if the object starts with no children.
		if (transform.childCount == 0)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
