using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	/// <summary>
	/// Accumulated lifetime in seconds since the first Update.
	/// </summary>
	private float sumTime;
    public float autoDestroyTime = 3.0f;

	// Use this for initialization
	void Start()
	{
    }

	
	// Update is called once per frame
	void Update () 
	{
        if(this.sumTime < autoDestroyTime) {
            this.sumTime += Time.deltaTime;
        }
        else {
            // Runs on the first frame after sumTime reaches autoDestroyTime, so zero or less
            // destroys on the first Update.
            Object.DestroyObject(this.gameObject);         
        }
	}
}
