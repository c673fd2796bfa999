/*
 * Each instance loads the workout days from an embedded JSON resource, overlays completion state
 * saved in a same-named file under local application data, matched by UniqueId, and writes the
 * merged list back. GetWorkoutDaysAsync then unlocks the first days up to the revealed count from
 * Settings, capped at the total; ChangeWorkoutDayIsCompletedAsync marks one day and saves the
 * whole list. Instances keep separate lists but share one static lock, so file writes from
 * different instances do not overlap.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using WorkoutTracker.Helpers;

namespace WorkoutTracker.Model
{
    public sealed class WorkoutDaysDataSource
    {
        private ObservableCollection<WorkoutDay> _workoutDays;

        public WorkoutDaysDataSource()
        {
            _workoutDays = new ObservableCollection<WorkoutDay>();
        }

        public void FlushWorkoutDays()
        {
            _workoutDays = new ObservableCollection<WorkoutDay>();
        }

        public async Task<ObservableCollection<WorkoutDay>> GetWorkoutDaysAsync()
        {
            await LoadWorkoutDaysDataAsync();
            UnlockWorkoutDays();
            return _workoutDays;
        }

        public async Task ChangeWorkoutDayIsCompletedAsync(string uniqueId, bool isCompleted)
        {
            // An empty list triggers a full load first; an id that matches no day makes First
            // throw InvalidOperationException.
            if (_workoutDays.Count == 0)
                await GetWorkoutDaysAsync();

            var workoutDay = _workoutDays.Where((day) => day.UniqueId == uniqueId).First();
            workoutDay.IsCompleted = isCompleted;
            // The date is stamped whether the day is being marked completed or not completed.
            workoutDay.CompletedDate = DateTime.Now;

            // SaveWorkoutDaysData takes the same lock again; Monitor locks are reentrant on one
            // thread, so the nested acquire does not block.
            lock (locker)
            {
                SaveWorkoutDaysData();
            }
        }

        private async Task LoadWorkoutDaysDataAsync()
        {
            if (_workoutDays.Count != 0)
                return;

            string resourceContent = await AssemblyResourceLoader.LoadResource(AppConstant.WorkoutDaysJsonFileName);

            if (resourceContent != null)
            {
                var workoutDays = JsonConvert.DeserializeObject<ObservableCollection<WorkoutDay>>(resourceContent);

                if (workoutDays != null)
                    _workoutDays = workoutDays;
            }

            try
            {
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppConstant.WorkoutDaysJsonFileName);
                if (File.Exists(filePath))
                {
                    var fileWorkoutDays = JsonConvert.DeserializeObject<ObservableCollection<WorkoutDay>>(File.ReadAllText(filePath));

                    if (fileWorkoutDays != null)
                    {
                        foreach (var fileWorkoutDay in fileWorkoutDays)
                        {
                            // Days in the file that the resource lacks are skipped; only
                            // IsCompleted and CompletedDate come from the file, while IsLocked
                            // comes from the resource and UnlockWorkoutDays.
                            var _workoutDay = _workoutDays.FirstOrDefault((day) => day.UniqueId == fileWorkoutDay.UniqueId);
                            if (_workoutDay == null)
                                continue;

                            _workoutDay.IsCompleted = fileWorkoutDay.IsCompleted;
                            _workoutDay.CompletedDate = fileWorkoutDay.CompletedDate;
                        }
                    }
                }
            }
            catch (FileNotFoundException) { }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // A file that can't be read is kept, not overwritten with the resource's state.
                return;
            }            

            SaveWorkoutDaysData();
        }

        private void UnlockWorkoutDays()
        {
            int totalRevealedWorkoutDaysCount = 0;
            // The revealed count is capped at the total: e.g. 9 revealed with 7 in total unlocks
            // indices 0 to 6, and a zero or negative count unlocks nothing. Days past the count
            // keep the IsLocked value they were loaded with.
            if (Settings.RevealedWorkoutDaysCount <= AppConstant.TotalWorkoutDaysCount)
            {
                totalRevealedWorkoutDaysCount = Settings.RevealedWorkoutDaysCount;
            }
            else
            {
                totalRevealedWorkoutDaysCount = AppConstant.TotalWorkoutDaysCount;
            }

            for (int i = 0; i < totalRevealedWorkoutDaysCount; i++)
            {
                _workoutDays[i].IsLocked = false;
            }
        }

        private bool SaveWorkoutDaysData()
        {
            // An empty list is not written, so a missing or unparsable resource cannot replace the
            // saved file with an empty one.
            if (_workoutDays.Count == 0)
                return false;

            string serializedWorkoutDays = JsonConvert.SerializeObject(_workoutDays);

            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppConstant.WorkoutDaysJsonFileName);

            try
            {
                lock (locker)
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    File.WriteAllText(filePath, serializedWorkoutDays);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }            

            return true;
        }

        public void ResetWorkoutDays()
        {
            FlushWorkoutDays();
        }

        private static readonly object locker = new object();
    }
}
