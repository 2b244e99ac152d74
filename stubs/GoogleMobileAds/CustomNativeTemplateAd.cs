// Stand-in for GoogleMobileAds.Api.CustomNativeTemplateAd (Google Mobile Ads): only named by the game's event args.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
