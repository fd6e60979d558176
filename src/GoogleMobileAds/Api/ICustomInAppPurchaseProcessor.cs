namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom inapp purchase processor protocol. Enables publisher to override purchase
    /// processing details.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Called to handle a purchase supplied by the publisher.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
