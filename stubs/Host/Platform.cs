// Stand-in for the phone's platform (not rebuilt): the services Xamarin.Forms asks of a renderer,
// answered on one main thread that runs posted work in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VALTETIA.Host
{
    /// <summary>The phone's main thread: posted work runs in order on the thread that pumps it.</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int operations, working;

        // Work that the app's code hands on to other threads (the thread pool, its awaits'
        // continuations, timers) carries the loop in its execution context; another thread counts
        // as working for the app while it runs such work.
        static readonly AsyncLocal<MainLoop> owner = new AsyncLocal<MainLoop>(change =>
        {
            if (!change.ThreadContextChanged)
                return;
            if (change.PreviousValue is MainLoop left && Thread.CurrentThread != left.Thread)
                Interlocked.Decrement(ref left.working);
            if (change.CurrentValue is MainLoop entered && Thread.CurrentThread != entered.Thread)
                Interlocked.Increment(ref entered.working);
        });

        public MainLoop()
        {
            HttpWatch.Watch();
            owner.Value = this;
        }

        public Thread Thread { get; } = Thread.CurrentThread;
        public Action<Exception> Crashed { get; set; } = ex => Console.Error.WriteLine("CRASH " + ex);
        /// <summary>True while the app shows an alert or sheet and waits for the user's answer.</summary>
        public Func<bool> WaitingOnUser { get; set; } = () => false;

        // An async void method of the app (an event handler, a command) started on this thread
        // counts as work under way until it returns, whatever it awaits meanwhile.
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
                d(state);
            else
                using (var done = new ManualResetEventSlim())
                {
                    queue.Add(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
        }

        /// <summary>
        /// Runs posted work until none has come for <paramref name="idle"/>, no request to a
        /// server is under way, no other thread works for the app, no work waits for a thread, and
        /// no handler of the app is still running unless it waits for the user, or
        /// <paramref name="most"/> has passed.
        /// </summary>
        public void Pump(TimeSpan idle, TimeSpan most)
        {
            var until = DateTime.UtcNow + most;
            while (DateTime.UtcNow < until)
            {
                if (queue.TryTake(out var work, idle))
                {
                    try { work(); }
                    catch (Exception ex) { Crashed(ex); }
                }
                else if (HttpWatch.InFlight == 0 && Volatile.Read(ref working) == 0 && ThreadPool.PendingWorkItemCount == 0
                    && (Volatile.Read(ref operations) == 0 || WaitingOnUser()))
                    return;
            }
        }
    }

    /// <summary>Counts the app's HTTP requests under way, from the HTTP client's own diagnostic events.</summary>
    static class HttpWatch
    {
        static int inFlight;
        public static int InFlight => Volatile.Read(ref inFlight);

        static HttpWatch() => DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
                    else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
                }));
        }));

        public static void Watch() { }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnNext(T value) => next(value);
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }

    sealed class LoopTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;
        public LoopTicker(MainLoop loop) => this.loop = loop;
        protected override void EnableTimer() => timer = new Timer(_ => loop.Post(__ => SendSignals(), null), null, 0, 16);
        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>The app's private file store (image cache), a folder under the app data folder.</summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage", path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }

    public sealed class HostPlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainLoop loop;
        public HostPlatformServices(MainLoop loop) => this.loop = loop;

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Host";
        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new LoopTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri);
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Title => 24, NamedSize.Header => 20, NamedSize.Subtitle => 18, NamedSize.Caption => 12,
            _ => 14
        };

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
