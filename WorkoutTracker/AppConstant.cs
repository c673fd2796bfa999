/*
 * Holds constants read across the app: the measurement-system names that the stored setting is
 * compared with, the workout days resource and its day count, and the rest length in seconds. It
 * also holds store product names for each platform, support links and the mail endpoint.
 */
namespace WorkoutTracker
{
    public static class AppConstant
    {
        /// <summary>
        /// ExercisesPage opens the metric page only for Metric, so any other value, including an
        /// unset one, gets the imperial page.
        /// </summary>
        public const string MeasurementSystemImperial = "Imperial";
        public const string MeasurementSystemMetric = "Metric";

        /// <summary>
        /// Both the embedded resource and the local file of the workout days; the count is the
        /// number of days in it.
        /// </summary>
        public const string WorkoutDaysJsonFileName = "Data.WorkoutDaysData.min.json";
        public const int TotalWorkoutDaysCount = 6;

        /// <summary>
        /// WorkoutDayPage gives this to the shared RestPage before each push, so every rest starts
        /// from 60 seconds.
        /// </summary>
        public const int RestSeconds = 60;

        /// <summary>
        /// These are the same three plans under separate names for each store; each name is the
        /// product id used in that store.
        /// </summary>
        public const string ItunesMonthlySubscriptionProductName = "WorkoutTrackerMonthly";
        public const string ItunesQuarterlySubscriptionProductName = "WorkoutTrackerQuarterly";
        public const string ItunesYearlySubscriptionProductName = "WorkoutTrackerYearly";
        public const string GooglePlayMonthlySubscriptionProductName = "workouttracker.monthly";
        public const string GooglePlayQuarterlySubscriptionProductName = "workouttracker.quarterly";
        public const string GooglePlayYearlySubscriptionProductName = "workouttracker.yearly";

        public const string TwitterURL = "https://twitter.workout-support.example";
        public const string FacebookURL = "https://facebook.workout-support.example";
        public const string InstagramURL = "https://instagram.workout-support.example";
        public const string FaqIphoneURL = "https://workout-support.example/faq/iphone";
        public const string FaqAndroidURL = "https://workout-support.example/faq/android";
        public const string TermsOfServiceURL = "https://workout-support.example/terms";
        public const string PrivacyPolicyURL = "https://workout-support.example/privacy";
        public const string ItunesSubscriptionManagementUrl = "https://workout-support.example/itunes/subscriptions";
        public const string ItunesRateReviewUrl = "https://workout-support.example/itunes/review";

        /// <summary>
        /// This is a local address on port 7071, which is the port the MailFunction program listens
        /// on when started without an argument; it serves POST /api/Mail.
        /// </summary>
        public const string MailAzureFunctionUrl = "http://localhost:7071/api/Mail";
    }
}
