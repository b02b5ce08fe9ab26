/*
 * Empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class PopupMyInfo : MonoBehaviour
{
	void Start ()
    {
        
	}
	
	void Update ()
    {
		
	}
}
