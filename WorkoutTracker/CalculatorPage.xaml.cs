/*
 * A Xamarin.Forms page where the user picks a target barbell weight and sees how many plates of
 * each size to load on one side. The constructor fills the picker with weights and preselects the
 * first one. When the picker loses focus, the handler converts the selection to decimal and runs
 * the greedy plate calculation. It then writes each count to its label.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalculatorPage : ContentPage
    {
        /// <summary>
        /// Per-side plate counts; any size the calculation never reaches stays 0.
        /// </summary>
        private class Answer
        {
            public decimal FourtyFivePlatesCount { get; set; }

            public decimal ThirtyFivePlatesCount { get; set; }

            public decimal TwentyFivePlatesCount { get; set; }

            public decimal TenPlatesCount { get; set; }

            public decimal FivePlatesCount { get; set; }

            public decimal TwoAndAHalfPlatesCount { get; set; }
        }

        private static Answer CalculatePlatesOnOneSide(decimal targetWeight)
        {
            var plates = new List<decimal>()
            {
                45.0m,
                35.0m,
                25.0m,
                10.0m,
                5.0m,
                2.5m
            };

            var barbellWeight = 45.0m;

            // Each side carries half of what the bar does not; e.g. 320 gives (320 - 45) / 2 =
            // 137.5, so three 45s and one 2.5.
            var weightOnBar = (targetWeight - barbellWeight) / 2.0m;

            var weightCompleted = 0m;

            var answer = new Answer();

            // Greedy by list order, largest first. For 137.5 per side: three 45s make 135, then 35
            // through 5 are skipped and one 2.5 finishes it.
            foreach (var plate in plates)
            {
                // A 45 target gives 0 per side, so the loop breaks at once and every count stays
                // 0.
                if (weightCompleted >= weightOnBar)
                    break;

                // Picker values are 45 plus multiples of 5, so each per-side weight is a multiple
                // of 2.5 and the 2.5 plate always clears the remainder.
                if (plate > weightOnBar - weightCompleted)
                    continue;

                var count = Math.Floor((weightOnBar - weightCompleted) / plate);

                if (count <= 0)
                    continue;

                weightCompleted += count * plate;

                // A plate value with no branch here would still add to weightCompleted but never
                // be reported.
                if (plate == 45m)
                    answer.FourtyFivePlatesCount = count;
                else if (plate == 35m)
                    answer.ThirtyFivePlatesCount = count;
                else if (plate == 25m)
                    answer.TwentyFivePlatesCount = count;
                else if (plate == 10m)
                    answer.TenPlatesCount = count;
                else if (plate == 5m)
                    answer.FivePlatesCount = count;
                else if (plate == 2.5m)
                    answer.TwoAndAHalfPlatesCount = count;
            }

            return answer;
        }

        public CalculatorPage()
        {
            InitializeComponent();

            var selectionValues = new List<double>();
            // This gives 191 entries, from 45 through 995.
            for (var x = 45.0; x < 1000.0; x += 5)
                selectionValues.Add(x);

            TargetWeightPicker.ItemsSource = selectionValues;
            // Labels are filled only in the Unfocused handler, not here.
            TargetWeightPicker.SelectedItem = selectionValues[0];

            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void TargetWeightPicker_Unfocused(object sender, FocusEventArgs e)
        {
            var selected = Convert.ToDecimal((sender as Picker).SelectedItem);
            var answer = CalculatePlatesOnOneSide(selected);

            // A zero count shows as "--" instead of "0".
            FourtyFiveCountLabel.Text = (answer.FourtyFivePlatesCount == 0) ? "--" : answer.FourtyFivePlatesCount.ToString();
            ThirtyFiveCountLabel.Text = (answer.ThirtyFivePlatesCount == 0) ? "--" : answer.ThirtyFivePlatesCount.ToString();
            TwentyFiveCountLabel.Text = (answer.TwentyFivePlatesCount == 0) ? "--" : answer.TwentyFivePlatesCount.ToString();
            TenCountLabel.Text = (answer.TenPlatesCount == 0) ? "--" : answer.TenPlatesCount.ToString();
            FiveCountLabel.Text = (answer.FivePlatesCount == 0) ? "--" : answer.FivePlatesCount.ToString();
            TwoAndAHalfCountLabel.Text = (answer.TwoAndAHalfPlatesCount == 0) ? "--" : answer.TwoAndAHalfPlatesCount.ToString();
        }
    }
}
