namespace WorkoutTracker.Mail
{
    /// <summary>
    /// With only an email it asks whether the member exists; with the names it also signs up.
    /// </summary>
    public class MailRequest
    {
        public MailRequest(string email)
        {
            this.Email = email;
        }

        public MailRequest(string email, string firstName, string lastName) : this(email)
        {
            this.FirstName = firstName;
            this.LastName = lastName;
        }

        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
