using System.Threading.Tasks;

namespace WorkoutTracker
{
    /// <summary>
    /// Declares async price lookup for any number of ids, and a purchase that returns a Receipt.
    /// </summary>
    public interface IPurchaseService
    {
        Task<CrossPlatformPurchase[]> GetPrices(params string[] ids);
        Task<Receipt> Buy(CrossPlatformPurchase purchase);
    }
}
