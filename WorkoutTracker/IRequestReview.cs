namespace WorkoutTracker
{
    /// <summary>
    /// Declares a single parameterless RequestReview call that returns nothing.
    /// </summary>
    public interface IRequestReview
    {
        void RequestReview();
    }
}
