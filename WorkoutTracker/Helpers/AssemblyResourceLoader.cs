using System.IO;
using System.Threading.Tasks;

namespace WorkoutTracker.Helpers
{
    public static class AssemblyResourceLoader
    {
        /// <summary>
        /// The text of the embedded resource "WorkoutTracker." + name, or null when there is none.
        /// </summary>
        public static async Task<string> LoadResource(string name)
        {
            using (var stream = typeof(AssemblyResourceLoader).Assembly.GetManifestResourceStream("WorkoutTracker." + name))
            {
                if (stream == null)
                    return null;

                using (var reader = new StreamReader(stream))
                    return await reader.ReadToEndAsync();
            }
        }
    }
}
