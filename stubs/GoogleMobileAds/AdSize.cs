// Stand-in for AdMob's GoogleMobileAds.Api.AdSize and AdPosition (the AdMob plug-in is not here).
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition
	{
		Bottom
	}
}
