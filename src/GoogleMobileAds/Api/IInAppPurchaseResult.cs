/*
 * Purchase result exposing its product ID and a finishing call.
 */
using System;

namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseResult
    {
        String ProductId { get; }
        void FinishPurchase();
    }
}
