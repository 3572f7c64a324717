using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // A representation of an in-app purchase from a custom native ad.
    public interface ICustomInAppPurchase
    {
        // A string used to uniquely identify a product that the user is attempting to
        // purchase.
        string ProductId { get; }

        // Record resolution for this purchase.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
