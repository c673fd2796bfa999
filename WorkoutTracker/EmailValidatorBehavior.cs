/*
 * Colors an Entry red while its text fails a loose email pattern and back to the default color
 * once it matches, checking on every text change between attach and detach.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace WorkoutTracker
{
    /// <summary>
    /// Shows the entry's text in red while it is not an email address.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        private const string EmailRegex = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text counts as empty, so it shows red.
            var isValid = Regex.IsMatch(e.NewTextValue ?? string.Empty, EmailRegex);
            ((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            base.OnDetachingFrom(bindable);
        }
    }
}
