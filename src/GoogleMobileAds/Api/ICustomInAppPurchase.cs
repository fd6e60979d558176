namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Custom inapp purchase protocol. Enables publisher to provide their own
    /// purchase details.
    /// </summary>
    /// 
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Product identifier for the purchase, with a way to report how it ended.
        /// </summary>
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// Possible final outcomes of a custom purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
