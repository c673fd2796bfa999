/*
 * Builds the app's menu-and-detail shell, with the menu page as Master and a navigation stack
 * starting on the workout days page as Detail. Picking a menu item replaces the Detail.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WorkoutTracker.View;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : MasterDetailPage
    {
        MenuPage menuPage;

        public RootPage()
        {
            InitializeComponent();
            menuPage = new MenuPage();

            NavigationPage first = new NavigationPage(new WorkoutDaysPage());
            first.BarTextColor = Color.Black;
            first.BarBackgroundColor = Color.Silver;

            Master = menuPage;
            Detail = first;

            menuPage.MenuListView.ItemSelected += OnItemSelected;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            if (item != null)
            {
                // Each selection builds a new page from the item's TargetType, which needs a
                // public parameterless constructor. The new page gets the same bar colors as the
                // first page, and the menu then closes to show it.
                var page = (Page)Activator.CreateInstance(item.TargetType);
                NavigationPage nextpage = new NavigationPage(page);
                nextpage.BarTextColor = Color.Black;
                nextpage.BarBackgroundColor = Color.Silver;

                Detail = nextpage;

                IsPresented = false;
            }
        }
    }
}
