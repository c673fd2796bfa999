/*
 * Lists the three subscription plans with their store prices and lets the user pick one, restore
 * earlier purchases or open the terms and privacy links. Each time the page appears, the plan
 * buttons are disabled, any pending app-wide alert is shown once and cleared, and the prices are
 * fetched again from the platform store through the purchase service. The buttons are re-enabled
 * only after all three products have been found and their prices written into the button text.
 * Choosing a plan writes the product and its length in months to static App state and sends a
 * message asking for the subscribe page. Restoring checks each product with the billing helper,
 * refreshes membership state and sends a message for the main page when workout days are revealed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Set by GetProducts and read by the click handlers, which depend on the buttons being
        /// enabled only after all three have been filled.
        /// </summary>
        private CrossPlatformPurchase monthlySubscriptionProduct;
        private CrossPlatformPurchase quarterlySubscriptionProduct;
        private CrossPlatformPurchase yearlySubscriptionProduct;

        #endregion

        #region Constructor

        public PlanPage()
        {
            this.InitializeComponent();

            // Gives pages pushed on top of this one a back button with no title text.
            NavigationPage.SetBackButtonTitle(this, "");

            // Labels have no click event, so taps on them are caught with gesture recognizers.
            var termsPrivacyTap = new TapGestureRecognizer();
            termsPrivacyTap.Tapped += TermsPrivacyLabel_Tapped;
            TermsPrivacyLabel.GestureRecognizers.Add(termsPrivacyTap);

            var restorePurchasesTap = new TapGestureRecognizer();
            restorePurchasesTap.Tapped += RestorePurchasesLabel_Tapped;
            RestorePurchasesLabel.GestureRecognizers.Add(restorePurchasesTap);
        }

        #endregion

        #region Constructor Events

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return from the subscribe page after a click
            // handler has disabled one button; GetProducts turns them back on only when the fetch
            // succeeds.
            this.MonthlyButton.IsEnabled = false;
            this.QuarterlyButton.IsEnabled = false;
            this.YearlyButton.IsEnabled = false;

            // Shows alert messages.
            if (!string.IsNullOrWhiteSpace(App.AlertMessage))
            {
                // Awaited before the values are cleared, so the alert is shown once and is not
                // repeated on the next appearance.
                await DisplayAlert(App.AlertTitle, App.AlertMessage, "OK");
                App.AlertTitle = string.Empty;
                App.AlertMessage = string.Empty;
            }

            await this.GetProducts();
        }

        #endregion

        #region Events

        private async Task GetProducts()
        {
            try
            {
                var purchaseService = DependencyService.Get<IPurchaseService>();
                var monthlySubscriptionProductName = string.Empty;
                var quarterlySubscriptionProductName = string.Empty;
                var yearlySubscriptionProductName = string.Empty;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    monthlySubscriptionProductName = AppConstant.ItunesMonthlySubscriptionProductName;
                    quarterlySubscriptionProductName = AppConstant.ItunesQuarterlySubscriptionProductName;
                    yearlySubscriptionProductName = AppConstant.ItunesYearlySubscriptionProductName;
                }
                if (Device.RuntimePlatform == Device.Android)
                {
                    monthlySubscriptionProductName = AppConstant.GooglePlayMonthlySubscriptionProductName;
                    quarterlySubscriptionProductName = AppConstant.GooglePlayQuarterlySubscriptionProductName;
                    yearlySubscriptionProductName = AppConstant.GooglePlayYearlySubscriptionProductName;
                }
                // The order of the names does not matter, because the results are matched by Id
                // below.
                var productNames = new String[] { monthlySubscriptionProductName, quarterlySubscriptionProductName, yearlySubscriptionProductName };
                var purchases = await purchaseService.GetPrices(productNames);
                // First throws when no returned product has the requested Id, which sends control
                // to the catch block and leaves the buttons disabled.
                this.monthlySubscriptionProduct = purchases.Where(purchase => purchase.Id == monthlySubscriptionProductName).First();
                this.quarterlySubscriptionProduct = purchases.Where(purchase => purchase.Id == quarterlySubscriptionProductName).First();
                this.yearlySubscriptionProduct = purchases.Where(purchase => purchase.Id == yearlySubscriptionProductName).First();
                if(monthlySubscriptionProduct != null && quarterlySubscriptionProduct != null && yearlySubscriptionProduct != null)
                {
                    // The prices are the store's own strings, shown as they are, for example "Join
                    // today > " followed by the monthly price and "/month".
                    this.MonthlyButton.Text = "Join today > " + this.monthlySubscriptionProduct.Price + "/month";
                    this.QuarterlyButton.Text = "Save 15% > " + this.quarterlySubscriptionProduct.Price + "/3 months";
                    this.YearlyButton.Text = "Save 25% > " + this.yearlySubscriptionProduct.Price + "/12 months";
                    this.MonthlyButton.IsEnabled = true;
                    this.QuarterlyButton.IsEnabled = true;
                    this.YearlyButton.IsEnabled = true;
                }
                else
                {
                    await DisplayAlert("No products found", "Unable to retrieve products.", "OK");
                }
            }
            catch(Exception e)
            {
                // The error is reported to App Center Crashes and the user sees the same alert as
                // when no products are found.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                await DisplayAlert("No products found", "Unable to retrieve products.", "OK");
            }
        }

        private void MonthlyButton_Clicked(object sender, EventArgs args)
        {
            // Disabled at once so a second tap cannot send the launch message twice; it is enabled
            // again only when the page reappears and the products load.
            this.MonthlyButton.IsEnabled = false;
            App.ChosenSubscriptionProduct = this.monthlySubscriptionProduct;
            // The month count (1, 3 or 12 across the three handlers) is stored with the product
            // for whatever handles the launch event.
            App.ChosenSubscriptionProductDurationMonthsCount = 1;
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_SUBSCRIBE_PAGE);
        }

        private void QuarterlyButton_Clicked(object sender, EventArgs args)
        {
            this.QuarterlyButton.IsEnabled = false;
            App.ChosenSubscriptionProduct = this.quarterlySubscriptionProduct;
            App.ChosenSubscriptionProductDurationMonthsCount = 3;
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_SUBSCRIBE_PAGE);
        }

        private void YearlyButton_Clicked(object sender, EventArgs args)
        {
            this.YearlyButton.IsEnabled = false;
            App.ChosenSubscriptionProduct = this.yearlySubscriptionProduct;
            App.ChosenSubscriptionProductDurationMonthsCount = 12;
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_SUBSCRIBE_PAGE);
        }

        private async void TermsPrivacyLabel_Tapped(object sender, EventArgs e)
        {
            const string closeAppAction = "Cancel";
            const string privacyLinkAction = "Privacy Policy";
            const string termsLinkAction = "Terms of Service";

            // DisplayActionSheet returns the text of the tapped button, or the cancel text, so the
            // switch compares against the same constants; there is no destructive button, hence
            // null.
            var action = await DisplayActionSheet("EVOLUTION 3:59", closeAppAction, null, termsLinkAction, privacyLinkAction);

            switch (action)
            {
                // Cancel and any other result fall to default and do nothing.
                case termsLinkAction:
                    await Launcher.OpenAsync(new Uri(AppConstant.TermsOfServiceURL));
                    break;
                case privacyLinkAction:
                    await Launcher.OpenAsync(new Uri(AppConstant.PrivacyPolicyURL));
                    break;
                default:
                    break;
            }
        }

        private async void RestorePurchasesLabel_Tapped(object sender, EventArgs e)
        {
            // Marks the page busy for the whole restore and is cleared at the end of both the
            // success and failure branches.
            this.IsBusy = true;
            var isMonthlyRestorationSuccessful = false;
            var isQuarterlyRestorationSuccessful = false;
            var isYearlyRestorationSuccessful = false;
            var iabHelper = new InAppBillingHelper();
            // The three products are checked one after another, and a true result for any one of
            // them counts as a successful restore.
            if (Device.RuntimePlatform == Device.iOS)
            {
                isMonthlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesMonthlySubscriptionProductName);
                isQuarterlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesQuarterlySubscriptionProductName);
                isYearlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesYearlySubscriptionProductName);
            }
            if (Device.RuntimePlatform == Device.Android)
            {
                isMonthlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayMonthlySubscriptionProductName);
                isQuarterlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayQuarterlySubscriptionProductName);
                isYearlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayYearlySubscriptionProductName);
            }
            if (isMonthlyRestorationSuccessful || isQuarterlyRestorationSuccessful || isYearlyRestorationSuccessful)
            {
                await DisplayAlert("Success", "Purchases restored.", "OK");

                var processMembershipService = DependencyService.Get<IProcessMembership>();
                // After a restore, the membership flag and the revealed day count are reloaded
                // from the membership service so that app state matches the store.
                App.IsMemberCurrentIAP = await processMembershipService.IsMemberCurrentIAP();
                Helpers.Settings.RevealedWorkoutDaysCount = await processMembershipService.RevealedDaysCount();

                // The app moves to the main page only when at least one workout day is revealed;
                // otherwise the user stays on this page after the success alert.
                if (Helpers.Settings.RevealedWorkoutDaysCount > 0)
                {
                    MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
                }
            }
            else
            {
                await DisplayAlert("Unsuccessful", "No purchases restored.", "OK");
            }
            this.IsBusy = false;
        }

        #endregion
    }
}
