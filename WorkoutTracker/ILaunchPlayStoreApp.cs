/*
 * Declares one parameterless call, LaunchPlayStoreApp, that returns nothing.
 */
namespace WorkoutTracker
{
    public interface ILaunchPlayStoreApp
    {
        void LaunchPlayStoreApp();
    }
}
