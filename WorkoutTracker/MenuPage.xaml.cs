/*
 * Builds the app's side menu. The page shows the member's name and email from Settings and fills
 * one list with navigation entries, each naming a page type; that list is exposed through
 * MenuListView. A second list holds external links, which open through Launcher when tapped. The
 * FAQ and tech-support taps also launch URIs. Logging out asks for confirmation, then clears
 * member info and broadcasts a message so the landing page is shown.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using WorkoutTracker.Helpers;

namespace WorkoutTracker
{
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Read-only view of the XAML navigation list, so callers can read its selection or
        /// subscribe to it but cannot replace it.
        /// </summary>
        public ListView MenuListView { get => menuListView; }

        public MenuPage()
        {
            InitializeComponent();

            // If either name setting is empty, the separating space still appears in the label.
            FullNameLabel.Text = Settings.MemberFirstName + " " + Settings.MemberLastName;

            EmailLabel.Text = Settings.MemberEmail;

            List<MasterPageItem> MasterPageItems = new List<MasterPageItem>();

            MasterPageItems.Add(new MasterPageItem
            {
                Title = "Workouts",
                IconSource = "hexagon.png",
                TargetType = typeof(View.WorkoutDaysPage)
            });
            MasterPageItems.Add(new MasterPageItem()
            {
                Title = "Exercises",
                IconSource = "play.png",
                TargetType = typeof(ExercisesPage)
            });
            // Exactly one calculator entry is added when MeasurementSystem matches one of the two
            // constants. Any other value adds none, which leaves a three-item menu.
            if (Settings.MeasurementSystem == AppConstant.MeasurementSystemImperial)
            {
                MasterPageItems.Add(new MasterPageItem
                {
                    Title = "Barbell Calculator",
                    IconSource = "calculator.png",
                    TargetType = typeof(CalculatorPage)
                });
            }
            if (Settings.MeasurementSystem == AppConstant.MeasurementSystemMetric)
            {
                MasterPageItems.Add(new MasterPageItem
                {
                    Title = "Barbell Calculator",
                    IconSource = "calculator.png",
                    TargetType = typeof(MetricCalculatorPage)
                });
            }
            MasterPageItems.Add(new MasterPageItem()
            {
                Title = "Settings",
                IconSource = "gear.png",
                TargetType = typeof(SettingsPage)
            });


            menuListView.ItemsSource = MasterPageItems;
            // Index 0 always exists because Workouts is added unconditionally, so Workouts starts
            // highlighted.
            menuListView.SelectedItem = MasterPageItems[0];

            // Bottom section
            List<LinkItem> LinkItems = new List<LinkItem>();

            LinkItems.Add(new LinkItem
            {
                Title = "Twitter",
                IconSource = "twitter.png",
                TargetUrl = AppConstant.TwitterURL
            });
            LinkItems.Add(new LinkItem()
            {
                Title = "Facebook",
                IconSource = "facebook.png",
                TargetUrl = AppConstant.FacebookURL
            });
            LinkItems.Add(new LinkItem
            {
                Title = "Instagram",
                IconSource = "instagram.png",
                TargetUrl = AppConstant.InstagramURL
            });

            linksListView.ItemsSource = LinkItems;
        }

        /// <summary>
        /// Clearing SelectedItem below raises this event again with a null item, and the null check
        /// turns that second call into a no-op. The Uri constructor throws if TargetUrl is not
        /// absolute.
        /// </summary>
        private void LinksListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // If an item was tapped (is selected)....
            if (e.SelectedItem != null)
            {
                // Launch the URL.
                _ = Launcher.OpenAsync(new Uri(((LinkItem)e.SelectedItem).TargetUrl, UriKind.Absolute));

                // Reset the selected item to null to remove the highlighting.
                ((ListView)sender).SelectedItem = null;
            }
        }

        /// <summary>
        /// Only iOS and Android open a FAQ page; on any other platform the tap does nothing.
        /// </summary>
        private void FAQ_Tapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                _ = Launcher.OpenAsync(new Uri(AppConstant.FaqIphoneURL));
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                _ = Launcher.OpenAsync(new Uri(AppConstant.FaqAndroidURL));
            }
        }

        /// <summary>
        /// Opens a mailto URI in the device's mail handler. The returned task is discarded, so
        /// launch failures are not observed here.
        /// </summary>
        private void TechSupport_Tapped(object sender, EventArgs e)
        {
            // Launch the URL.
            _ = Launcher.OpenAsync(new Uri("mailto:techsupport@workout-support.example"));
        }

        /// <summary>
        /// This is async void because event handlers must return void, and awaiting the alert keeps
        /// the UI responsive.
        /// </summary>
        private async void LogOut_Tapped(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Log Out", "Are you sure you want to log out?", "Log Out", "Cancel");
            // The answer is true only when the "Log Out" button was pressed; Cancel leaves
            // everything unchanged.
            if (answer == true)
            {
                // Clear stored login token       
                App.ResetMemberInfo();

                // Return to login page.
                MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_LANDING_PAGE);
            }
        }
    }
}
