/*
 * Code-behind for a settings screen that reads saved values from the static Settings store into
 * its controls and writes changes back from event handlers. Other handlers copy exercise data to
 * the clipboard or paste it back, wipe local files and reset data sources, switch the measurement
 * system, open platform store pages, restore subscription purchases, and open the backups page.
 * Settings is the state every handler shares, and the iOS and Android branches pick store-specific
 * URLs, product names and services. Copy and paste errors are sent to Crashes.TrackError only,
 * while reset errors are also shown to the user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WorkoutTracker.Helpers;
using WorkoutTracker.Model;
using WorkoutTracker.View;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            // This must run before any named control is touched, because the XAML-declared fields
            // are assigned here.
            InitializeComponent();

            // Populate with prior saved settings.

            EmailEntry.Text = Settings.MemberEmail;
            SubscriptionTitleLabel.Text = Settings.SubscriptionTitle;
            SubscriptionPriceLabel.Text = Settings.SubscriptionPrice;
            SubscriptionDisclaimerLabel.Text = Settings.SubscriptionDisclaimer;

            // Both items are added before SelectedItem is set on the next lines, because the
            // picker matches the saved value against its Items.
            ImperialMetricPicker.Items.Add(AppConstant.MeasurementSystemImperial);
            ImperialMetricPicker.Items.Add(AppConstant.MeasurementSystemMetric);

            ImperialMetricPicker.SelectedItem = Settings.MeasurementSystem;
        }

        /// <summary>
        /// The email is stored only when the entry loses focus, not on each keystroke.
        /// </summary>
        private void EmailEntry_Unfocused(object sender, FocusEventArgs e)
        {
            Settings.MemberEmail = EmailEntry.Text;
        }

        /// <summary>
        /// Clipboard text goes straight to OverwriteExercises, whose boolean result picks the
        /// success or failure alert. It is the reverse of the copy handler, so both must agree on
        /// the serialized format.
        /// </summary>
        private async void PasteExerciseSettingsStackLayout_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Paste", "Are you sure you want to paste exercise settings?", "Paste", "Cancel"))
                {
                    // Perform paste.

                    if (ExercisesDataSource.OverwriteExercises(DependencyService.Get<IClipboardService>().PasteFromClipboard()))
                    {
                        await DisplayAlert("Paste", "Exercise settings pasted.", "OK");
                    }

                    else
                    {
                        await DisplayAlert("Paste", "Exercise settings FAILED to paste.", "OK");
                    }
                } // Perform paste.
            } // Try.

            catch (Exception ex)
            {
                // This async void handler catches everything itself, because an exception escaping
                // async void would not reach any caller. No alert is shown on this path.
                Crashes.TrackError(ex);
            } // Catch exception.
        } // PasteExerciseSettingsStackLayout_Tapped()

        /// <summary>
        /// Exercises are serialized first and then placed on the clipboard, giving text the paste
        /// handler can read back.
        /// </summary>
        private async void CopyExerciseSettingsStackLayout_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (await DisplayAlert("Copy", "Are you sure you want to copy exercise settings?", "Copy", "Cancel"))
                {
                    // Perform copy.

                    string copy = await ExercisesDataSource.GetSerializedExercisesForExportAsync();

                    DependencyService.Get<IClipboardService>().CopyToClipboard(copy);

                    await DisplayAlert("Copy", "Exercise settings copied.", "OK");
                } // Perform copy.
            } // Try.

            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            } // Catch exception.
        } // CopyExerciseSettingsStackLayout_Tapped()

        /// <summary>
        /// Confirmation is asked outside the try, so only the deletion and resets are guarded.
        /// </summary>
        private async void ResetAllSettingsStackLayout_Tapped(object sender, EventArgs e)
        {
            if (await DisplayAlert("Reset ALL", "Are you sure you want to reset ALL settings?", "Reset ALL", "Cancel"))
            {
                try
                {
                    // Delete all existing files in the local app data folder.

                    List<string> fileNames = new List<string>(Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)));

                    // Only top-level files of LocalApplicationData are listed, because
                    // Directory.GetFiles is called without a recursive search option. The list is
                    // walked from the last index down to 0.
                    for (int i = fileNames.Count - 1; i >= 0; i--)
                    {
                        string fileName = fileNames[i];

                        // A file listed earlier may be gone by the time its turn comes, so it is
                        // deleted only if it still exists.
                        if (File.Exists(fileName))
                        {
                            // Delete existing file.

                            File.Delete(fileName);
                        } // Delete existing file.
                    } // Delete all existing files in the local app data folder.

                    // Reset the exercises.

                    ExercisesDataSource.ResetExercises();

                    // Reset the workout days.

                    foreach (WorkoutType type in WorkoutType.List())
                    {
                        // A new data source is created and ResetWorkoutDays is called once for
                        // each entry returned by WorkoutType.List().
                        WorkoutDaysDataSource dataSource = new WorkoutDaysDataSource();

                        dataSource.ResetWorkoutDays();
                    } // Reset the workout days.

                    await DisplayAlert("Reset ALL", "ALL settings reset.", "OK");
                } // Try.

                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    // Unlike copy and paste, a reset failure is also shown to the user with the
                    // exception message.
                    await DisplayAlert("Reset", ex.Message, "OK");
                } // Catch exception.
            } // User says reset.
        } // ResetAllSettingsStackLayout_Tapped()

        /// <summary>
        /// Runs when the picker loses focus, not on each selection change.
        /// </summary>
        private async void ImperialMetricPicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Each branch below also compares against the stored setting, so picking the value
            // already saved asks nothing. On Cancel, Settings keeps its old value even though the
            // picker still shows the new one.
            Picker imperialMetricPicker = (Picker)sender;

            // Check if selected to Imperial.

            if (imperialMetricPicker.SelectedItem.ToString() == AppConstant.MeasurementSystemImperial && Settings.MeasurementSystem != AppConstant.MeasurementSystemImperial)
            {
                if (await DisplayAlert("Measurement System", "Are you sure you want to change to Imperial?", "Imperial", "Cancel"))
                {
                    Settings.MeasurementSystem = AppConstant.MeasurementSystemImperial;

                    await DisplayAlert("Measurement System", "Measurement System is now Imperial. Please restart the app for the setting to take full effect.", "OK");

                    // After saving, the page asks the app through MessagingCenter to relaunch the
                    // main page.
                    MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
                }
            }

            // Check if selected to Metric.

            if (imperialMetricPicker.SelectedItem.ToString() == AppConstant.MeasurementSystemMetric && Settings.MeasurementSystem != AppConstant.MeasurementSystemMetric)
            {
                if (await DisplayAlert("Measurement System", "Are you sure you want to change to Metric?", "Metric", "Cancel"))
                {
                    Settings.MeasurementSystem = AppConstant.MeasurementSystemMetric;

                    await DisplayAlert("Measurement System", "Measurement System is now Metric. Please restart the app for the setting to take full effect.", "OK");

                    MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
                }
            }
        } // ImperialMetricPicker_Unfocused()

        /// <summary>
        /// Only iOS and Android are handled, so on any other platform the tap does nothing. The
        /// Launcher.OpenAsync task is not awaited.
        /// </summary>
        private void ManageSubscriptionsStackLayout_Tapped(object sender, EventArgs e)
        {
            // Check if iOS.

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Display iTunes subscription manager.

                Launcher.OpenAsync(new Uri(AppConstant.ItunesSubscriptionManagementUrl));
            } // Check if iOS.

            // Check if Android.

            if (Device.RuntimePlatform == Device.Android)
            {
                // Display GooglePlay subscription manager.

                DependencyService.Get<ILaunchPlayStoreApp>().LaunchPlayStoreApp();
            } // Check if Android.
        } // ManageSubscriptionsStackLayout_Tapped()

        private async void RestoreSubscriptionPurchasesStackLayout_Tapped(object sender, EventArgs e)
        {
            // IsBusy is raised for the whole restore and lowered only after the result alert is
            // closed.
            IsBusy = true;
            Boolean isMonthlyRestorationSuccessful = false;
            Boolean isQuarterlyRestorationSuccessful = false;
            Boolean isYearlyRestorationSuccessful = false;
            // Three product names are checked on each platform, and each GetPurchasesAsync result
            // is kept separately.
            InAppBillingHelper iabHelper = new InAppBillingHelper();

            // Check if iOS.

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Attempt restore monthly subscription.

                isMonthlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesMonthlySubscriptionProductName);

                // Attempt restore quarterly subscription.

                isQuarterlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesQuarterlySubscriptionProductName);

                // Attempt restore yearly subscription.

                isYearlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.ItunesYearlySubscriptionProductName);
            } // Check if iOS.

            // Check if Android.

            if (Device.RuntimePlatform == Device.Android)
            {
                // Attempt restore monthly subscription.

                isMonthlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayMonthlySubscriptionProductName);

                // Attempt restore quarterly subscription.

                isQuarterlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayQuarterlySubscriptionProductName);

                // Attempt restore yearly subscription.

                isYearlyRestorationSuccessful = await iabHelper.GetPurchasesAsync(AppConstant.GooglePlayYearlySubscriptionProductName);
            } // Check if Android.

            // One restored subscription is enough for success. For example, monthly false,
            // quarterly true and yearly false shows "Purchases restored". On a platform other than
            // iOS or Android all three stay false, so the unsuccessful alert is shown.
            if (isMonthlyRestorationSuccessful || isQuarterlyRestorationSuccessful || isYearlyRestorationSuccessful)
            {
                await DisplayAlert("Success", "Purchases restored.", "OK");
            }

            else
            {
                await DisplayAlert("Unsuccessful", "No purchases restored.", "OK");
            }

            IsBusy = false;
        } // RestoreSubscriptionPurchasesStackLayout_Tapped()

        /// <summary>
        /// On Android this calls the same LaunchPlayStoreApp service as the subscription handler.
        /// </summary>
        private void RateReviewStackLayout_Tapped(object sender, EventArgs e)
        {
            // Check if iOS.

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Launch iTunes app rate / review.

                Launcher.OpenAsync(new Uri(AppConstant.ItunesRateReviewUrl));
            } // Check if iOS.

            // Check if Android.

            if (Device.RuntimePlatform == Device.Android)
            {
                // Launch GooglePlay app rate / review.

                DependencyService.Get<ILaunchPlayStoreApp>().LaunchPlayStoreApp();
            } // Check if Android.
        } // RateReviewStackLayout_Tapped()

        private async void ManageBackupsStackLayout_Tapped(object sender, EventArgs e)
        {
            // Only a null email blocks navigation. Any value saved by EmailEntry_Unfocused lets
            // BackupsPage open.
            if (Settings.MemberEmail != null)
            {
                await Navigation.PushAsync(new BackupsPage());
            }

            else
            {
                await DisplayAlert("No Email", "You must provide your email address to store and retrieve backups.", "OK");
            }
        } // ManageBackupsStackLayout_Tapped()
    } // class SettingsPage
} // namespace WorkoutTracker
