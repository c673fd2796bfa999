using System.Threading.Tasks;

namespace WorkoutTracker
{
    /// <summary>
    /// Declares two async membership queries, a bool current-IAP check and a revealed-days count.
    /// </summary>
    public interface IProcessMembership
    {
        Task<bool> IsMemberCurrentIAP();
        Task<int> RevealedDaysCount();
    }
}
