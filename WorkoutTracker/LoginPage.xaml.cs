/*
 * Logs a member in by email alone: a button click checks that the email field is filled, then
 * posts it as JSON to a remote mail endpoint and reads back whether the member exists. Known
 * members have their email, creation date and VIP flag saved in Settings, and a MessagingCenter
 * event asks the app to show the main page (VIP) or the plan page. A pending alert set on App by
 * other code is shown once when the page appears.
 */
using System;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using WorkoutTracker.Mail;
using Flurl.Http;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();

            // Pages pushed on top of this one show a back arrow with no text.
            NavigationPage.SetBackButtonTitle(this, "");

            var signUpLblTapGestureRecognizer = new TapGestureRecognizer();
            signUpLblTapGestureRecognizer.Tapped += SignUpLabel_Tapped;
            SignUpLabel.GestureRecognizers.Add(signUpLblTapGestureRecognizer);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!string.IsNullOrWhiteSpace(App.AlertMessage))
            {
                await DisplayAlert(App.AlertTitle, App.AlertMessage, "OK");
                // Clearing the shared alert keeps it from showing again on the next OnAppearing.
                App.AlertTitle = string.Empty;
                App.AlertMessage = string.Empty;
            }
        }

        private async void LogInButton_Clicked(object sender, EventArgs args)
        {
            if (string.IsNullOrWhiteSpace(EmailEntry.Text))
            {
                await DisplayAlert("All fields are required", "Please fill out email address.", "OK");
            }
            else
            {
                // Disabled while the request runs to block repeat submissions; only the failure
                // paths enable it again, since success navigates away.
                LogInButton.IsEnabled = false;
                await LogInUser();
            }
        }

        private async Task LogInUser()
        {
            try
            {
                var mailRequest = new MailRequest(EmailEntry.Text);

                // Flurl throws on a non-success HTTP status, so those responses end in the catch
                // block.
                var mailResponse = await AppConstant.MailAzureFunctionUrl.PostJsonAsync(mailRequest)
                                                    .ReceiveJson<MailResponse>();

                if (mailResponse != null && mailResponse.MemberExists)
                {
                    Settings.MemberEmail = mailResponse.Member.Email;
                    Settings.MemberCreatedAt = mailResponse.Member.CreatedAt;
                    Settings.IsMemberVip = mailResponse.Member.IsVip;
                    if (Settings.IsMemberVip)
                    {
                        // VIP members get every workout day revealed and skip the plan page.
                        Settings.RevealedWorkoutDaysCount = AppConstant.TotalWorkoutDaysCount;
                        MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
                    }
                    else
                    {
                        MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_PLAN_PAGE);
                    }


                }
                else
                {
                    await DisplayAlert("Email not found", "Please try again or Sign Up.", "OK");
                    LogInButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // The error goes to App Center before the user is asked to retry.
                Crashes.TrackError(ex);
                await DisplayAlert("Unable to log in", "Please try again.", "OK");
                LogInButton.IsEnabled = true;
            }
        }

        private void SignUpLabel_Tapped(object sender, EventArgs e) =>
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_SIGNUP_PAGE);
    }
}
