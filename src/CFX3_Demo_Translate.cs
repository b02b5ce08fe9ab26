/*
 * Gives the object a random starting orientation, with each Euler axis kept or zeroed by the
 * rotation mask. It then moves the object along its local axis at speed units per second every
 * frame.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
	public bool gravity;

	Vector3 dir;
		
	public float speed = 30.0f;
	public Vector3 rotation = Vector3.forward;
	
	public Vector3 axis = Vector3.forward;

	// Use this for initialization
	void Start()
	{
		dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));

		// Component-wise multiply: the default (0,0,1) keeps only the random z angle and zeroes x
		// and y.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	// Update is called once per frame
	void Update()
	{
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
		
	}
}
