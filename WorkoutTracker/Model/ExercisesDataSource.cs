/*
 * Serves the app's exercise list from one shared instance, loading it lazily the first time any
 * static accessor runs while the list is empty. Loading sorts the embedded resource's exercises by
 * Title, overlays weights and notes saved in a same-named file under local application data,
 * matched by UniqueId, and writes the merged list back to that file. Import replaces the list
 * wholesale and saves it; reset only empties the list, so the next accessor reloads and, since the
 * file is kept, saved weights and notes come back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WorkoutTracker.Model;
using System.IO;
using Newtonsoft.Json;
using WorkoutTracker.Helpers;
using Microsoft.AppCenter.Crashes;

namespace WorkoutTracker.Model
{
    public sealed class ExercisesDataSource
    {
        /// <summary>
        /// Serializes writes of the data file; since the type is used through one static instance,
        /// every save takes this same lock.
        /// </summary>
        readonly object locker = new object();
        private const string JSONFILENAME = "Data.ExercisesData.min.json";
        /// <summary>
        /// The list handed out to callers; FlushExercises and OverwriteExercisesData replace the
        /// reference, so collections obtained earlier do not reflect later loads or imports.
        /// </summary>
        private ObservableCollection<Exercise> _exercises = new ObservableCollection<Exercise>();

        /// <summary>
        /// The groups come in the order of each initial's first exercise, e.g. Curl, Deadlift, Dip
        /// gives C[Curl] and D[Deadlift, Dip]. An empty Title throws IndexOutOfRangeException.
        /// </summary>
        public static async Task<ObservableCollection<ExerciseGroup>> GetExerciseGroupsAsync()
        {
            await _exercisesDataSource.GetExercisesDataAsync();

            ObservableCollection<ExerciseGroup> myExerciseGroups = new ObservableCollection<ExerciseGroup>();

            List<char> exerciseGroupings = new List<char>();
            ExerciseGroup exerciseGroup = null;
            foreach (Exercise myExercise in _exercisesDataSource.Exercises)
            {
                // The character is taken as is, so titles starting with 'c' and 'C' land in
                // separate groups.
                char firstChar = myExercise.Title[0];

                // If list does not contain first letter of this exercise add a new char
                // to the exerciseGroupings else just add the exercise to the exerciseGroup
                if (exerciseGroupings.Contains(firstChar))
                {
                    // First cannot fail here, because an initial enters exerciseGroupings only
                    // together with its new group.
                    myExerciseGroups.First((group) => group.Initial == firstChar).Add(myExercise);
                }
                else
                {
                    exerciseGroupings.Add(firstChar);
                    exerciseGroup = new ExerciseGroup(firstChar);
                    exerciseGroup.Add(myExercise);
                    myExerciseGroups.Add(exerciseGroup);
                }
            }
            return myExerciseGroups;
        }

        public ObservableCollection<Exercise> Exercises
        {
            get { return this._exercises; }
        }

        public void FlushExercises()
        {
            _exercises = new ObservableCollection<Exercise>();
        }

        public static async Task<ObservableCollection<Exercise>> GetExercisesAsync()
        {
            await _exercisesDataSource.GetExercisesDataAsync();
            return _exercisesDataSource.Exercises;
        }

        public static async Task<string> GetSerializedExercisesForExportAsync()
        {
            await _exercisesDataSource.GetExercisesDataAsync();
            // The serialize-then-deserialize round trip yields independent copies, so blanking the
            // media fields below leaves the live exercises untouched.
            var exercisesToSerialize = JsonConvert.DeserializeObject<List<Exercise>>(JsonConvert.SerializeObject(_exercisesDataSource.Exercises));

            foreach (var exercise in exercisesToSerialize)
            {
                exercise.StreamingUrl = string.Empty;
                exercise.VideoPath = string.Empty;
            }

            return JsonConvert.SerializeObject(exercisesToSerialize);
        }

        /// <summary>
        /// Valid here means only that the text parses to a list; the content is not checked.
        /// </summary>
        private bool IsSerializedExercisesValid(string serializedExercises)
        {
            try
            {
                // A JSON text of null deserializes to null and is rejected; any parse error is
                // reported to crash tracking and rejected as well.
                if (JsonConvert.DeserializeObject<ObservableCollection<Exercise>>(serializedExercises) == null)
                    return false;
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }

            return true;
        }

        private bool OverwriteExercisesData(string serializedExercises)
        {
            // The text is parsed twice, once to check it and once to keep the result; the imported
            // order is kept as given, not re-sorted by Title.
            if(IsSerializedExercisesValid(serializedExercises))
            {
                try
                {
                    _exercises = JsonConvert.DeserializeObject<ObservableCollection<Exercise>>(serializedExercises);
                }
                catch(Exception ex)
                {
                    Crashes.TrackError(ex);
                    return false;
                }

                return true;
            }
            return false;
        }

        public static bool OverwriteExercises(string serializedExercises)
        {
            // The new list is written to the data file only after a successful replacement; a
            // rejected import leaves both the list and the file as they were.
            if (_exercisesDataSource.OverwriteExercisesData(serializedExercises))
            {
                ExercisesDataSource.UpdateExercises();
                return true;
            }

                return false;
        }

        public static async Task<Exercise> GetExerciseAsync(string uniqueId)
        {
            await _exercisesDataSource.GetExercisesDataAsync();

            var matches = _exercisesDataSource.Exercises.Where((exercise) => exercise.UniqueId.Equals(uniqueId));


            // Zero matches and duplicate UniqueIds both give null.
            if (matches.Count() == 1)
                return matches.First();

            return null;
        }

        private async Task GetExercisesDataAsync()
        {
            // A non-empty list counts as loaded; if the resource yields no exercises, each later
            // call tries the whole load again.
            if (this._exercises.Count != 0)
                return;

            string resourceContent = await AssemblyResourceLoader.LoadResource(JSONFILENAME);

            if (resourceContent != null)
            {
                var exercisesAsList = JsonConvert.DeserializeObject<List<Exercise>>(resourceContent);

                // Sorted by Title, so the groups of GetExerciseGroupsAsync come in alphabetical order.
                var clonedList = exercisesAsList.OrderBy(exercise => exercise.Title).ToList();
                _exercises = new ObservableCollection<Exercise>(clonedList);
            }

            try
            {
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), JSONFILENAME);
                if (File.Exists(filePath))
                {
                    var fileExercises = JsonConvert.DeserializeObject<List<Exercise>>(File.ReadAllText(filePath));

                    if (fileExercises != null)
                    {
                        // Entries whose UniqueId is not among the loaded exercises are skipped,
                        // and only the three weights and Notes are taken from the file; titles,
                        // paths and URLs always come from the resource.
                        foreach (var fileExercise in fileExercises)
                        {
                            var _exercise = _exercises.FirstOrDefault((exercise) => exercise.UniqueId == fileExercise.UniqueId);
                            if (_exercise == null)
                                continue;

                            _exercise.HeavyWeight = fileExercise.HeavyWeight;
                            _exercise.ModerateWeight = fileExercise.ModerateWeight;
                            _exercise.LightWeight = fileExercise.LightWeight;
                            _exercise.Notes = fileExercise.Notes;
                        }
                    }
                }
            }
            catch (FileNotFoundException) { }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                // A file that can't be read is kept, not overwritten with the defaults.
                return;
            }

            // Reached after a merge, when no file exists, or after FileNotFoundException, so the
            // merged list is persisted in each of those cases.
            SaveExercisesData();
        }

        private void SaveExercisesData()
        {
            try
            {
                lock (locker)
                {
                    string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), JSONFILENAME);
                    // The old file is removed and the full list written afresh; a failure anywhere
                    // is reported to crash tracking and not rethrown, so callers such as
                    // UpdateExercises cannot tell a save failed.
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    string serializedExercises = JsonConvert.SerializeObject(_exercises);
                    File.WriteAllText(filePath, serializedExercises);
                }
            }
            catch(Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        public static void UpdateExercises()
        {
            _exercisesDataSource.SaveExercisesData();
        }

        private void DeleteExercisesData()
        {
            try
            {
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), JSONFILENAME);
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch(FileNotFoundException) { }
            catch (Exception e) { throw e; }
        }

        public static void ResetExercises()
        {
            _exercisesDataSource.FlushExercises();
        }

        public ExercisesDataSource()
        {
        }

        // Workaround to make singleton type "public sealed class" instead of "public class"
        private static ExercisesDataSource _exercisesDataSource = new ExercisesDataSource();
    }
}
