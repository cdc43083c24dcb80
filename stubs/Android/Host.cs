// Stand-in for Android's main looper and activity manager (not available here): one message queue
// run on the app's main thread as its synchronization context, the back stack of activities with
// their lifecycle, intents handed to other apps, the app's resources found by reflection over its
// Resource class and read from its files, and the records (toasts, links, choosers, shares,
// billing requests, push registrations, errors) that the device prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platforms.Android.Core;
using Plugin.CurrentActivity;

namespace Android.OS
{
    /// <summary>
    /// The main looper: runs posted messages one by one on the app's main thread, which has this
    /// looper as its synchronization context, so awaits in app code come back to it.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        private readonly AutoResetEvent signal = new AutoResetEvent(false);
        private readonly Thread thread;
        private int pending;
        private bool busy, stopped;
        private long lastActivity = Environment.TickCount64;

        internal Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper { get; internal set; }

        internal bool IsCurrentThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                lastActivity = Environment.TickCount64;
            }
            signal.Set();
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pending);
            lock (queue) lastActivity = Environment.TickCount64;
        }

        internal void Post(Action action) => Post(_ => action(), null);

        /// <summary>
        /// Waits until nothing is queued or running, no async void operation is pending and nothing
        /// has happened for quietMs. Returns false when capMs pass first.
        /// </summary>
        internal bool WaitIdle(int quietMs = 1200, int capMs = 30000)
        {
            long start = Environment.TickCount64;
            while (true)
            {
                lock (queue)
                {
                    if (queue.Count == 0 && !busy && Volatile.Read(ref pending) <= 0 && Environment.TickCount64 - lastActivity >= quietMs)
                        return true;
                }
                if (Environment.TickCount64 - start > capMs)
                    return false;
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs func on the main thread and returns its result; a blocked main thread is
        /// given 5 s, then func runs on the caller's thread.</summary>
        internal T Invoke<T>(Func<T> func)
        {
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            if (!done.Wait(5000))
                return func();
            if (error != null)
                throw error;
            return result;
        }

        internal void Stop()
        {
            stopped = true;
            signal.Set();
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (!stopped)
            {
                (SendOrPostCallback, object) item = default;
                bool has;
                lock (queue)
                {
                    has = queue.Count > 0;
                    if (has)
                    {
                        item = queue.Dequeue();
                        busy = true;
                    }
                }
                if (!has)
                {
                    signal.WaitOne(100);
                    continue;
                }
                try
                {
                    item.Item1(item.Item2);
                }
                catch (Exception e)
                {
                    Stubs.Host.Crash(e);
                }
                lock (queue)
                {
                    busy = false;
                    lastActivity = Environment.TickCount64;
                }
            }
        }
    }
}

namespace Stubs
{
    /// <summary>The state of the phone: the app, its back stack, its resources and the records.</summary>
    internal static class Host
    {
        private const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        private static Type resource;
        private static string appDir;
        private static XElement manifest;

        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<string> Records = new List<string>();
        internal static readonly List<string> Analytics = new List<string>();
        internal static int PrintedRecords, PrintedAnalytics;
        internal static Assembly App;
        internal static bool Closed;

        internal static Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        /// <summary>A cold start: a new main looper and application, nothing on the stack, no records.</summary>
        internal static void Reset(Assembly app)
        {
            Looper.MainLooper?.Stop();
            Looper.MainLooper = new Looper();
            App = app;
            appDir = Path.GetDirectoryName(app.Location);
            resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
            names.Clear();
            manifest = null;
            lock (Records)
            {
                Records.Clear();
                Analytics.Clear();
                PrintedRecords = PrintedAnalytics = 0;
            }
            Stack.Clear();
            Closed = false;
            Application.Context = new Application();
            AndroidEnvironment.Reset();
            MvxAndroidSetupSingleton.Reset();
            CrossCurrentActivity.Current.Activity = null;
        }

        internal static void Record(string line)
        {
            lock (Records) Records.Add(line);
        }

        internal static void RecordAnalytics(string line)
        {
            lock (Records) Analytics.Add(line);
        }

        internal static void Crash(Exception e)
        {
            AndroidEnvironment.Raise(e);
            Record("error: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        /// <summary>The value of the app's Resource.{kind}.{name}, or 0 when there is none.</summary>
        internal static int ResId(string kind, string name)
        {
            var field = string.IsNullOrEmpty(name) ? null : resource?.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.FieldType == typeof(int) ? (int)field.GetValue(null) : 0;
        }

        /// <summary>The name of the Resource.{kind} field holding id, or null.</summary>
        internal static string ResName(string kind, int id)
        {
            lock (names)
            {
                if (!names.TryGetValue(kind, out var byId))
                {
                    byId = new Dictionary<int, string>();
                    foreach (var f in resource?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
                        if (f.FieldType == typeof(int))
                            byId[(int)f.GetValue(null)] = f.Name;
                    names[kind] = byId;
                }
                return id != 0 && byId.TryGetValue(id, out var name) ? name : null;
            }
        }

        /// <summary>The app's resource file Resources/{folder}/{name}.xml beside its assembly.</summary>
        internal static string ResFile(string folder, string name)
            => Path.Combine(appDir, "Resources", folder, name + ".xml");

        /// <summary>An attribute of the manifest root (package, versionCode, versionName).</summary>
        internal static string Manifest(string name)
        {
            manifest ??= XDocument.Load(Path.Combine(appDir, "Properties", "AndroidManifest.xml")).Root;
            return (manifest.Attribute(name) ?? manifest.Attribute(XName.Get(name, AndroidNs)))?.Value;
        }

        /// <summary>
        /// An intent naming an activity opens it after the current message; a web link is recorded
        /// as opened by the browser; a chooser is recorded with its intent. Nothing else on this
        /// device handles an intent (no store app), as ActivityNotFoundException tells.
        /// </summary>
        internal static void StartActivity(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                Looper.MainLooper.Post(() => Create(intent));
                return;
            }
            string scheme = intent.Data?.Scheme;
            if (intent.Action == Intent.ActionView && (scheme == "http" || scheme == "https"))
            {
                Record("link opened " + intent.Data);
                return;
            }
            if (intent.Action == Intent.ActionChooser && intent.Extras.TryGetValue(Intent.ExtraIntent, out var target))
            {
                var send = (Intent)target;
                var extras = send.Extras.Select(e => e.Key.Substring(e.Key.LastIndexOf('.') + 1) + "=" + (e.Value is string[] a ? string.Join(",", a) : e.Value));
                Record("chooser \"" + intent.GetStringExtra(Intent.ExtraTitle) + "\": " + send.Action.Substring(send.Action.LastIndexOf('.') + 1)
                    + " type=" + send.Type + " " + string.Join(" ", extras));
                return;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        private static void Create(Intent intent)
        {
            var previous = Top;
            previous?.PerformPause();
            try
            {
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType, true);
                activity.Intent = intent;
                Stack.Add(activity);
                Record("start " + intent.ComponentType.Name);
                activity.PerformCreate();
            }
            finally
            {
                if (previous != null)
                {
                    previous.PerformStop();
                    if (previous.Attribute?.NoHistory == true)
                        Destroy(previous);
                }
            }
        }

        internal static void Finish(Activity activity) => Looper.MainLooper.Post(() => Destroy(activity));

        private static void Destroy(Activity activity)
        {
            int index = Stack.IndexOf(activity);
            if (index < 0)
                return;
            bool top = index == Stack.Count - 1;
            activity.PerformPause();
            Stack.RemoveAt(index);
            if (top)
                Top?.PerformRestart();
            activity.PerformDestroy();
            if (Stack.Count == 0)
                Close();
        }

        /// <summary>Destroys every activity, top first: the app is closed.</summary>
        internal static void CloseAll()
        {
            while (Stack.Count > 0)
            {
                var activity = Top;
                Stack.Remove(activity);
                activity.PerformDestroy();
            }
            Close();
        }

        private static void Close()
        {
            if (Closed)
                return;
            Closed = true;
            Record("app closed");
        }
    }
}
