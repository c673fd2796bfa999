/*
 * Runs the swipe menu action on a list cell for a completed workout day: it clears the day's
 * completed flag, flushes its stored data by UniqueId, then pushes and pops a WorkoutDaysPage on
 * the detail navigation stack.
 */
using System;
using WorkoutTracker.Model;
using WorkoutTracker.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkoutDayCompletedViewCell : ViewCell
    {
        public WorkoutDayCompletedViewCell() => InitializeComponent();

        private async void ResetMenuItem_Clicked(object sender, EventArgs e) 
        {
            var menuItem = (MenuItem)sender;
            var swipedWorkoutDay = (WorkoutDay)menuItem.CommandParameter;
            var dataSource = new WorkoutDaysDataSource();
            await dataSource.ChangeWorkoutDayIsCompletedAsync(swipedWorkoutDay.UniqueId, false);
            var workoutDataSource = new WorkoutDayDataSource();
            // The flush runs only after the flag change has been awaited, and is called without
            // await.
            workoutDataSource.FlushWorkoutDayData(swipedWorkoutDay.UniqueId);
            var detailPage = (NavigationPage)App.RootNavigator.Detail;
            await detailPage.PushAsync(new WorkoutDaysPage());
            await detailPage.PopAsync();
        }
    }
}
