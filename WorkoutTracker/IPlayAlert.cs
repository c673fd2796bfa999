namespace WorkoutTracker
{
    /// <summary>
    /// Declares a single parameterless PlayAlert call with no return value.
    /// </summary>
    public interface IPlayAlert
    {
        void PlayAlert();
    }
}
