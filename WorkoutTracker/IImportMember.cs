/*
 * Declares an async member import from name, email and password, returning a double.
 */
using System.Threading.Tasks;

namespace WorkoutTracker
{
    public interface IImportMember
    {
        Task<double> ImportMember(string firstName, string lastName, string email, string password);
    }
}
