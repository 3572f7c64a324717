namespace GoogleMobileAds.Api
{
    // A processor for custom in-app purchases.
    public interface ICustomInAppPurchaseProcessor
    {
        // Called to process an in-app purchase.
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
