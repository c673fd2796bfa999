/*
 * Completion page that shows one coach photo picked at random from a fixed list and asks the
 * platform for an app review when built. Tapping the congratulations image returns two pages back
 * on the app's detail navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkoutDayCompletePage : ContentPage
    {
        public WorkoutDayCompletePage()
        {
            InitializeComponent();
            // The tap handler is attached in code, so a tap on the image runs
            // CongratulationsImage_Tapped.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += CongratulationsImage_Tapped;
            CongratulationsImage.GestureRecognizers.Add(tapGestureRecognizer);

            List<string> images = new List<string>();
            images.Add("ArmDBRowSupinated1135.jpg");
            images.Add("ExtraWorkouts1425.jpg");
            images.Add("CoachC1Work010351.jpg");
            images.Add("CoachC1Work010413.jpg");
            images.Add("CoachC1Work020015.jpg");           
            images.Add("FeatureCoach0293.jpg");

            Random random = new Random();
            // The upper bound is exclusive, so with six names the index falls in 0 to 5.
            int randomNumber = random.Next(0, images.Count);

            CoachImage.Source = ImageSource.FromFile(images[randomNumber]);

            // Runs on every construction of this page.
            DependencyService.Get<IRequestReview>().RequestReview();
        }
        protected async void CongratulationsImage_Tapped(object sender, EventArgs e)
        {
            // The cast throws if Detail is not a NavigationPage; the two pops remove this page and
            // the one beneath it.
            NavigationPage detailPage = (NavigationPage)App.RootNavigator.Detail;
            await detailPage.PopAsync();
            await detailPage.PopAsync();
        }
    }
}
