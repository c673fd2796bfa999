// Stand-ins for the platform services that the app asks DependencyService for; the phone
// registers them. Store stands in for App Store / Google Play billing and answers unpaid: only a
// test's own call sets Subscription.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WorkoutTracker;

namespace Phone
{
    public class Store : IPurchaseService, IProcessMembership
    {
        static readonly Dictionary<string, (string Title, string Price)> PriceList = new Dictionary<string, (string, string)>
        {
            [AppConstant.GooglePlayMonthlySubscriptionProductName] = ("Monthly Subscription", "$9.99"),
            [AppConstant.GooglePlayQuarterlySubscriptionProductName] = ("Quarterly Subscription", "$24.99"),
            [AppConstant.GooglePlayYearlySubscriptionProductName] = ("Yearly Subscription", "$89.99"),
            [AppConstant.ItunesMonthlySubscriptionProductName] = ("Monthly Subscription", "$9.99"),
            [AppConstant.ItunesQuarterlySubscriptionProductName] = ("Quarterly Subscription", "$24.99"),
            [AppConstant.ItunesYearlySubscriptionProductName] = ("Yearly Subscription", "$89.99"),
        };

        public SubscriptionPurchase Subscription { get; set; }

        public Task<CrossPlatformPurchase[]> GetPrices(params string[] ids) =>
            Task.FromResult(ids.Where(PriceList.ContainsKey)
                .Select(id => new CrossPlatformPurchase { Id = id, Title = PriceList[id].Title, Price = PriceList[id].Price })
                .ToArray());

        public Task<Receipt> Buy(CrossPlatformPurchase purchase) => Task.FromResult<Receipt>(null);

        public Task<bool> IsMemberCurrentIAP() =>
            Task.FromResult(Subscription != null && DateTime.Now < Subscription.ExpirationDateTime);

        /// <summary>
        /// One day a day from the purchase date on, while the subscription is current.
        /// </summary>
        public async Task<int> RevealedDaysCount() =>
            await IsMemberCurrentIAP() ? (DateTime.Now.Date - Subscription.PurchaseDateTime.Date).Days + 1 : 0;
    }

    /// <summary>
    /// Keeps the text only in this object, so nothing reaches the machine's clipboard.
    /// </summary>
    class Clipboard : IClipboardService
    {
        string text;

        public void CopyToClipboard(string text) => this.text = text;
        public string PasteFromClipboard() => text;
    }

    /// <summary>
    /// Prints to the phone's output instead of posting a system notification. A later Notify or
    /// Cancel silences any pending one.
    /// </summary>
    class LocalNotification : ILocalNotification
    {
        readonly Phone phone;
        int scheduled;

        public LocalNotification(Phone phone) => this.phone = phone;

        public void Notify(string notificationTitle, string notificationText, int restSeconds)
        {
            var id = ++scheduled;
            phone.Print($"(notification set for {restSeconds} s)");
            phone.Loop.StartTimer(TimeSpan.FromSeconds(restSeconds), () =>
            {
                if (id == scheduled)
                    phone.Print($"NOTIFICATION {notificationTitle}: {notificationText}");
                return false;
            });
        }

        public void Cancel()
        {
            scheduled++;
            phone.Print("(notification cancelled)");
        }
    }

    class StoreApp : IRequestReview, ILaunchPlayStoreApp
    {
        readonly Phone phone;

        public StoreApp(Phone phone) => this.phone = phone;

        public void RequestReview() => phone.Print("(the store's review prompt would open)");
        public void LaunchPlayStoreApp() => phone.Print("(the store's page of the app would open)");
    }
}
