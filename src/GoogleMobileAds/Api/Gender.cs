namespace GoogleMobileAds.Api
{
    // Represents the Gender of the user to be sent in an ad request.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so a default Gender value means unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
