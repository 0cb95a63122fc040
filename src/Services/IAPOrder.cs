namespace Services
{
    /// <summary>
    /// The buyer of an in-app purchase; gets InappPurchaseManager.purchaseSucceed or purchaseFailed.
    /// </summary>
    public interface IAPOrder
    {
        void ReceiveResult(int resultCode);
    }
}
