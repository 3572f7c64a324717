namespace GoogleMobileAds.Api
{
    // Represents the type of Native Ads.
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, so it is also the default value, 0.
        /// </summary>
        CustomTemplate
    }
}
