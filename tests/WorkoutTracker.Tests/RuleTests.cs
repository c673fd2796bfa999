/*
 * Checks rules of the app's data code directly, without screens: how many workout days unlock,
 * which text a set shows for its weight, reps and duration, and how exercises group by initial.
 */
using System.Linq;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using WorkoutTracker.Model;
using Xunit;

namespace WorkoutTracker.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, where no job's test takes their path.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public async Task RevealedDaysPastTheTotalUnlockEveryDay()
        {
            Phones.Start();
            // Three more revealed days than exist still give exactly the total, with all of them
            // unlocked.
            Settings.RevealedWorkoutDaysCount = AppConstant.TotalWorkoutDaysCount + 3;
            var workoutDays = await new WorkoutDaysDataSource().GetWorkoutDaysAsync();
            Assert.Equal(AppConstant.TotalWorkoutDaysCount, workoutDays.Count);
            Assert.All(workoutDays, workoutDay => Assert.False(workoutDay.IsLocked));
        }

        /// <summary>
        /// Read the rows in order. None shows nothing even with a duration. Air with weight 0 shows
        /// the duration. Air otherwise ignores the weight. Heavy with 0 shows the level's name, a
        /// positive weight shows the number, and a negative one shows nothing.
        /// </summary>
        [Theory]
        [InlineData(SetWeightLevel.None, 25, "60 s", "")]
        [InlineData(SetWeightLevel.Air, 0, "60 s", "60 s")]
        [InlineData(SetWeightLevel.Air, 25, "", "Air x 10 reps")]
        [InlineData(SetWeightLevel.Heavy, 0, "", "Heavy x 10 reps")]
        [InlineData(SetWeightLevel.Heavy, 25, "", "25 x 10 reps")]
        [InlineData(SetWeightLevel.Heavy, -5, "", "")]
        public void WeightRepsDurationAppliesItsRulesInOrder(string weightLevel, double weight, string duration, string expected)
        {
            Assert.Equal(expected, new Set("set", "10", "exercise", "Exercise", weightLevel, weight, duration, "", "").WeightRepsDuration);
        }

        [Fact]
        public async Task ExerciseGroupsHoldEachInitialOnceAlthoughTheDataIsUnsorted()
        {
            Phones.Start();
            var groups = await ExercisesDataSource.GetExerciseGroupsAsync();
            Assert.Equal(groups.Count, groups.Select(group => group.Initial).Distinct().Count());
            Assert.All(groups, group => Assert.All(group, exercise => Assert.Equal(group.Initial, exercise.Title[0])));
        }
    }
}
