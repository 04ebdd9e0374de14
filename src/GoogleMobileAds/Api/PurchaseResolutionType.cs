/*
 * Outcomes that ICustomInAppPurchase.RecordResolution can record for a purchase.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
