using UnityEngine;

public class MsgManager : SingletonMono<MsgManager> {
	public string deviceID = string.Empty;
	public string country = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init()
	{
	}

	/// <summary>
	/// Stores the value and writes it to the debug log.
	/// </summary>
	public void SetCountry (string s) {
		country = s;
		Debug.Log("country:" + country);
	}

	/// <summary>
	/// The device ID is written to the debug log.
	/// </summary>
	public void SetDeviceID (string s) {
		deviceID = s;
		Debug.Log("deviceID:" + deviceID);
	}
}
