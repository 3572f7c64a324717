namespace GoogleMobileAds.Api
{
    /// A processor for validating and finishing in-app purchases.
    public interface IDefaultInAppPurchaseProcessor
    {
        /// Called when an in-app purchase has been validated and processed.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// Called to check whether a product ID is recognized.
        bool IsValidPurchase(string sku);

        /// Gets the Android public key.
        string AndroidPublicKey { get; }
    }
}
