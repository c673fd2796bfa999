/*
 * Loads one exercise by id, shows it, and lets the user set three weights and edit notes. Loading
 * runs asynchronously from the constructor, so BindingContext is set only after the lookup
 * completes, and every handler casts it to Exercise. Each unfocus handler copies the control's
 * value onto the exercise and then calls ExercisesDataSource.UpdateExercises.
 */
namespace WorkoutTracker
{
	using System;
	using System.Collections.Generic;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Model;
	using View;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExercisePage : ContentPage
	{
		/// <summary>
		/// Builds the controls only: no exercise is loaded, so BindingContext stays unset.
		/// </summary>
		public ExercisePage ()
		{
			InitializeComponent();
		}

		public ExercisePage(string uniqueId)
		{
			InitializeComponent();
			// LoadState is async void, so the constructor returns before the exercise arrives.
			LoadState(uniqueId);
			NavigationPage.SetBackButtonTitle(this, String.Empty);
		}

		async void LoadState(string uniqueId)
		{
			var exercise = await ExercisesDataSource.GetExerciseAsync(uniqueId);

			BindingContext = exercise;

			// The instructions pair shows only when ImagePath has non-whitespace text, and the
			// video pair below only when StreamingUrl has.
			InstructionsImage.IsVisible = !string.IsNullOrWhiteSpace(exercise.ImagePath);
			InstructionsLabel.IsVisible = !string.IsNullOrWhiteSpace(exercise.ImagePath);

			PlayImage.IsVisible = !string.IsNullOrWhiteSpace(exercise.StreamingUrl);
			StreamVideoLabel.IsVisible = !string.IsNullOrWhiteSpace(exercise.StreamingUrl);

			// populate picker items

			List<double> values = new List<double>();
			// Steps of 2.5 from 0 give 400 values, 0 through 997.5, and each sum is exact in a
			// double.
			for (double i = 0; i < 1000; i += 2.5)
			{
				values.Add(i);
			}
			LightWeightPicker.ItemsSource = values;
			LightWeightPicker.SetBinding(Picker.SelectedItemProperty, "LightWeight");

			// Each picker gets its own list instance.
			values = new List<double>();
			for (double i = 0; i < 1000; i += 2.5)
			{
				values.Add(i);
			}
			ModerateWeightPicker.ItemsSource = values;
			ModerateWeightPicker.SetBinding(Picker.SelectedItemProperty, "ModerateWeight");

			values = new List<double>();
			for (double i = 0; i < 1000; i += 2.5)
			{
				values.Add(i);
			}
			HeavyWeightPicker.ItemsSource = values;
			HeavyWeightPicker.SetBinding(Picker.SelectedItemProperty, "HeavyWeight");

			// notes

			NotesEditor.SetBinding(Editor.TextProperty, "Notes");
		}

		async void InstructionsImage_Tapped(System.Object sender, System.EventArgs e)
		{
			// Opens modally with the bound exercise's image path.
			InstructionalPage page = new InstructionalPage(((Exercise)BindingContext).ImagePath);
			await Navigation.PushModalAsync(page, true);
		}

		async void PlayImage_Tapped(System.Object sender, System.EventArgs e)
		{
			Exercise exercise = (Exercise)BindingContext;
			// Pushed onto the stack, unlike the modal instructions page.
			await Navigation.PushAsync(new HybridWebViewPage(exercise.StreamingUrl));
		}

		void LightWeightPicker_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			// Unboxing SelectedItem to double needs an item to be selected.
			Picker picker = (Picker)sender;
			((Exercise)BindingContext).LightWeight = (double)picker.SelectedItem;
			// Saving runs after the model is changed.
			ExercisesDataSource.UpdateExercises();
		}

		void ModerateWeightPicker_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			Picker picker = (Picker)sender;
			((Exercise)BindingContext).ModerateWeight = (double)picker.SelectedItem;
			ExercisesDataSource.UpdateExercises();
		}

		void HeavyWeightPicker_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			Picker picker = (Picker)sender;
			((Exercise)BindingContext).HeavyWeight = (double)picker.SelectedItem;
			ExercisesDataSource.UpdateExercises();
		}

		async void CalculatorImage_Tapped(System.Object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new CalculatorPage());
		}

		void NotesEditor_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			Editor editor = (Editor)sender;
			((Exercise)BindingContext).Notes = editor.Text;
			// Notes are saved the same way as the weights.
			ExercisesDataSource.UpdateExercises();
		}
	}
}
