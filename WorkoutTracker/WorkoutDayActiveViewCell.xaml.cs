/*
 * Runs the swipe menu action on a list cell for an unfinished workout day: it marks that day
 * completed by UniqueId, then pushes and pops a WorkoutDaysPage on the root navigator's detail
 * stack.
 */
using System;
using WorkoutTracker.Model;
using WorkoutTracker.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkoutDayActiveViewCell : ViewCell
    {
        public WorkoutDayActiveViewCell() => InitializeComponent();

        private async void CompleteMenuItem_Clicked(object sender, EventArgs e) 
        {
            var menuItem = (MenuItem)sender;
            // The menu item's CommandParameter must hold a WorkoutDay, or this cast throws.
            var swipedWorkoutDay = (WorkoutDay)menuItem.CommandParameter;
            var dataSource = new WorkoutDaysDataSource();
            await dataSource.ChangeWorkoutDayIsCompletedAsync(swipedWorkoutDay.UniqueId, true);
            var detailPage = (NavigationPage)App.RootNavigator.Detail;
            await detailPage.PushAsync(new WorkoutDaysPage());
            await detailPage.PopAsync();
        }
    }
}
