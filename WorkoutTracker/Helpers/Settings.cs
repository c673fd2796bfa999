/*
 * Exposes the app's persisted preferences as static typed properties, each pairing a constant key
 * string with a default and passing reads and writes to the Plugin.Settings cross-platform store.
 * A getter returns the default while its key has never been written, and a setter adds or
 * overwrites the stored value. Nothing is cached here, so every access goes to the store.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace WorkoutTracker.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Expression-bodied, so CrossSettings.Current is fetched on every property access instead
        /// of being held in a field, and the class keeps no copy of any value.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        #region Setting Constants

        /// <summary>
        /// Each setting has a key constant and a default. The key is the name in the store, so
        /// renaming one leaves previously saved values under the old name, and the getter falls
        /// back to the default.
        /// </summary>
        private const string RevealedWorkoutDaysCountKey = "revealedworkoutdayscount_key";
        private static readonly int RevealedWorkoutDaysCountDefault = 0;

        private const string MemberEmailKey = "memberemail_key";
        /// <summary>
        /// String settings default to an empty string, so a caller reading an unset member field
        /// gets "" rather than null.
        /// </summary>
        private static readonly string MemberEmailDefault = string.Empty;

        private const string MemberFirstNameKey = "memberfirstname_key";
        private static readonly string MemberFirstNameDefault = string.Empty;

        private const string MemberLastNameKey = "memberlastname_key";
        private static readonly string MemberLastNameDefault = string.Empty;

        private const string MemberCreatedAtKey = "membercreatedat_key";
        private static readonly string MemberCreatedAtDefault = string.Empty;

        private const string IsMemberVipKey = "ismembervip_key";
        private static readonly bool IsMemberVipDefault = false;

        private const string IsFirstTimeKey = "isfirsttime_key";
        /// <summary>
        /// Defaults to true so that a fresh install, with nothing stored yet, reads as first time
        /// until some caller sets it to false.
        /// </summary>
        private static readonly bool IsFirstTimeDefault = true;

        private const string SubscriptionTitleKey = "subscriptiontitle_key";
        private static readonly string SubscriptionTitleDefault = string.Empty;

        private const string SubscriptionPriceKey = "subscriptionprice_key";
        private static readonly string SubscriptionPriceDefault = string.Empty;

        private const string SubscriptionDisclaimerKey = "subscriptiondisclaimer_key";
        private static readonly string SubscriptionDisclaimerDefault = string.Empty;

        private const string MeasurementSystemKey = "unitofmeasure_key";
        /// <summary>
        /// This is static readonly rather than const and is read from AppConstant when the type is
        /// initialized, so an unset measurement system reads as the imperial value.
        /// </summary>
        private static readonly string MeasurementSystemDefault = AppConstant.MeasurementSystemImperial;
        #endregion

        /// <summary>
        /// The getter returns 0 until a value is first written, and the setter stores any int it
        /// receives unchanged, including negatives.
        /// </summary>
        public static int RevealedWorkoutDaysCount {
            get => AppSettings.GetValueOrDefault(RevealedWorkoutDaysCountKey, RevealedWorkoutDaysCountDefault);
            set => AppSettings.AddOrUpdateValue(RevealedWorkoutDaysCountKey, value);
        }

        public static string MemberEmail
        {
            get => AppSettings.GetValueOrDefault(MemberEmailKey, MemberEmailDefault);
            set => AppSettings.AddOrUpdateValue(MemberEmailKey, value);
        }
        public static string MemberFirstName
        {
            get => AppSettings.GetValueOrDefault(MemberFirstNameKey, MemberFirstNameDefault);
            set => AppSettings.AddOrUpdateValue(MemberFirstNameKey, value);
        }
        public static string MemberLastName
        {
            get => AppSettings.GetValueOrDefault(MemberLastNameKey, MemberLastNameDefault);
            set => AppSettings.AddOrUpdateValue(MemberLastNameKey, value);
        }
        /// <summary>
        /// Kept as a string, not a date: whatever text the setter receives is stored and returned
        /// as is, with no parsing.
        /// </summary>
        public static string MemberCreatedAt
        {
            get => AppSettings.GetValueOrDefault(MemberCreatedAtKey, MemberCreatedAtDefault);
            set => AppSettings.AddOrUpdateValue(MemberCreatedAtKey, value);
        }
        public static bool IsMemberVip
        {
            get => AppSettings.GetValueOrDefault(IsMemberVipKey, IsMemberVipDefault);
            set => AppSettings.AddOrUpdateValue(IsMemberVipKey, value);
        }
        public static bool IsFirstTime
        {
            get => AppSettings.GetValueOrDefault(IsFirstTimeKey, IsFirstTimeDefault);
            set => AppSettings.AddOrUpdateValue(IsFirstTimeKey, value);
        }

        public static string SubscriptionTitle
        {
            get => AppSettings.GetValueOrDefault(SubscriptionTitleKey, SubscriptionTitleDefault);
            set => AppSettings.AddOrUpdateValue(SubscriptionTitleKey, value);
        }
        public static string SubscriptionPrice
        {
            get => AppSettings.GetValueOrDefault(SubscriptionPriceKey, SubscriptionPriceDefault);
            set => AppSettings.AddOrUpdateValue(SubscriptionPriceKey, value);
        }

        public static string SubscriptionDisclaimer
        {
            get => AppSettings.GetValueOrDefault(SubscriptionDisclaimerKey, SubscriptionDisclaimerDefault);
            set => AppSettings.AddOrUpdateValue(SubscriptionDisclaimerKey, value);
        }
        public static string MeasurementSystem
        {
            get => AppSettings.GetValueOrDefault(MeasurementSystemKey, MeasurementSystemDefault);
            set => AppSettings.AddOrUpdateValue(MeasurementSystemKey, value);
        }
    }
}
