// Stand-in for Plugin.InAppBilling, which no registry serves. It is a billing stand-in and
// answers unpaid: GetPurchasesAsync returns only the purchases that a test's own call adds.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
    }
}

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBilling Current { get; } = new InAppBilling();
    }

    public class InAppBilling
    {
        public List<InAppBillingPurchase> Purchases { get; } = new List<InAppBillingPurchase>();

        public Task<bool> ConnectAsync(ItemType itemType) => Task.FromResult(true);

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
            Task.FromResult<IEnumerable<InAppBillingPurchase>>(Purchases.ToArray());

        public Task DisconnectAsync() => Task.CompletedTask;
    }
}
