/*
 * Holds app-wide state in static properties and changes the visible page when one of the six
 * launch messages arrives through MessagingCenter. These handlers are registered with object as
 * the sender type, and MessagingCenter matches on that type argument, so a message reaches them
 * only when sent as Send<object>. Landing, plan and main build a new page object each time a
 * message arrives.
 */
using WorkoutTracker.Helpers;
using Xamarin.Forms;

namespace WorkoutTracker
{
    /// <summary>
    /// Starts on the landing page and shows the page that each launch message names: landing,
    /// plan and main replace MainPage; log-in, sign-up and subscribe are pushed, so Back returns.
    /// </summary>
    public partial class App : Application
    {
        public const string EVENT_LAUNCH_LANDING_PAGE = "EVENT_LAUNCH_LANDING_PAGE";
        public const string EVENT_LAUNCH_LOGIN_PAGE = "EVENT_LAUNCH_LOGIN_PAGE";
        public const string EVENT_LAUNCH_SIGNUP_PAGE = "EVENT_LAUNCH_SIGNUP_PAGE";
        public const string EVENT_LAUNCH_PLAN_PAGE = "EVENT_LAUNCH_PLAN_PAGE";
        public const string EVENT_LAUNCH_SUBSCRIBE_PAGE = "EVENT_LAUNCH_SUBSCRIBE_PAGE";
        public const string EVENT_LAUNCH_MAIN_PAGE = "EVENT_LAUNCH_MAIN_PAGE";

        /// <summary>
        /// They start empty rather than null, so reading them before any set gives an empty string.
        /// </summary>
        public static string AlertTitle { get; set; } = string.Empty;
        public static string AlertMessage { get; set; } = string.Empty;
        public static CrossPlatformPurchase ChosenSubscriptionProduct { get; set; }
        public static int ChosenSubscriptionProductDurationMonthsCount { get; set; }
        public static bool IsMemberCurrentIAP { get; set; }
        public static MasterDetailPage RootNavigator { get; set; }

        public App()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_LANDING_PAGE, (sender) => MainPage = new NavigationPage(new LandingPage()));
            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_LOGIN_PAGE, async (sender) => await MainPage.Navigation.PushAsync(new LoginPage()));
            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_SIGNUP_PAGE, async (sender) => await MainPage.Navigation.PushAsync(new SignUpPage()));
            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_PLAN_PAGE, (sender) => MainPage = new NavigationPage(new PlanPage()));
            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_SUBSCRIBE_PAGE, async (sender) => await MainPage.Navigation.PushAsync(new SubscribePage()));
            // The new root page is also kept in RootNavigator, so code outside App can reach it
            // once it is MainPage.
            MessagingCenter.Subscribe<object>(this, EVENT_LAUNCH_MAIN_PAGE, (sender) => MainPage = RootNavigator = new RootPage());

            // MainPage must be set before any push message arrives, because those handlers push
            // onto MainPage.Navigation.
            MainPage = new NavigationPage(new LandingPage());
        }

        /// <summary>
        /// Puts the member fields of Settings back to empty, false or 0. It also clears the
        /// purchase flag, which is held only in this static property.
        /// </summary>
        public static void ResetMemberInfo()
        {
            Settings.MemberEmail = string.Empty;
            Settings.MemberFirstName = string.Empty;
            Settings.MemberLastName = string.Empty;
            Settings.MemberCreatedAt = string.Empty;
            Settings.IsMemberVip = false;
            Settings.RevealedWorkoutDaysCount = 0;
            IsMemberCurrentIAP = false;
        }
    }
}
