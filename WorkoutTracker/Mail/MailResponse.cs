/*
 * The mail endpoint's reply: whether the member exists, and their details.
 */
namespace WorkoutTracker.Mail
{
    public class MailResponse
    {
        public bool MemberExists { get; set; }
        public Member Member { get; set; }
    }
}
