/// <summary>
/// currentAsset has six entries indexed by Gold, Heart, Jewel and HonorPoint. Names go to the server.
/// </summary>
public enum AssetType
{
	Gold = 0,
	Heart = 1,
	Jewel = 2,
	HonorPoint = 3,
	Item = 4,
	ResetItem = 5,
	SpeedItem1 = 6,
	None = 7,
}
