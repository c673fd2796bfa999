/*
 * Modal page that shows either a title with instruction text or a single instruction image,
 * depending on which constructor builds it; its OK button closes it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstructionalPage : ContentPage
    {
        public InstructionalPage(string title, string instructions)
        {
            // InitializeComponent must run first so the named labels exist before their text is
            // set.
            InitializeComponent();
            this.TitleLabel.Text = title;
            this.InstructionsLabel.Text = instructions;
        }

        public InstructionalPage(string imagePath)
        {
            InitializeComponent();
            this.InstructionsImage.Source = ImageSource.FromFile(imagePath);
        }

        private async void okButton_Clicked(object sender, EventArgs e)
        {
            // Pops the top page of the modal stack.
            await Navigation.PopModalAsync();
        }

    }
}
