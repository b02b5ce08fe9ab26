// Stand-in for AdMob's GoogleMobileAds.Api.BannerView (the AdMob plug-in is not here): nothing is
// shown; the banner remembers its request and whether it was asked to show, and the last banner
// shown is kept (the one the screen would hold).
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public readonly AdPosition position;
		public AdRequest request;
		public bool shown;
		public static BannerView current;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			this.request = request;
		}

		public void Show()
		{
			shown = true;
			current = this;
		}
	}
}
