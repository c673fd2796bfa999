/*
 * An observable list of exercises tagged with the one character they are grouped under.
 */
using System.Collections.ObjectModel;

namespace WorkoutTracker.Model
{
    public class ExerciseGroup : ObservableCollection<Exercise>
    {
        public char Initial { get; private set; }

        public ExerciseGroup(char initial)
        {
            Initial = initial;
        }
    }
}
