/*
 * Page that lists workout days, scrolls to the latest completed one and warns when no member email
 * is set. Tapping a day opens its WorkoutDayPage. OnAppearing reloads the list each time the page
 * is shown, so changes made on pushed pages appear on return.
 */
using System;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using WorkoutTracker.Model;
using WorkoutTracker.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker.View
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackupsPage : ContentPage
    {

        public BackupsPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadStateAsync();
        }

        public async Task LoadStateAsync()
        {
            var workoutDaysDataSource = new WorkoutDaysDataSource();
            var workoutDays = await workoutDaysDataSource.GetWorkoutDaysAsync();
            itemListView.ItemsSource = workoutDays;

            // Walks backwards so that the last completed day in list order is the one scrolled to;
            // if no day is completed, no scroll happens.
            for (int i = workoutDays.Count - 1; i >= 0; i--)
            {
                WorkoutDay workoutDay = workoutDays[i];

                if (workoutDay.IsCompleted)
                {
                    // Lets the UI loop run once after ItemsSource is set, before ScrollTo is
                    // called.
                    await Task.Yield();

                    itemListView.ScrollTo(workoutDay, ScrollToPosition.Start, true);
                    break;
                }
            }

            // Only null is checked here, and the alert repeats on every appearance while the
            // setting stays unset.
            if (WorkoutTracker.Helpers.Settings.MemberEmail == null)
            {
                await DisplayAlert("No Email", "You must provide your email address to store and retrieve backups.", "OK");
            }
        }

        async void itemListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedWorkoutDay = (WorkoutDay)e.Item;
            // Passes the id, type and completion flag, not the day object itself.
            await Navigation.PushAsync(new WorkoutDayPage(selectedWorkoutDay.UniqueId, selectedWorkoutDay.WorkoutType, selectedWorkoutDay.IsCompleted));
            
        }
    }
}
