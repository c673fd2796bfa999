/*
 * Code-behind for the cell that WorkoutDayTemplateSelector uses for locked workout days; it only
 * loads its XAML.
 */
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkoutDayLockedViewCell : ViewCell
    {
        public WorkoutDayLockedViewCell()
        {
            InitializeComponent();
        }
    }
}
