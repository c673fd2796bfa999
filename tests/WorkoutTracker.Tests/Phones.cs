using System;
using System.IO;
using Plugin.InAppBilling;
using WorkoutTracker;
using WorkoutTracker.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WorkoutTracker.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone, as stubs/start does, with LocalApplicationData in a
    /// folder of the tests and the member-list function on this machine.
    /// </summary>
    public static class Phones
    {
        static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "WorkoutTracker.Tests." + Environment.ProcessId);

        static Phones()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            MailFunction.MemberList.Create("http://localhost:7071").StartAsync().Wait();
        }

        /// <summary>
        /// A fresh install: no data, nothing bought.
        /// </summary>
        public static Phone.Phone Start()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            Directory.CreateDirectory(DataFolder);
            CrossInAppBilling.Current.Purchases.Clear();
            App.AlertMessage = string.Empty;
            return Restart();
        }

        /// <summary>
        /// The app started again on the same data.
        /// </summary>
        public static Phone.Phone Restart()
        {
            ExercisesDataSource.ResetExercises();
            var phone = new Phone.Phone();
            phone.Start();
            return phone;
        }

        public static string Run(this Phone.Phone phone, params string[] commands)
        {
            var screen = string.Empty;
            foreach (var command in commands)
                screen = phone.Run(command);
            return screen;
        }

        public static string SignUp(this Phone.Phone phone, string email) => phone.Run(
            "tap SIGN UP", "type EmailEntry " + email, "type FirstNameEntry Ann", "type LastNameEntry Lee", "tap CONTINUE");

        /// <summary>
        /// Signs up and subscribes with a subscription recorded in the store, bought daysAgo.
        /// </summary>
        public static Phone.Phone Subscribed(int daysAgo)
        {
            var phone = Start();
            phone.Store.Subscription = new SubscriptionPurchase { PurchaseDateTime = DateTime.Now.AddDays(-daysAgo), ExpirationDateTime = DateTime.Now.AddDays(30) };
            phone.SignUp("member" + daysAgo + "@example.com");
            phone.Run("tap Join today > $9.99/month", "tap SUBSCRIBE WITH GOOGLE PLAY");
            return phone;
        }
    }
}
