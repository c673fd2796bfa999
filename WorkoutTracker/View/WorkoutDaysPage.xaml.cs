/*
 * Shows the workout days in a list and opens a day's page when one is tapped. Each time the page
 * appears, it builds a new data source, so the days are reloaded from the resource and the file,
 * and the list then scrolls to the last completed day.
 */
using System;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using WorkoutTracker.Model;
using WorkoutTracker.View;
using Xamarin.Forms;

namespace WorkoutTracker.View
{
    public partial class WorkoutDaysPage : ContentPage
    {
        public WorkoutDaysPage()
        {
            InitializeComponent();

            //set back button title
            NavigationPage.SetBackButtonTitle(this, "");

            //Text to display on navigation bar
            Title = "EVOLUTION 3:59";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadStateAsync();
        }

        public async Task LoadStateAsync()
        {
            var dataSource = new WorkoutDaysDataSource();

            var workoutDays = await dataSource.GetWorkoutDaysAsync();
            itemListView.ItemsSource = workoutDays;

            // The loop walks backwards, so it stops at the completed day with the highest index;
            // with no completed day, nothing scrolls.
            for(int i = workoutDays.Count - 1; i >= 0; i--)
            {
                var workoutDay = workoutDays[i];

                if (workoutDay.IsCompleted)
                {
                    // Yielding lets the list take in the new ItemsSource before ScrollTo looks for
                    // the item.
                    await Task.Yield();
                    itemListView.ScrollTo(workoutDay, ScrollToPosition.Start, true);
                    break;
                }
            }
        }

        async void itemListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var workoutDay = e.Item as WorkoutDay;
            await Navigation.PushAsync(new WorkoutDayPage(workoutDay.UniqueId, workoutDay.WorkoutType, workoutDay.IsCompleted));
        }
    }
}
