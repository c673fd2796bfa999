/*
 * Works out how many metric plates to load on each side of a barbell for a weight picked from a
 * list. The constructor fills the picker with whole weights from 20 to 499 and selects 20. When
 * the picker loses focus, its handler converts the selection to decimal and passes it to
 * CalculatePlatesOnOneSide, which fills an Answer with a count for each plate size. The handler
 * then writes each count to its label, showing "--" for zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

namespace WorkoutTracker
{
    public partial class MetricCalculatorPage : ContentPage
    {
        public MetricCalculatorPage()
        {
            InitializeComponent();

            // Items are doubles, so the focus handler must convert SelectedItem with
            // Convert.ToDecimal before calculating.
            var listToPopulate = new List<double>();

            for (double i = 20; i < 500; i++)
            {
                listToPopulate.Add(i);
            }

            TargetWeightPicker.ItemsSource = listToPopulate;
            // The first item, 20, equals the bar weight, so it produces an Answer with every count
            // at zero.
            TargetWeightPicker.SelectedItem = listToPopulate[0];

            // An empty title here sets the back button text shown on pages pushed on top of this
            // one.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        /// <summary>
        /// Greedy fill of one side: take as many of each plate as fit, heaviest first, into half of
        /// the weight left after the bar. Since the picker's lowest value is 20, that half is never
        /// negative.
        /// </summary>
        private static Answer CalculatePlatesOnOneSide(decimal targetWeight)
        {
            // plates, which are from metric
            var platesToChoose = new List<decimal>
            {
                25.0M,      // 55 lb
                20.0M,      // 44 lb
                15.0M,      // 33 lb
                10.0M,      // 22 lb
                5.0M,       // 11 lb
                2.5M,  
                2.0M,       //  4 lb
                1.5M,      
                1.0M,       //  2 lb
                0.5M,
            };

            // barbell weight
            decimal barbellWeight = 20.0M;

            // find the average weight of both sides
            decimal averageWeightOfBothSides = (targetWeight - barbellWeight) / 2;

            // Running total already loaded on one side; the remaining gap is the half-weight minus
            // this.
            decimal currentWeightAccumulation = 0;

            Answer answer = new Answer();

            // The plate list must stay in descending order for the greedy choice to use the
            // heaviest plates first.
            foreach (decimal plate in platesToChoose)
            {
                // plates.First() is the heaviest. start with it
                if ((currentWeightAccumulation >= averageWeightOfBothSides) ||
                    (plate > averageWeightOfBothSides - currentWeightAccumulation))
                {
                    continue;
                }

                // Example, target 145: half is 62.5, so 25 gives floor(62.5/25)=2 (gap 12.5), 20
                // and 15 are skipped, 10 gives 1 (gap 2.5), 5 is skipped, 2.5 gives 1, and the
                // rest are skipped as full.
                decimal plateCount = Math.Floor((averageWeightOfBothSides - currentWeightAccumulation) / plate);

                if (plateCount > 0)
                {
                    currentWeightAccumulation += plate * plateCount;

                    // Counts are routed by exact decimal equality, so each value here must match a
                    // literal in platesToChoose or its count is never recorded.
                    if (plate == 25.0M)
                    {
                        answer.TwentyFivePlatesCount = plateCount;
                    }

                    if (plate == 20.0M)
                    {
                        answer.TwentyPlatesCount = plateCount;
                    }

                    if (plate == 15.0M)
                    {
                        answer.FifteenPlatesCount = plateCount;
                    }

                    if (plate == 10.0M)
                    {
                        answer.TenPlatesCount = plateCount;
                    }

                    if (plate == 5.0M)
                    {
                        answer.FivePlatesCount = plateCount;
                    }

                    if (plate == 2.5M)
                    {
                        answer.TwoAndAHalfPlatesCount = plateCount;
                    }

                    if (plate == 2.0M)
                    {
                        answer.TwoPlatesCount = plateCount;
                    }

                    if (plate == 1.5M)
                    {
                        answer.OneAndAHalfPlatesCount = plateCount;
                    }

                    if (plate == 1.0M)
                    {
                        answer.OnePlatesCount = plateCount;
                    }

                    if (plate == 0.5M)
                    {
                        answer.OneHalfPlatesCount = plateCount;
                    }
                }
            }

            // Any gap smaller than 0.5 left over is not reported; plates not chosen keep their
            // default count of zero.
            return answer;
        }

        private void TargetWeightPicker_Unfocused(object sender, FocusEventArgs e)
        {
            var picker = (Picker)sender;

            // Runs only on unfocus, so the labels are not updated until the user leaves the
            // picker.
            var answer = CalculatePlatesOnOneSide(Convert.ToDecimal(picker.SelectedItem));

            // Zero is shown as "--" so unused plate sizes stand out from used ones.
            TwentyFiveCountLabel.Text = answer.TwentyFivePlatesCount == 0.0M ? "--" : answer.TwentyFivePlatesCount.ToString();
            TwentyCountLabel.Text = answer.TwentyPlatesCount == 0.0M ? "--" : answer.TwentyPlatesCount.ToString();
            FifteenCountLabel.Text = answer.FifteenPlatesCount == 0.0M ? "--" : answer.FifteenPlatesCount.ToString();
            TenCountLabel.Text = answer.TenPlatesCount == 0.0M ? "--" : answer.TenPlatesCount.ToString();
            FiveCountLabel.Text = answer.FivePlatesCount == 0.0M ? "--" : answer.FivePlatesCount.ToString();
            TwoAndAHalfCountLabel.Text = answer.TwoAndAHalfPlatesCount == 0.0M ? "--" : answer.TwoAndAHalfPlatesCount.ToString();
            TwoCountLabel.Text = answer.TwoPlatesCount == 0.0M ? "--" : answer.TwoPlatesCount.ToString();
            OneAndAHalfCountLabel.Text = answer.OneAndAHalfPlatesCount == 0.0M ? "--" : answer.OneAndAHalfPlatesCount.ToString();
            OneCountLabel.Text = answer.OnePlatesCount == 0.0M ? "--" : answer.OnePlatesCount.ToString();
            OneHalfCountLabel.Text = answer.OneHalfPlatesCount == 0.0M ? "--" : answer.OneHalfPlatesCount.ToString();
        }

        /// <summary>
        /// One count per plate size for a single side; decimal matches the Math.Floor result it
        /// stores.
        /// </summary>
        class Answer
        {
            public decimal TwentyFivePlatesCount { get; set; }
            public decimal TwentyPlatesCount { get; set; }
            public decimal FifteenPlatesCount { get; set; }
            public decimal TenPlatesCount { get; set; }
            public decimal FivePlatesCount { get; set; }
            public decimal TwoAndAHalfPlatesCount { get; set; }
            public decimal TwoPlatesCount { get; set; }
            public decimal OneAndAHalfPlatesCount { get; set; }
            public decimal OnePlatesCount { get; set; }
            public decimal OneHalfPlatesCount { get; set; }
        }
    }
}
