/*
 * Shows the web page at the URL it is given.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridWebViewPage : ContentPage
    {
        public HybridWebViewPage(string url)
        {
            InitializeComponent();
            VideoWebView.Source = url;
        }
    }
}
