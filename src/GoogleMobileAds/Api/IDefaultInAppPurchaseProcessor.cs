namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in app purchase processor interface.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Takes a completed purchase and checks SKUs against the Android public key.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }
}
