/*
 * A member's details as the mail endpoint returns them, with the creation time kept as text.
 */
namespace WorkoutTracker.Mail
{
    public class Member
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CreatedAt { get; set; }
        public bool IsVip { get; set; }
    }
}
