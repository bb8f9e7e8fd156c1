// Part of the phone stand-in: the phone's main thread and the platform services Xamarin.Forms
// asks the platform for (main-thread dispatch, timers, sizes, opening URLs).
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>The phone's one main thread: runs posted work in order; awaits on it come back to it.</summary>
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int pending, running;

        /// <summary>Tells of an error the app left unhandled, which stops the app on a phone.</summary>
        public Action<string> Crashed { get; set; }

        public MainLoop()
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var work in queue.GetConsumingEnumerable())
                {
                    Interlocked.Increment(ref running);
                    try { work(); }
                    catch (Exception e) { Console.Error.WriteLine("app error: " + e); Crashed?.Invoke("app error: " + e.Message); }
                    finally { Interlocked.Decrement(ref running); }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

        /// <summary>Counts async void methods still running (the compiler reports them here).</summary>
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref pending);

        public override SynchronizationContext CreateCopy() => this;

        public void Post(Action action) => queue.Add(action);

        /// <summary>Runs the work on the main thread and waits for it, at most the given time.</summary>
        public T Run<T>(Func<T> work, int timeoutMs = 30000)
        {
            if (IsMainThread)
                return work();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            queue.Add(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception e) { done.SetException(e); }
            });
            if (!done.Task.Wait(timeoutMs))
                throw new TimeoutException("the app is not responding");
            return done.Task.Result;
        }

        public void Run(Action work) => Run(() => { work(); return true; });

        /// <summary>Waits until the queue is empty and no async work has run for a short while.</summary>
        public void Settle(int quietMs = 150, int timeoutMs = 20000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                if (queue.Count > 0 || running > 0 || pending > 0)
                    quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMs)
                    return;
                Thread.Sleep(10);
            }
        }
    }

    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action<string> show;

        public PlatformServices(MainLoop loop, Action<string> show)
        {
            this.loop = loop;
            this.show = show;
        }

        /// <summary>Timers of an app that has been closed stop at their next tick.</summary>
        public int Generation { get; set; }

        public bool IsInvokeRequired => !loop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20,
            NamedSize.Header => 18, NamedSize.Title => 22, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(100, 20));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => show("open " + uri.AbsoluteUri);

        public void QuitApplication() => show("quit");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            int generation = Generation;
            Timer timer = null;
            timer = new Timer(_ => loop.Post(() =>
            {
                if (generation != Generation || !callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        class LoopTicker : Ticker
        {
            readonly MainLoop loop;
            Timer timer;

            public LoopTicker(MainLoop loop) => this.loop = loop;

            protected override void EnableTimer() => timer = new Timer(_ => loop.Post(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }
    }

    /// <summary>The system resources Application asks the platform for: none beyond Forms' own.</summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
