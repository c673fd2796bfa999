/*
 * Declares an async order import taking member, subscription and receipt, returning bool.
 */
using System.Threading.Tasks;

namespace WorkoutTracker
{
    public interface IImportOrder
    {
        Task<bool> ImportOrder(double memberId, string subscriptionId, string receiptText);
    }
}
