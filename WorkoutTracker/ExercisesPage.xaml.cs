/*
 * Lists exercise groups loaded after construction and opens a tapped exercise by its id. The
 * metric page opens when the stored measurement system is Metric, and the imperial page otherwise.
 */
using System;
using WorkoutTracker.Helpers;
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExercisesPage : ContentPage
    {
        public ExercisesPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            LoadState();
        }

        /// <summary>
        /// Because this is async void, the list stays empty until loading finishes, and an
        /// exception here does not reach the constructor.
        /// </summary>
        private async void LoadState()
        {
            itemListView.ItemsSource = await ExercisesDataSource.GetExerciseGroupsAsync();
        }

        async void itemListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var exercise = (Exercise)e.Item;

            if (Settings.MeasurementSystem == AppConstant.MeasurementSystemMetric)
            {
                await Navigation.PushAsync(new MetricExercisePage(exercise.UniqueId));
            }
            else
            {
                await Navigation.PushAsync(new ExercisePage(exercise.UniqueId));
            }
        }
    }
}
