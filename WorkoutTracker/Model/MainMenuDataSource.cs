/*
 * Loads the main menu entries from an embedded JSON resource into one shared instance on first use
 * and serves either the whole list or a single entry by UniqueId. Unlike the exercise data,
 * nothing is read from or written to a user file, and the items keep the resource's order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WorkoutTracker.Helpers;
using Newtonsoft.Json;
using WorkoutTracker.Model;

namespace WorkoutTracker.Model
{
    public sealed class MainMenuDataSource
    {
        private const string JSONFILENAME = "Data.MainMenu.min.json";
        private ObservableCollection<MainMenuItem> _mainMenuItems = new ObservableCollection<MainMenuItem>();

        public ObservableCollection<MainMenuItem> MainMenuItems
        {
            get { return this._mainMenuItems; }
        }

        public static async Task<ObservableCollection<MainMenuItem>> GetMainMenuItemsAsync()
        {
            await _mainMenuDataSource.GetMainMenuDataAsync();

            return _mainMenuDataSource.MainMenuItems;
        }

        public static async Task<MainMenuItem> GetMainMenuItemAsync(string uniqueId)
        {
            await _mainMenuDataSource.GetMainMenuDataAsync();

            var matches = _mainMenuDataSource.MainMenuItems.Where((mainMenuItem) => mainMenuItem.UniqueId.Equals(uniqueId));


            // Null is returned both when no entry has this UniqueId and when several entries share
            // it.
            if (matches.Count() == 1) return matches.First();

            return null;
        }

        private async Task GetMainMenuDataAsync()
        {
            // An empty list counts as not yet loaded, so a resource with no entries is read again
            // on every call.
            if (this._mainMenuItems.Count != 0)
                return;

            try
            {
                this._mainMenuItems = JsonConvert.DeserializeObject<ObservableCollection<MainMenuItem>>(await AssemblyResourceLoader.LoadResource(JSONFILENAME));
            }
            catch (Exception)
            {
                throw;
            }
        }

        public MainMenuDataSource()
        {
        }

        // Workaround to make singleton type "public sealed class" instead of "public class"
        private static MainMenuDataSource _mainMenuDataSource = new MainMenuDataSource();
    }
}
