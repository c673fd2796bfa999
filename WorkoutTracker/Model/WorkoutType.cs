using System.Collections.Generic;

namespace WorkoutTracker.Model
{
    /// <summary>
    /// The kind of a workout day; each day's kind is stored with it in the workout days file.
    /// </summary>
    public class WorkoutType
    {
        public static readonly WorkoutType Strength = new WorkoutType("Strength");
        public static readonly WorkoutType Conditioning = new WorkoutType("Conditioning");
        public static readonly WorkoutType Mobility = new WorkoutType("Mobility");

        public WorkoutType(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public static List<WorkoutType> List()
        {
            return new List<WorkoutType> { Strength, Conditioning, Mobility };
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
