/*
 * Five string constants naming weight levels, None through Heavy, each value matching its field
 * name.
 */
namespace WorkoutTracker.Model
{
    public static class SetWeightLevel
    {
        public const string None = "None";
        public const string Air = "Air";
        public const string Light = "Light";
        public const string Moderate = "Moderate";
        public const string Heavy = "Heavy";
    }
}
