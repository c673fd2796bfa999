/*
 * Runs a rest countdown on one shared page instance. Setting SecondsRest resets the display. The
 * start image begins a one-second timer that works out the time left from a fixed stop time and
 * schedules a local notification for the end of the rest. The reset image stops the timer, cancels
 * the notification and restores the full period. Start and reset swap which of their images is
 * shown, and the next image pops the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkoutTracker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestPage : ContentPage
    {
        // Lazily creates only one instance in a thread-safe way  
        public static RestPage Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        int _SecondsRest;
        public int SecondsRest
        {
            get
            {
                return _SecondsRest;
            }
            set
            {
                // Assigning the value it already holds leaves the display and images as they are.
                if (value != _SecondsRest)
                {
                    _SecondsRest = value;
                    InitializeCountdown();
                }
            }
        }
        int _SecondsRestRemaining;

        /// <summary>
        /// Ticks work out the time left from this absolute end time rather than counting down, so
        /// late ticks do not make the display drift.
        /// </summary>
        DateTime _TimerStopTime = DateTime.Now;
        bool _TimerShouldStop;
        /// <summary>
        /// Incremented by every Start. Each timer keeps the value it was started with and stops
        /// once that no longer matches, so only the latest timer keeps running.
        /// </summary>
        int _TimerCount;

        private static readonly Lazy<RestPage> lazy = new Lazy<RestPage>(() => { return new RestPage(); });

        private RestPage()
        {
            InitializeComponent();

            // Default back button won't have a title
            NavigationPage.SetBackButtonTitle(this, "");

            // Counter
            var startTap = new TapGestureRecognizer();
            startTap.Tapped += StartTapGestureRecognizer_Tapped;
            StartImage.GestureRecognizers.Add(startTap);
            var resetTap = new TapGestureRecognizer();
            resetTap.Tapped += ResetTapGestureRecognizer_Tapped;
            ResetImage.GestureRecognizers.Add(resetTap);

            // Next
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += NextTapGestureRecognizer_Tapped;
            NextImage.GestureRecognizers.Add(nextTap);
        }

        void InitializeCountdown()
        {
            ResetImage.IsVisible = false;
            StartImage.IsVisible = true;
            _SecondsRestRemaining = _SecondsRest;
            UpdateTimerDisplay(_SecondsRestRemaining);
        }

        // Start
        void StartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            UpdateTimerDisplay(_SecondsRest-1);
            _TimerShouldStop = false;
            _TimerStopTime = DateTime.Now.AddSeconds(_SecondsRest);
            
            // Cross-platform local notification
            DependencyService.Get<ILocalNotification>().Notify("EVOLUTION 3:59", "TIME TO LIFT", _SecondsRest);
            
            // Setup periodic callback for countdown timer; a timer of an earlier Start stops at
            // its next tick.
            var timer = ++_TimerCount;
            // The && short-circuits, so a stale timer returns false without calling TimerElapsed
            // and cannot clear a stop flag meant for the current timer.
            Device.StartTimer(new TimeSpan(0, 0, 1), () => timer == _TimerCount && TimerElapsed());

            StartImage.IsVisible = false;
            ResetImage.IsVisible = true;
        }

        // Pause/Reset
        void ResetTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The current timer sees this flag at its next tick, clears it and stops.
            _TimerShouldStop = true;
            DependencyService.Get<ILocalNotification>().Cancel();
            InitializeCountdown();
        }

        // Next
        void NextTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        public bool TimerElapsed()
        {
            if (_TimerShouldStop)
            {
                _TimerShouldStop = false;
                return false;
            }
            // The cast truncates, so 89.6 seconds left shows as 89.
            _SecondsRestRemaining = (int)(_TimerStopTime - DateTime.Now).TotalSeconds;
            if (_SecondsRestRemaining > 0)
            {
                UpdateTimerDisplay(_SecondsRestRemaining);
                return true;
            }
            UpdateTimerDisplay(0);
            return false;
        }

        private void UpdateTimerDisplay(int seconds)
        {
            // The # specifier prints nothing for zero minutes, so 90 shows as 1:30 and 45 shows as
            // :45.
            CountdownLabel.Text = string.Format("{0:#}:{1:00}", seconds / 60, seconds % 60);
        }
    }
}
