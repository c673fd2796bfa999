/*
 * Loads an exercise by its id and binds it as the page's context, so three weight pickers and a
 * notes editor show and edit its fields. When a control loses focus, its handler writes the value
 * onto the bound exercise and then calls ExercisesDataSource.UpdateExercises. Tapping the play or
 * calculator image pushes a web view for the streaming URL or a calculator page.
 */
using System;
using System.Collections.Generic;
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MetricExercisePage : ContentPage
	{
		/// <summary>
		/// Builds the page without loading an exercise, so no binding context is set.
		/// </summary>
		public MetricExercisePage ()
		{
			InitializeComponent ();
		}

		public MetricExercisePage (string uniqueId)
		{
			InitializeComponent ();

			// LoadState is async void and not awaited, so the constructor returns before the
			// exercise is bound.
			LoadState (uniqueId);

			NavigationPage.SetBackButtonTitle(this, "");
		}

		private async void LoadState (string uniqueId)
		{
			Exercise exercise = await ExercisesDataSource.GetExerciseAsync (uniqueId);

			BindingContext = exercise;

			// The play image and its label show only when the streaming URL is not blank.
			PlayImage.IsVisible = string.IsNullOrWhiteSpace(exercise.StreamingUrl) ? false : true;
			StreamVideoLabel.IsVisible = string.IsNullOrWhiteSpace(exercise.StreamingUrl) ? false : true;

			var weightList = new List<double> ();

			// Weights step by 0.5 from 0 to 29.5 (60 values), then by 2.5 from 30 to 497.5 (188
			// values), giving 248 choices in all.
			for (double i = 0; i < 30; i += 0.5) {
				weightList.Add (i);
			}

			for (double i = 30; i < 500; i += 2.5) {
				weightList.Add (i);
			}

			LightWeightPicker.ItemsSource = weightList;
			LightWeightPicker.SetBinding (Picker.SelectedItemProperty, "LightWeight");

			// Each picker gets its own list, built the same way.
			var weightList1 = new List<double>();

			for (double i = 0; i < 30; i += 0.5)
			{
				weightList1.Add(i);
			}

			for (double i = 30; i < 500; i += 2.5) {
				weightList1.Add (i);
			}

			ModerateWeightPicker.ItemsSource = weightList1;
			ModerateWeightPicker.SetBinding(Picker.SelectedItemProperty, "ModerateWeight");

			var weightList2 = new List<double> ();

			for (double i = 0; i < 30; i += 0.5) {
				weightList2.Add (i);
			}

			for (double i = 30; i < 500; i += 2.5) {
				weightList2.Add (i);
			}

			HeavyWeightPicker.ItemsSource = weightList2;
			HeavyWeightPicker.SetBinding(Picker.SelectedItemProperty, "HeavyWeight");

			NotesEditor.SetBinding (Editor.TextProperty, "Notes");
		}

		async void PlayImage_Tapped(object sender, EventArgs e)
		{
			var exercise = (Exercise)BindingContext;

			await Navigation.PushAsync (new HybridWebViewPage (exercise.StreamingUrl));
		}

		void LightWeightPicker_Unfocused(object sender, FocusEventArgs e)
		{
			var picker = (Picker)sender;

			((Exercise)BindingContext).LightWeight = (double)picker.SelectedItem;

			// Called only after the new weight is assigned to the exercise.
			ExercisesDataSource.UpdateExercises ();
		}

		void ModerateWeightPicker_Unfocused(object sender, FocusEventArgs e)
		{
			var picker = (Picker)sender;

			((Exercise)BindingContext).ModerateWeight = (double)picker.SelectedItem;

			ExercisesDataSource.UpdateExercises ();
		}

		void HeavyWeightPicker_Unfocused(object sender, FocusEventArgs e)
		{
			var picker = (Picker)sender;

			((Exercise)BindingContext).HeavyWeight = (double)picker.SelectedItem;

			ExercisesDataSource.UpdateExercises ();
		}

		async void CalculatorImage_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushAsync (new MetricCalculatorPage ());
		}

		void NotesEditor_Unfocused(object sender, FocusEventArgs e)
		{
			var notesEditor = (Editor) sender;

			((Exercise)BindingContext).Notes = notesEditor.Text;

			// Called after the editor's text is copied into Notes.
			ExercisesDataSource.UpdateExercises();
		}
	}
}
