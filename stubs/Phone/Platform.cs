// Stand-in for the phone's platform (Xamarin.Forms' Android or iOS backend): one main loop that
// runs posted work, the app's async continuations and Device.StartTimer callbacks.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<(DateTime Due, TimeSpan Interval, Func<bool> Callback)> timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        int operations;

        public Thread Thread { get; set; }
        public Action<Exception> OnError { get; set; }
        public int Operations => operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timers)
                timers.Add((DateTime.Now + interval, interval, callback));
        }

        /// <summary>
        /// Runs work and due timers until done() holds once nothing is queued, or until the time is up.
        /// </summary>
        public void Pump(TimeSpan time, Func<bool> done)
        {
            var end = DateTime.Now + time;
            while (true)
            {
                RunDueTimers();
                if (queue.TryTake(out var work, 10))
                {
                    Run(work);
                    continue;
                }
                if (done() || DateTime.Now >= end)
                    return;
            }
        }

        void RunDueTimers()
        {
            List<(DateTime Due, TimeSpan Interval, Func<bool> Callback)> due;
            lock (timers)
            {
                due = timers.FindAll(t => t.Due <= DateTime.Now);
                timers.RemoveAll(t => t.Due <= DateTime.Now);
            }
            foreach (var timer in due)
                Run(() =>
                {
                    if (timer.Callback())
                        StartTimer(timer.Interval, timer.Callback);
                });
        }

        public void Run(Action work)
        {
            try
            {
                work();
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;

        public PlatformServices(MainLoop loop, string runtimePlatform)
        {
            this.loop = loop;
            RuntimePlatform = runtimePlatform;
        }

        public string RuntimePlatform { get; }
        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public Ticker CreateTicker() => null;
        public string GetHash(string input) => input.GetHashCode().ToString("x");
        /// <summary>
        /// Gives the string's GetHashCode in hex, not an MD5 digest as the Android and iOS backends
        /// compute, and it changes between runs.
        /// </summary>
        public string GetMD5Hash(string input) => GetHash(input);
        /// <summary>
        /// Every NamedSize gives 14 here, whereas the real backends give sizes that depend on the
        /// NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The phone stand-in has no network streams.");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The phone stand-in has no isolated storage.");
        public void OpenUriAction(Uri uri) => Console.WriteLine("(would open " + uri + ")");
        public void QuitApplication() { }
        /// <summary>
        /// Every view measures 100 by 20 whatever its content, whereas the real backends measure
        /// the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
