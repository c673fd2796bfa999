/*
 * Holds one main menu entry whose fields are fixed after construction except DestPage, which stays
 * assignable; ToString shows the Title.
 */
namespace WorkoutTracker.Model
{
    public class MainMenuItem
    {
        /// <summary>
        /// With no parameterless constructor, Json.NET fills the private-setter properties through
        /// this constructor, matching parameters to JSON names.
        /// </summary>
        public MainMenuItem(string uniqueId, string title, string subtitle, string imagePath, string description, string destPage)
        {
            this.UniqueId = uniqueId;
            this.Title = title;
            this.Subtitle = subtitle;
            this.ImagePath = imagePath;
            this.Description = description;
            this.DestPage = destPage;
        }

        public string UniqueId { get; private set; }
        public string Title { get; private set; }
        public string Subtitle { get; private set; }
        public string ImagePath { get; private set; }
        public string Description { get; private set; }
        public string DestPage { get; set; }

        public override string ToString()
        {
            return this.Title;
        }
    }
}
