using UnityEngine;

/// <summary>
/// Every method is empty, so calls have no effect.
/// </summary>
public class GAnalyticsManager : SingletonMono<GAnalyticsManager> {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init()
	{
	}

	public void LogMenu(GameMenu menu)
	{
	}

	public void IncreaseAsset(AssetType at, long amount, AssetGainReason reason, long beforeTotalAmount)
	{
	}
}
