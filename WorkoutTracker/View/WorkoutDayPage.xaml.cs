/*
 * Shows one workout day: the kind comes from the caller, and the title and sets are loaded after
 * construction. The toolbar offers rest and complete, and tapping a set opens its instructions
 * modally. Completing saves the sets under the day's id before marking the day completed. From
 * then on, GetSetsAsync returns those saved weights instead of the exercises' current ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkoutDayPage : ContentPage
    {
        private readonly string uniqueId;
        /// <summary>
        /// Holds the same list the page shows, so COMPLETE saves exactly these sets.
        /// </summary>
        private List<Set> sets;

        /// <summary>
        /// A completed day has no COMPLETE item.
        /// </summary>
        public WorkoutDayPage(string uniqueId, WorkoutType workoutType, bool isCompleted)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            this.uniqueId = uniqueId;
            WorkoutTypeLabel.Text = workoutType.ToString();

            if (isCompleted)
                ToolbarItems.Remove(CompleteToolbarItem);

            LoadState();
        }

        /// <summary>
        /// The day list is read here for the title, and again inside GetSetsAsync when the day has
        /// no saved file. First throws if no day has this id.
        /// </summary>
        private async void LoadState()
        {
            var workoutDays = await new WorkoutDaysDataSource().GetWorkoutDaysAsync();
            TitleLabel.Text = workoutDays.First((workoutDay) => workoutDay.UniqueId == uniqueId).Title;

            sets = await new WorkoutDayDataSource().GetSetsAsync(uniqueId);
            SetsListView.ItemsSource = sets;
        }

        async void SetsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var set = (Set)e.Item;
            await Navigation.PushModalAsync(new InstructionalPage(set.ExerciseTitle, set.Instructions), true);
        }

        async void RestToolbarItem_Clicked(object sender, EventArgs e)
        {
            // RestPage is one shared instance, so its countdown is reset before every push.
            RestPage.Instance.SecondsRest = AppConstant.RestSeconds;
            await Navigation.PushAsync(RestPage.Instance);
        }

        async void CompleteToolbarItem_Clicked(object sender, EventArgs e)
        {
            // The sets are saved before the day is marked completed. After this, GetSetsAsync for
            // this id reads the saved file instead of rebuilding weights from the exercises.
            new WorkoutDayDataSource().SaveSets(uniqueId, sets);
            await new WorkoutDaysDataSource().ChangeWorkoutDayIsCompletedAsync(uniqueId, true);
            await Navigation.PushAsync(new WorkoutDayCompletePage());
        }
    }
}
