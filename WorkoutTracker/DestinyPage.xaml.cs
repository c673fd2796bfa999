/*
 * Xamarin.Forms content page whose constructor only loads its build-time compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DestinyPage : ContentPage
    {
        public DestinyPage()
        {
            InitializeComponent();
        }
    }
}
