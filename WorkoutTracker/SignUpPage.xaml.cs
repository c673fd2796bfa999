/*
 * Runs a sign-up screen where the user enters an email, first name and last name. The continue
 * handler checks that all three are filled in, disables the button and posts them as a MailRequest
 * to a remote function URL. If the MailResponse reports an existing member, the member's details
 * are copied into Settings and the app is told through MessagingCenter to launch the main page for
 * VIP members or the plan page for everyone else. Any other outcome or exception shows an alert
 * and re-enables the button. The terms label opens a web link chosen from an action sheet, and on
 * iOS a skip label leads on depending on connectivity.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using WorkoutTracker.Helpers;
using WorkoutTracker.Mail;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Flurl.Http;
using System.Threading;
using Plugin.Connectivity;

namespace WorkoutTracker
{
    public partial class SignUpPage : ContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();

            // An empty title means the page pushed after this one shows no text beside its back
            // arrow.
            NavigationPage.SetBackButtonTitle(this, "");

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TermsPrivacyLabel_Tapped;

            TermsPrivacyLabel.GestureRecognizers.Add(tapGestureRecognizer);
           
            // The skip handler is attached only on iOS, so on other platforms this code gives
            // SkipLabel no tap behaviour.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var skipGestureRecognizer = new TapGestureRecognizer();
                skipGestureRecognizer.Tapped += SkipLabel_Tapped;
 
                SkipLabel.GestureRecognizers.Add(skipGestureRecognizer);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A message left in App.AlertMessage by other code is shown once, then both fields are
            // cleared so it does not reappear the next time the page appears.
            if (!string.IsNullOrWhiteSpace(App.AlertMessage))
            {
                await DisplayAlert(App.AlertTitle, App.AlertMessage, "OK");
                App.AlertTitle = string.Empty;
                App.AlertMessage = string.Empty;
            }
        }

        async void ContinueButton_Clicked(object sender, EventArgs args)
        {
            if (string.IsNullOrWhiteSpace(FirstNameEntry.Text) ||
                string.IsNullOrWhiteSpace(LastNameEntry.Text) ||
                string.IsNullOrWhiteSpace(EmailEntry.Text))
            {
                await DisplayAlert("All fields are required", "Please fill out email, first name, and last name.", "OK");
            }
            else
            {
                // The button is disabled before the await so repeated taps cannot send duplicate
                // requests. SignUpUser re-enables it only on its failure paths and leaves it
                // disabled on success, since navigation follows.
                ContinueButton.IsEnabled = false;
                await SignUpUser();
            }
        }

        async Task SignUpUser()
        {
            try
            {
                var request = new MailRequest(EmailEntry.Text, FirstNameEntry.Text, LastNameEntry.Text);

                // Flurl serializes the request as JSON and deserializes the reply. Network
                // failures and error status codes throw, which sends control to the catch block.
                var response = await AppConstant.MailAzureFunctionUrl
                    .PostJsonAsync(request, CancellationToken.None, HttpCompletionOption.ResponseContentRead)
                    .ReceiveJson<MailResponse>();

                if (response != null)
                {
                    if (response.MemberExists)
                    {
                        Settings.MemberEmail = response.Member.Email;
                        Settings.MemberFirstName = response.Member.FirstName;
                        Settings.MemberLastName = response.Member.LastName;
                        Settings.MemberCreatedAt = response.Member.CreatedAt;
                        Settings.IsMemberVip = response.Member.IsVip;

                        if (Settings.IsMemberVip)
                        {
                            // VIP members have every workout day revealed at once.
                            Settings.RevealedWorkoutDaysCount = AppConstant.TotalWorkoutDaysCount;

                            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
                        }
                        else
                        {
                            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_PLAN_PAGE);
                        }
                    }
                }

                // This check covers both a null body and a reply whose member does not exist, and
                // gives the same alert and button reset as the exception path.
                if (response == null || !response.MemberExists)
                {
                    await DisplayAlert("Unable to sign up", "Please try again.", "OK");
                    ContinueButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is reported to App Center as a handled error before the user is
                // told.
                Crashes.TrackError(ex);

                await DisplayAlert("Unable to sign up", "Please try again.", "OK");
                ContinueButton.IsEnabled = true;
            }
        }

        async void TermsPrivacyLabel_Tapped(object sender, EventArgs e)
        {
            var links = await DisplayActionSheet("EVOLUTION 3:59", "Cancel", null, "Terms of Service", "Privacy Policy");

            // Cancel, or dismissing the sheet, returns a value that matches neither case, so
            // nothing is opened.
            switch (links)
            {
                case "Terms of Service":
                    await Launcher.OpenAsync(new Uri(AppConstant.TermsOfServiceURL));
                    break;
                case "Privacy Policy":
                    await Launcher.OpenAsync(new Uri(AppConstant.PrivacyPolicyURL));
                    break;
            }
        }

        async void SkipLabel_Tapped(object sender, EventArgs e)
        {
            // When offline, the user is sent to the landing page after dismissing the alert
            // instead of going on to the plan page.
            if (CrossConnectivity.Current.IsConnected)
            {
                MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_PLAN_PAGE);
            }
            else
            {
                await DisplayAlert("No Internet connection found.", "Please connect to the Internet to continue.", "OK");
                MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_LANDING_PAGE);
            }            
        }
    }
}
