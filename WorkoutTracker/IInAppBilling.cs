namespace WorkoutTracker
{
    /// <summary>
    /// Store-neutral view of a purchasable item. NativeObject keeps the platform's own object, and
    /// Price is a display string rather than a number.
    /// </summary>
    public class CrossPlatformPurchase
    {
        public string Id { get; set; }

        public string Price { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string CurrencyCode { get; set; }

        public object NativeObject { get; set; }
    }

    public class Receipt
    {
        public string Id { get; set; }

        public string BundleId { get; set; }
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// Apple receipts carry raw bytes; Google receipts carry a purchase token and developer payload
    /// instead.
    /// </summary>
    public class AppleReceipt : Receipt
    {
        public byte[] Data { get; set; }
    }

    public class GoogleReceipt : Receipt
    {
        /// <summary>
        /// An arbitrary string
        /// </summary>
        public string DeveloperPayload { get; set; }

        /// <summary>
        /// A token that uniquely identifies a purchase for a given item and user pair.
        /// </summary>
        public string PurchaseToken { get; set; }
    }
}
