using System;
using System.IO;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl.Http.Testing;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using WorkoutTracker.Helpers;
using WorkoutTracker.Mail;
using WorkoutTracker.Model;
using Xamarin.Forms;
using Xunit;

namespace WorkoutTracker.Tests
{
    /// <summary>
    /// One test a job, driven through the phone stand-in as a person would.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Formatted yyyy-MM-dd to match the date that the Workouts list puts before each completed
        /// day.
        /// </summary>
        static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        [Fact]
        public void LandingLogInOpensTheLogInPage()
        {
            // A page shows as a line that starts with "=== " followed by its type name and title,
            // so this checks which page LOG IN opened.
            Assert.Contains("=== LoginPage: LOG IN", Phones.Start().Run("tap LOG IN"));
        }

        [Fact]
        public async Task SignUpAddsTheMemberAndOpensThePlanPage()
        {
            var phone = Phones.Start();
            // Only the email is filled in, so CONTINUE alerts. The Run extension returns only the
            // screen after the last command.
            Assert.Contains("ALERT All fields are required", phone.Run("tap SIGN UP", "type EmailEntry ann@example.com", "tap CONTINUE"));

            // Once the alert is dismissed and both names are typed, the same CONTINUE goes on to
            // the plan page.
            Assert.Contains("=== PlanPage", phone.Run("answer OK", "type FirstNameEntry Ann", "type LastNameEntry Lee", "tap CONTINUE"));
            // Asks the member-list function itself, outside the phone, whether sign-up stored the
            // typed last name.
            var response = await AppConstant.MailAzureFunctionUrl.PostJsonAsync(new MailRequest("ann@example.com")).ReceiveJson<MailResponse>();
            Assert.Equal("Lee", response.Member.LastName);

            phone = Phones.Start();
            using (var http = new HttpTest())
            {
                // Every Flurl call in this scope gets MemberExists false, so the sign-up that
                // follows is refused.
                http.RespondWithJson(new MailResponse { MemberExists = false });
                Assert.Contains("ALERT Unable to sign up", phone.SignUp("new@example.com"));
            }
            // Buttons show as [text]. The newline makes sure that CONTINUE is the whole label of a
            // button still on screen.
            Assert.Contains("[CONTINUE]\n", phone.Run("answer OK"));
        }

        [Fact]
        public void LogInOpensThePlanPageOrForAVipTheMainPage()
        {
            Phones.Start().SignUp("known@example.com");
            var phone = Phones.Start();
            Assert.Contains("ALERT All fields are required", phone.Run("tap LOG IN", "tap LOG IN"));
            Assert.Contains("ALERT Email not found", phone.Run("answer OK", "type EmailEntry nobody@example.com", "tap LOG IN"));
            Assert.Contains("=== PlanPage", phone.Run("answer OK", "type EmailEntry known@example.com", "tap LOG IN"));

            phone = Phones.Start();
            using (var http = new HttpTest())
            {
                // For a VIP, log in skips the plan page and lists every day up to Day 6, with none
                // marked (disabled).
                http.RespondWithJson(new MailResponse { MemberExists = true, Member = new Member { Email = "vip@example.com", IsVip = true } });
                var screen = phone.Run("tap LOG IN", "type EmailEntry vip@example.com", "tap LOG IN");
                Assert.Contains("=== WorkoutDaysPage", screen);
                Assert.Contains("- Day 6 - Mobility", screen);
                Assert.DoesNotContain("(disabled)", screen);
            }
        }

        [Fact]
        public void PlanShowsTheStorePricesAndOpensSubscribe()
        {
            var phone = Phones.Start();
            var screen = phone.SignUp("plan@example.com");
            Assert.Contains("[Join today > $9.99/month]", screen);
            Assert.Contains("[Save 15% > $24.99/3 months]", screen);
            Assert.Contains("[Save 25% > $89.99/12 months]", screen);

            screen = phone.Run("tap Join today > $9.99/month");
            Assert.Contains("=== SubscribePage", screen);
            Assert.Contains("SubscriptionPriceLabel: $9.99/1 month", screen);
        }

        [Fact]
        public void SubscribeEndsUnableUnpaidAndOnTheMainPageWithASubscription()
        {
            var phone = Phones.Start();
            phone.SignUp("subscribe@example.com");
            Assert.Contains("=== PlanPage", phone.Run("tap Save 25% > $89.99/12 months", "tap Choose Another Plan"));
            // Store.Subscription is still null and Buy gives no receipt, so subscribing is
            // refused.
            Assert.Contains("ALERT Unable to subscribe", phone.Run("tap Join today > $9.99/month", "tap SUBSCRIBE WITH GOOGLE PLAY"));

            // A subscription bought now and running a month makes IsMemberCurrentIAP true, so the
            // same button now reaches the workout days.
            phone.Store.Subscription = new SubscriptionPurchase { PurchaseDateTime = DateTime.Now, ExpirationDateTime = DateTime.Now.AddMonths(1) };
            Assert.Contains("=== WorkoutDaysPage", phone.Run("answer OK", "tap SUBSCRIBE WITH GOOGLE PLAY"));
        }

        [Fact]
        public void RestorePurchasesFromThePlanPageAndSettings()
        {
            var phone = Phones.Subscribed(0);
            phone.Run("menu", "tap Settings");
            Assert.Contains("ALERT Unsuccessful: No purchases restored.", phone.Run("tap Restore Subscription Purchases"));
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = AppConstant.GooglePlayYearlySubscriptionProductName });
            Assert.Contains("ALERT Success: Purchases restored.", phone.Run("answer OK", "tap Restore Subscription Purchases"));

            phone = Phones.Start();
            phone.SignUp("restore@example.com");
            Assert.Contains("ALERT Unsuccessful: No purchases restored.", phone.Run("tap Restore Purchases"));
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = AppConstant.GooglePlayMonthlySubscriptionProductName });
            Assert.Contains("ALERT Success: Purchases restored.", phone.Run("answer OK", "tap Restore Purchases"));
        }

        [Fact]
        public void MenuShowsTheMemberAndLogsOut()
        {
            var phone = Phones.Start();
            using (var http = new HttpTest())
            {
                // The canned member answers the sign-up, so the menu shows Val Ives instead of the
                // Ann Lee that SignUp types.
                http.RespondWithJson(new MailResponse { MemberExists = true, Member = new Member { Email = "val@example.com", FirstName = "Val", LastName = "Ives", IsVip = true } });
                phone.SignUp("val@example.com");
            }
            var screen = phone.Run("menu");
            Assert.Contains("Label FullNameLabel: Val Ives", screen);
            Assert.Contains("Label EmailLabel: val@example.com", screen);

            Assert.Contains("ALERT Log Out: Are you sure you want to log out? [Log Out] [Cancel]", phone.Run("tap Log Out"));
            Assert.Contains("=== LandingPage", phone.Run("answer Log Out"));
            Assert.Equal(string.Empty, Settings.MemberEmail);
            Assert.Equal(0, Settings.RevealedWorkoutDaysCount);
        }

        [Fact]
        public void WorkoutDaysLockCompleteAndReset()
        {
            // Bought two days ago, RevealedDaysCount gives 2 + 1 = 3. Days 1 to 3 are therefore
            // open and Day 4 is locked.
            var phone = Phones.Subscribed(2);
            var screen = phone.Run("wait 0");
            // An open day's line ends right after its title. A locked one adds (disabled).
            Assert.Contains("- Day 3 - Conditioning\n", screen);
            Assert.Contains("- Day 4 - Pull (disabled)", screen);
            Assert.Contains("(Day 4 - Pull is disabled)", phone.Run("tap Day 4 - Pull"));

            // Day 1 is completed through its page and Day 2 through the swipe action named
            // Complete.
            phone.Run("tap Day 1 - Lower Body", "tap COMPLETE", "tap CongratulationsImage", "swipe Day 2 - Upper Body Complete");
            screen = phone.Run("menu", "tap Exercises", "menu", "tap Workouts");
            Assert.Contains($"- {Today} | Day 1 - Lower Body", screen);
            Assert.Contains($"- {Today} | Day 2 - Upper Body", screen);

            // The Reset swipe clears Day 1's completion, so its line is bare again, and no day-1
            // file is left.
            screen = phone.Run("swipe Day 1 - Lower Body Reset");
            Assert.Contains("- Day 1 - Lower Body\n", screen);
            Assert.False(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Data.WorkoutDay.day-1.min.json")));

            // A saved file that can't be read is left as it is.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppConstant.WorkoutDaysJsonFileName);
            // This is unparsable JSON, read again when the Workouts page next opens.
            File.WriteAllText(file, "[{");
            phone.Run("menu", "tap Exercises", "menu", "tap Workouts");
            Assert.Equal("[{", File.ReadAllText(file));
        }

        [Fact]
        public void WorkoutDayShowsWeightsRestsAndCompletes()
        {
            var phone = Phones.Subscribed(0);
            // The weight picked on the Exercises page carries into the day's set line. Lunge keeps
            // its 55.
            phone.Run("menu", "tap Exercises", "tap Back Squat", "pick HeavyWeightPicker 190", "menu", "tap Workouts");
            var screen = phone.Run("tap Day 1 - Lower Body");
            Assert.Contains("- Back Squat | 190 x 5 reps", screen);
            Assert.Contains("- Lunge | 55 x 10 reps", screen);
            Assert.Contains("Label InstructionsLabel: Back Squat x 5.", phone.Run("tap Back Squat"));

            Assert.Contains("CountdownLabel: 1:00", phone.Run("tap OK", "tap REST"));
            Assert.Contains("(notification set for 60 s)", phone.Run("tap StartImage"));
            // The pattern accepts any of :50 to :59 because the ticks need not land exactly on
            // whole seconds.
            Assert.Matches(@"CountdownLabel: :5\d", phone.Run("wait 2"));
            // Reset stops the countdown, so 1:00 still stands after two more seconds.
            Assert.Contains("CountdownLabel: 1:00", phone.Run("tap ResetImage", "tap StartImage", "tap ResetImage", "wait 2"));

            Assert.Contains("=== WorkoutDayCompletePage", phone.Run("tap NextImage", "tap COMPLETE"));
            Assert.Contains($"- {Today} | Day 1 - Lower Body", phone.Run("tap CongratulationsImage"));
        }

        [Fact]
        public void ExercisesAreGroupedAndKeepWeightsAndNotes()
        {
            var phone = Phones.Subscribed(0);
            // This exact run of lines shows the D group holding only Deadlift and Dip, in order,
            // right before the F heading.
            Assert.Contains("  # D\n  - Deadlift\n  - Dip\n  # F", phone.Run("menu", "tap Exercises"));
            Assert.Contains("VideoWebView: https://video.workout-support.example/deadlift", phone.Run("tap Deadlift", "tap Stream Video"));
            phone.Run("back", "pick HeavyWeightPicker 250", "type NotesEditor Belt on");

            // Restart keeps the data folder but drops the cached exercises, so the values below
            // must come from the saved file.
            phone = Phones.Restart();
            using (var http = new HttpTest())
            {
                http.RespondWithJson(new MailResponse { MemberExists = true, Member = new Member { Email = "vip@example.com", IsVip = true } });
                phone.Run("tap LOG IN", "type EmailEntry vip@example.com", "tap LOG IN");
            }
            var screen = phone.Run("menu", "tap Exercises", "tap Deadlift");
            Assert.Contains("HeavyWeightPicker: 250", screen);
            Assert.Contains("NotesEditor: Belt on", screen);

            // A saved file that can't be read is left as it is.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Data.ExercisesData.min.json");
            File.WriteAllText(file, "[{");
            // Drops the copy in memory, so the next Exercises page has to read the broken file.
            ExercisesDataSource.ResetExercises();
            phone.Run("menu", "tap Workouts", "menu", "tap Exercises");
            Assert.Equal("[{", File.ReadAllText(file));
        }

        [Fact]
        public void CalculatorsOfBothMeasurementSystems()
        {
            var phone = Phones.Subscribed(0);
            // The expected counts add up as 2 × (3 × 45 + 2.5) = 275, which leaves 45 of the 320.
            // A plate size that isn't used shows "--".
            var screen = phone.Run("menu", "tap Barbell Calculator", "pick TargetWeightPicker 320");
            Assert.Contains("FourtyFiveCountLabel: 3\n", screen);
            Assert.Contains("ThirtyFiveCountLabel: --", screen);
            Assert.Contains("TenCountLabel: --", screen);
            Assert.Contains("TwoAndAHalfCountLabel: 1\n", screen);

            phone.Run("menu", "tap Settings", "pick ImperialMetricPicker Metric", "answer Metric");
            Assert.Contains("=== WorkoutDaysPage", phone.Run("answer OK"));
            // For 105, the counts add up as 2 × (25 + 15 + 2.5) = 85, which leaves 20.
            screen = phone.Run("menu", "tap Barbell Calculator", "pick TargetWeightPicker 105");
            Assert.Contains("=== MetricCalculatorPage", screen);
            Assert.Contains("TwentyFiveCountLabel: 1\n", screen);
            Assert.Contains("TwentyCountLabel: --", screen);
            Assert.Contains("FifteenCountLabel: 1\n", screen);
            Assert.Contains("TwoAndAHalfCountLabel: 1\n", screen);
            Assert.Contains("OneHalfCountLabel: --", screen);
        }

        [Fact]
        public void SettingsCopyPasteResetAndBackups()
        {
            var phone = Phones.Subscribed(2);
            phone.Run("tap Day 1 - Lower Body", "tap COMPLETE", "tap CongratulationsImage");
            phone.Run("menu", "tap Exercises", "tap Deadlift", "pick HeavyWeightPicker 250", "menu", "tap Settings");
            Assert.Contains("ALERT Copy: Exercise settings copied.", phone.Run("tap Copy Exercise Settings", "answer Copy"));

            Assert.Contains("StreamVideoLabel: Stream Video", phone.Run("answer OK", "menu", "tap Exercises", "tap Deadlift"));
            // The weight changes to 300 after the copy, so the paste must bring back 250.
            phone.Run("pick HeavyWeightPicker 300", "menu", "tap Settings");
            Assert.Contains("ALERT Paste: Exercise settings pasted.", phone.Run("tap Paste Exercise Settings", "answer Paste"));
            Assert.Contains("HeavyWeightPicker: 250", phone.Run("answer OK", "menu", "tap Exercises", "tap Deadlift"));

            // Both text that isn't exercise settings and an empty clipboard make the paste fail.
            DependencyService.Get<IClipboardService>().CopyToClipboard("not exercise settings");
            phone.Run("menu", "tap Settings", "tap Paste Exercise Settings");
            Assert.Contains("ALERT Paste: Exercise settings FAILED to paste.", phone.Run("answer Paste"));
            DependencyService.Get<IClipboardService>().CopyToClipboard(string.Empty);
            Assert.Contains("ALERT Paste: Exercise settings FAILED to paste.", phone.Run("answer OK", "tap Paste Exercise Settings", "answer Paste"));

            // The Deadlift returns to 225 and Day 1's completion is cleared, yet Day 3 stays open
            // and Day 4 locked, because the revealed-days count survives.
            Assert.Contains("ALERT Reset ALL: ALL settings reset.", phone.Run("answer OK", "tap Reset All Settings", "answer Reset ALL"));
            Assert.Contains("HeavyWeightPicker: 225", phone.Run("answer OK", "menu", "tap Exercises", "tap Deadlift"));
            var screen = phone.Run("menu", "tap Workouts");
            Assert.Contains("- Day 1 - Lower Body\n", screen);
            Assert.Contains("- Day 3 - Conditioning\n", screen);
            Assert.Contains("- Day 4 - Pull (disabled)", screen);
            // Backups lists every day up to Day 6, and a day opened from it still has COMPLETE.
            screen = phone.Run("menu", "tap Settings", "tap Manage Backups");
            Assert.Contains("=== BackupsPage", screen);
            Assert.Contains("- Day 6 - Mobility", screen);
            Assert.Contains("[COMPLETE]", phone.Run("tap Day 1 - Lower Body"));
        }

        [Fact]
        public void EmailEntryIsRedUntilItHoldsAnAddress()
        {
            var phone = Phones.Start();
            // A partial address is drawn red (ARGB #FFFF0000). A full one shows no color, so its
            // line ends at the text.
            Assert.Contains("EmailEntry: ann@ (color #FFFF0000)", phone.Run("tap SIGN UP", "type EmailEntry ann@"));
            Assert.Contains("EmailEntry: ann@example.com\n", phone.Run("type EmailEntry ann@example.com"));
        }
    }
}
