/*
 * Checks out the subscription plan held in App.ChosenSubscriptionProduct. OnAppearing disables
 * both store buttons, shows any pending App alert, then calls GetProducts to fill the title, price
 * and renewal disclaimer labels, copy them into Settings and enable only the running platform's
 * store button. A button click runs PurchaseSubscription, which buys through IPurchaseService and
 * then asks IProcessMembership for the resulting membership state. That state decides whether a
 * MessagingCenter event goes to the main page, to the login page, or whether the button is
 * re-enabled for another try. The page never navigates itself; it only sends events.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubscribePage: ContentPage
	{
		public SubscribePage()
		{
			InitializeComponent();

			// An empty title makes the back button on pages pushed from this one show no text.
			NavigationPage.SetBackButtonTitle(this, String.Empty);

			// Labels have no click event, so tap recognizers route their taps to the handlers
			// below.
			var termsPrivacyTap = new TapGestureRecognizer();
			termsPrivacyTap.Tapped += TermsPrivacyLabel_Tapped;
			TermsPrivacyLabel.GestureRecognizers.Add(termsPrivacyTap);

			var chooseAnotherPlanTap = new TapGestureRecognizer();
			chooseAnotherPlanTap.Tapped += ChooseAnotherPlanLabel_Tapped;
			ChooseAnotherPlanLabel.GestureRecognizers.Add(chooseAnotherPlanTap);
		}

		/****************************************************************************************/

		protected async override void OnAppearing()
        {
            base.OnAppearing();

			// Both buttons start disabled on every appearance; GetProducts enables one only once a
			// chosen product exists.
			SubscribeWithItunesButton.IsEnabled = false;
			SubscribeWithGooglePlayButton.IsEnabled = false;

			// The pending alert is awaited before GetProducts runs, and cleared so it is not shown
			// again on the next appearance.
			if (!String.IsNullOrWhiteSpace(App.AlertMessage))
			{
				await DisplayAlert(App.AlertTitle, App.AlertMessage, "OK");
				App.AlertTitle = String.Empty;
				App.AlertMessage = String.Empty;
			}

            await GetProducts();
        }

		/****************************************************************************************/

		private async Task GetProducts()
		{
			try
			{
				if (App.ChosenSubscriptionProduct != null)
				{
					var duration = String.Empty;
					// Only 1, 3 and 12 are mapped; any other count leaves duration empty, so the
					// price reads like "$9.99/". For example, 3 with price "$9.99" gives "$9.99/3
					// months".
					switch (App.ChosenSubscriptionProductDurationMonthsCount)
					{
						case 1: duration = "1 month"; break;
                        case 3: duration = "3 months"; break;
                        case 12: duration = "12 months"; break;
					}

					Settings.SubscriptionTitle = App.ChosenSubscriptionProduct.Title;
					SubscriptionTitleLabel.Text = Settings.SubscriptionTitle;

					Settings.SubscriptionPrice = App.ChosenSubscriptionProduct.Price + "/" + duration;
					SubscriptionPriceLabel.Text = Settings.SubscriptionPrice;

					// The iOS and Android disclaimers differ only in the store account they name.
					if (Device.RuntimePlatform == Device.iOS)
					{
						SubscriptionDisclaimerLabel.Text =
                            "Subscription is auto-renewable which means that once purchased it will be auto-renewed every " + duration
                            + " until you cancel it 24 hours prior to the end of the current period. Duration of the subscription is " + duration + " with a charge of "
                            + App.ChosenSubscriptionProduct.Price + " every " + duration
                            + ". iTunes Account will be charged for renewal within 24-hours prior to the end of the current period with the cost of " + App.ChosenSubscriptionProduct.Price + ". Manage your Subscription and Auto-Renewal by going to your Account Settings.";
					}

					if (Device.RuntimePlatform == Device.Android)
					{
						SubscriptionDisclaimerLabel.Text =
						    "Subscription is auto-renewable which means that once purchased it will be auto-renewed every " + duration
							+ " until you cancel it 24 hours prior to the end of the current period. Duration of the subscription is " + duration + " with a charge of "
							+ App.ChosenSubscriptionProduct.Price + " every " + duration
							+ ". Google Play Account will be charged for renewal within 24-hours prior to the end of the current period with the cost of " + App.ChosenSubscriptionProduct.Price + ". Manage your Subscription and Auto-Renewal by going to your Account Settings.";
					}

					// Saved after both platform branches, so on any other platform the label's
					// existing text is stored.
					Settings.SubscriptionDisclaimer = SubscriptionDisclaimerLabel.Text;

					// Only the button for the running platform's store is enabled.
					if (Device.RuntimePlatform == Device.iOS)
					{
						SubscribeWithItunesButton.IsEnabled = true;
					}

					if (Device.RuntimePlatform == Device.Android)
					{
						SubscribeWithGooglePlayButton.IsEnabled = true;
					}
				}
				else
				{
					// With no chosen product, both buttons stay disabled.
					await DisplayAlert("No products found", "Unable to retrieve products.", "OK");
				}
			}
			catch (Exception ex)
			{
                // Failures are reported to App Center, then shown with the same alert as the
                // no-product case.
                Crashes.TrackError(ex);
				await DisplayAlert("No products found", "Unable to retrieve products.", "OK");
			}
		}

		/****************************************************************************************/

		private async void SubscribeWithItunesButton_Clicked(object sender, EventArgs args)
        {
			// Disabling before the await stops a second tap from starting a second purchase while
			// one is running.
			SubscribeWithItunesButton.IsEnabled = false;

			await PurchaseSubscription();
        }

		/****************************************************************************************/

		private async void SubscribeWithGooglePlayButton_Clicked(object sender, EventArgs args)
		{
			SubscribeWithGooglePlayButton.IsEnabled = false;

			await PurchaseSubscription();
		}

		/****************************************************************************************/

		private async Task PurchaseSubscription()
		{
			try
			{
				// This runs before the null check, so it also runs when no product is chosen.
				App.ResetMemberInfo();

				if (App.ChosenSubscriptionProduct != null)
				{
					await DependencyService.Get<IPurchaseService>().Buy(App.ChosenSubscriptionProduct);

					var processMembershipService = DependencyService.Get<IProcessMembership>();
					// Buy's own result is not inspected; success is judged only by these two
					// membership queries made after it returns.
					App.IsMemberCurrentIAP = await processMembershipService.IsMemberCurrentIAP();
					Settings.RevealedWorkoutDaysCount = await processMembershipService.RevealedDaysCount();

					// More than zero revealed days goes to the main page. Zero days with a current
					// IAP membership asks the user to log in. Anything else is treated as a failed
					// subscribe.
					if (Settings.RevealedWorkoutDaysCount > 0)
					{
						MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
					}
					else if (App.IsMemberCurrentIAP && Settings.RevealedWorkoutDaysCount == 0)
					{
						await DisplayAlert("Subscription successful", "Please log in to continue.", "OK");
						MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_LOGIN_PAGE);
					}
					else
					{
						await DisplayAlert("Unable to subscribe", "If you already have an account, please log in.", "OK");

						// Re-enabling the platform's button lets the user retry after the alert.
						if (Device.RuntimePlatform == Device.iOS)
						{
							SubscribeWithItunesButton.IsEnabled = true;
						}

						if (Device.RuntimePlatform == Device.Android)
						{
							SubscribeWithGooglePlayButton.IsEnabled = true;
						}
					}
				}
				else
				{
					// With no chosen plan, nothing is bought and only the platform's button comes
					// back.
					await DisplayAlert("Unable to subscribe", "Unable to determine chosen subscription plan.", "OK");

					if (Device.RuntimePlatform == Device.iOS)
                    {
                        SubscribeWithItunesButton.IsEnabled = true;
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        SubscribeWithGooglePlayButton.IsEnabled = true;
                    }
                }
			}
			catch(Exception ex)
			{
                Crashes.TrackError(ex);
				// Any exception from Buy or the membership queries ends here, and the button is
				// re-enabled so the user can retry.
				await DisplayAlert("Unable to subscribe", "Please try again.", "OK");
                
                if (Device.RuntimePlatform == Device.iOS)
                {
                    SubscribeWithItunesButton.IsEnabled = true;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    SubscribeWithGooglePlayButton.IsEnabled = true;
                }
			}
		}

		/****************************************************************************************/

		private async void TermsPrivacyLabel_Tapped(object sender, EventArgs e)
		{
			// DisplayActionSheet returns the text of the tapped option. Cancel, or any other
			// result, matches no case, so nothing opens.
			var action = await DisplayActionSheet("EVOLUTION 3:59", "Cancel", null,
				"Terms of Service", "Privacy Policy");

			switch (action)
			{
				case "Terms of Service":
					await Launcher.OpenAsync(new Uri(AppConstant.TermsOfServiceURL));
					break;
				case "Privacy Policy":
					await Launcher.OpenAsync(new Uri(AppConstant.PrivacyPolicyURL));
					break;
			}
		}

		/****************************************************************************************/

		private void ChooseAnotherPlanLabel_Tapped(object sender, EventArgs e)
		{
			// The plan page opens only if a subscriber to this event handles it; this page does
			// not navigate itself.
			MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_PLAN_PAGE);
		}

		/****************************************************************************************/
	}
}
