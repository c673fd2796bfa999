/*
 * Main menu page that reloads its menu items into the list view each time it appears, and pushes
 * the page named by a tapped item's DestPage.
 */
using System;
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WorkoutTracker.View;
namespace WorkoutTracker
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			LoadState();
			this.IsBusy = false;

		}
		/// <summary>
		/// Async void and not awaited, so OnAppearing clears IsBusy before the items arrive.
		/// </summary>
		private async void LoadState()
		{
			var values = await MainMenuDataSource.GetMainMenuItemsAsync();
			this.itemListView.ItemsSource = values;
		}

		async void itemListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			string destPage = ((MainMenuItem)e.Item).DestPage;
			switch (destPage)
			{
				case "WorkoutPage":
					await Navigation.PushAsync(new WorkoutDaysPage());
					break;
				case "ExercisesPage":
					await Navigation.PushAsync(new ExercisesPage());
					break;
				// Any other DestPage throws rather than navigating.
				default:
					throw new System.Exception("Navigation failed.");
			}

		}
	}
}
