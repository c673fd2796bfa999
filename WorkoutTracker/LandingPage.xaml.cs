/*
 * Entry screen that shows any pending alert left in the shared App alert fields, then asks
 * subscribers to open the login or sign-up page over MessagingCenter, but only while a network
 * connection is reported.
 */
using System;
using Xamarin.Forms;

namespace WorkoutTracker
{
    public partial class LandingPage : ContentPage
    {
        public LandingPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The alert fields are cleared only after the user dismisses the dialog, so the same
            // message is not shown again when the page reappears.
            if (!string.IsNullOrWhiteSpace(App.AlertMessage)) {
                await DisplayAlert(App.AlertTitle, App.AlertMessage, "OK");
                App.AlertTitle = string.Empty;
                App.AlertMessage = string.Empty;
            }
         }

        async void LogInButton_Clicked(object sender, EventArgs e)
        {
            // Navigation itself is left to whatever subscribes to this event; offline, the user
            // only gets an alert.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                MessagingCenter.Send<Object>(this, App.EVENT_LAUNCH_LOGIN_PAGE);
            } else {
                await DisplayAlert("No Internet connection found.", "Please connect to the Internet to continue.", "OK");
            }
        }

        async void SignUpButton_Clicked(object sender, EventArgs e)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                // The same event is sent on iOS and Android; on other platforms nothing is sent,
                // even when connected.
                if (Device.RuntimePlatform == Device.iOS) {
                    MessagingCenter.Send<Object>(this, App.EVENT_LAUNCH_SIGNUP_PAGE);
                }
                if (Device.RuntimePlatform == Device.Android) {
                    MessagingCenter.Send<Object>(this, App.EVENT_LAUNCH_SIGNUP_PAGE);
                }
            } else {
                await DisplayAlert("No Internet connection found.", "Please connect to the Internet to continue.", "OK");
            }
        }
    }
}
