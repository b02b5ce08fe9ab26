// Stand-in for AdMob's GoogleMobileAds.Api.AdRequest (the AdMob plug-in is not here): an ad request.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
