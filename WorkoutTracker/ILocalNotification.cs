namespace WorkoutTracker
{
    /// <summary>
    /// Declares a notification taking a title, text and rest seconds, plus cancellation.
    /// </summary>
    public interface ILocalNotification
    {
        void Notify(string notificationTitle, string notificationText, int restSeconds);
        void Cancel();
    }
}
