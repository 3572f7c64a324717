namespace GoogleMobileAds.Api
{
    // The result of an in-app purchase.
    public interface IInAppPurchaseResult
    {
        // A string used to uniquely identify a product that the user is attempting to
        // purchase.
        string ProductId { get; }

        // Finishes the transaction and finalizes the purchase.
        void FinishPurchase();
    }
}
