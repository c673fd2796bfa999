/*
 * Chooses the cell layout for each workout day in a list: locked, completed or active. The three
 * templates are built once in the constructor and shared by every item.
 */
using WorkoutTracker.Model;
using Xamarin.Forms;

namespace WorkoutTracker
{
    public class WorkoutDayTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate activeDataTemplate;
        private readonly DataTemplate completedDataTemplate;
        private readonly DataTemplate lockedDataTemplate;

        public WorkoutDayTemplateSelector()
        {
            activeDataTemplate = new DataTemplate(typeof(WorkoutDayActiveViewCell));
            completedDataTemplate = new DataTemplate(typeof(WorkoutDayCompletedViewCell));
            lockedDataTemplate = new DataTemplate(typeof(WorkoutDayLockedViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var workoutDay = item as WorkoutDay;
            // Items that are not a WorkoutDay get no template.
            if (workoutDay == null)
            {
                return null;
            }

            // Locked takes priority, so a day that is both locked and completed shows the locked
            // cell.
            if (workoutDay.IsLocked)
            {
                return lockedDataTemplate;
            }

            return workoutDay.IsCompleted ? completedDataTemplate : activeDataTemplate;
        }
    }
}
