/*
 * Describes one set of an exercise, with reps, weight level, weight, duration and instructions,
 * and builds from them the short text shown for the set. Every property is a plain auto-property,
 * so assigning one raises no PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace WorkoutTracker.Model
{
    [DataContract]
    public class Set : INotifyPropertyChanged
    {
        public Set(string uniqueId, string reps, string exerciseUniqueId, string exerciseTitle, string weightLevel, double weight, string duration, string instructions, string imagePath)
        {
            this.UniqueId = uniqueId;
            this.Reps = reps;
            this.ExerciseUniqueId = exerciseUniqueId;
            this.ExerciseTitle = exerciseTitle;
            this.WeightLevel = weightLevel;
            this.Weight = weight;
            this.Duration = duration;
            this.Instructions = instructions;
            this.ImagePath = imagePath;
        }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public string Reps { get; set; }

        [DataMember]
        public string ExerciseUniqueId { get; set; }

        [DataMember]
        public string ExerciseTitle { get; set; }

        [DataMember]
        public string WeightLevel { get; set; }

        [DataMember]
        public double Weight { get; set; }

        [DataMember]
        public string Duration { get; set; }

        [DataMember]
        public string Instructions { get; set; }

        [DataMember]
        public string ImagePath { get; set; }
        
        /// <summary>
        /// The checks run in a fixed order and the first hit wins: a level of None gives empty
        /// text, then any Duration, then Air, then the weight. For example, with Reps "12" and no
        /// Duration, Weight 20 gives "20 x 12 reps".
        /// </summary>
        public string WeightRepsDuration
        {
            get
            {
                //Weight | Reps | Duration
                //--------------------------
                // X     | X    | X
                // X     | X    | Air x 20 s 
                // None  | X    | Air x 20 reps

                if (this.WeightLevel == SetWeightLevel.None)
                    return string.Empty;

                // A non-blank Duration such as "30 s" is returned unchanged, ahead of the Air and
                // weight cases.
                if(!string.IsNullOrWhiteSpace(Duration))
                    return Duration;

                if (WeightLevel == SetWeightLevel.Air)
                    return "Air x " + Reps + " reps";

                // With Weight 0 the level's own text is printed in place of a number, followed by
                // " x 12 reps" for Reps "12".
                if (Weight == 0)
                    return WeightLevel + " x " + Reps + " reps";

                if (Weight > 0)
                    return Weight.ToString() + " x " + Reps + " reps";

                // Only a negative or NaN Weight reaches this line.
                return string.Empty;
            }
        }

        public override string ToString()
        {
            return this.UniqueId;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Same logic as Exercise.SetField: an equal value returns false with no event; otherwise
        /// the field is stored and PropertyChanged is raised.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
