using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WorkoutTracker.Model
{
    /// <summary>
    /// The sets of one workout day: from the day's own file in local app data once the day is
    /// completed, else from the workout days resource with the exercises' current weights.
    /// </summary>
    public sealed class WorkoutDayDataSource
    {
        private static string FilePath(string dayId)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Data.WorkoutDay." + dayId + ".min.json");
        }

        public async Task<List<Set>> GetSetsAsync(string dayId)
        {
            if (File.Exists(FilePath(dayId)))
                return JsonConvert.DeserializeObject<List<Set>>(File.ReadAllText(FilePath(dayId)));

            var workoutDays = await new WorkoutDaysDataSource().GetWorkoutDaysAsync();
            var sets = workoutDays.First((workoutDay) => workoutDay.UniqueId == dayId).Sets;

            // A weight of 0 at a level means the exercise's own weight for that level.
            foreach (var set in sets.Where((set) => set.Weight == 0))
            {
                var exercise = await ExercisesDataSource.GetExerciseAsync(set.ExerciseUniqueId);

                if (set.WeightLevel == SetWeightLevel.Light)
                    set.Weight = exercise.LightWeight;
                else if (set.WeightLevel == SetWeightLevel.Moderate)
                    set.Weight = exercise.ModerateWeight;
                else if (set.WeightLevel == SetWeightLevel.Heavy)
                    set.Weight = exercise.HeavyWeight;
            }

            return sets;
        }

        /// <summary>
        /// Keeps the weights a completed day was done with.
        /// </summary>
        public void SaveSets(string dayId, List<Set> sets)
        {
            File.WriteAllText(FilePath(dayId), JsonConvert.SerializeObject(sets));
        }

        public void FlushWorkoutDayData(string dayId)
        {
            if (File.Exists(FilePath(dayId)))
                File.Delete(FilePath(dayId));
        }
    }
}
