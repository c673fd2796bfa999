/*
 * Plain data holder pairing a display title and icon with a target URL.
 */
namespace WorkoutTracker
{
    public class LinkItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public string TargetUrl { get; set; }
    }
}
