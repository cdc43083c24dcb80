// Stand-in for the Android platform's app model (Mono.Android, not available here): Java.Lang.Object,
// activities with their lifecycle, the application, dialogs, contexts, intents, package info,
// resources and configuration, bundles, the runtime attributes, URIs and colours. Called members
// only; the lifecycle is driven by Stubs.Host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Stubs;

namespace Java.Lang
{
    /// <summary>
    /// Imitates the Android app model closely enough to run the app's activities off-device.
    /// Stubs.Host takes activities through create, start, resume, pause, stop and destroy, and
    /// their content views are inflated into a frame. Dialogs are only recorded in the owning
    /// activity's Dialogs list and pressed by button text. Intents carry an action, data, a type,
    /// extras and the target type. The package name, version code and resource ids come from the
    /// host's manifest and resource lookups.
    /// </summary>
    public class Object
    {
    }
}

namespace Java.Util
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public sealed class Locale : Java.Lang.Object
    {
    }
}

namespace Android.Hardware
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public sealed class SensorManager : Java.Lang.Object
    {
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        internal RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Raise(Exception e)
        {
            try
            {
                UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(e));
            }
            catch (Exception)
            {
            }
        }

        internal static void Reset() => UnhandledExceptionRaiser = null;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void PutString(string key, string value) => Values[key] = value;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                return colon > 0 && text.Take(colon).All(c => char.IsLetterOrDigit(c) || c == '+' || c == '-' || c == '.') ? text.Substring(0, colon) : null;
            }
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => text;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        /// <summary>"#RRGGBB", "#AARRGGBB" or a colour name; anything else throws.</summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9))
            {
                uint value = Convert.ToUInt32(colorString.Substring(1), 16);
                return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
            }
            // Names resolve through System.Drawing's known colours, which accept far more names
            // than Android. Some names also give other values: green is #008000 here, while
            // Android's parseColor gives #00FF00.
            var named = System.Drawing.Color.FromName(colorString);
            if (named.IsKnownColor)
                return new Color(named.ToArgb());
            throw new ArgumentException("Unknown color: " + colorString);
        }

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;

        public override string ToString() => A == 255 ? $"#{R:X2}{G:X2}{B:X2}" : $"#{argb:X8}";
    }

    public class Bitmap : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; internal set; }
    }

    /// <summary>Answers for this app only, from its manifest.</summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// packageName and flags are ignored, and this app's manifest answers every package.
        /// Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
            => new PackageInfo { VersionCode = int.Parse(Host.Manifest("versionCode")) };
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        NightNo = 16,
        NightYes = 32
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>This device runs in day mode on a normal screen.</summary>
        public UiMode UiMode { get; set; } = UiMode.NightNo | UiMode.TypeNormal;
    }

    public class Resources : Java.Lang.Object
    {
        public Configuration Configuration { get; } = new Configuration();

        /// <summary>The app's Resource.{DefType} field of that name, or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
            => Host.ResId(char.ToUpperInvariant(defType[0]) + defType.Substring(1), name);
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public string PackageName => Host.Manifest("package");
        /// <summary>
        /// Each read builds a new Resources, so a Configuration change made through one read is
        /// lost. Android returns the context's same Resources object each time.
        /// </summary>
        public Resources Resources => new Resources();
        public PackageManager PackageManager => new PackageManager();

        public virtual void StartActivity(Intent intent) => Host.StartActivity(intent);

        /// <summary>
        /// Does nothing in this stub; on Android it sets the theme used for views inflated
        /// afterwards.
        /// </summary>
        public virtual void SetTheme(int resid)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        /// <summary>The view model handed to the view that the intent opens (MvvmCross).</summary>
        internal object ViewModel;

        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public string Type { get; private set; }
        public System.Type ComponentType { get; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var value) ? value as string : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString() => "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + " }";
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }

        public override Context ApplicationContext => this;
    }

    public class Activity : Context
    {
        internal readonly ViewGroup Decor;
        internal readonly Menu Menu = new Menu();
        internal readonly List<object> Dialogs = new List<object>();
        private int state;
        private bool menuCreated, finishing;

        public Activity()
        {
            Decor = new FrameLayout(this);
            Title = Attribute?.Label ?? GetType().Name;
        }

        internal ActivityAttribute Attribute => GetType().GetCustomAttribute<ActivityAttribute>();

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public Window Window { get; } = new Window();
        public MenuInflater MenuInflater => new MenuInflater();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public FragmentManager FragmentManager => new FragmentManager(this);

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null, false));

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void Finish()
        {
            if (finishing)
                return;
            finishing = true;
            Host.Finish(this);
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>
        /// requestCode is dropped, so no result can be matched back to this call, unlike Android,
        /// which hands the started activity's result to OnActivityResult.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }

        // Lifecycle as the activity manager runs it: 1 created or stopped, 2 started, 3 resumed, 4 destroyed.
        internal void PerformCreate()
        {
            // OnCreate always gets a null bundle here. Android passes the saved state when it
            // recreates an activity.
            OnCreate(null);
            state = 1;
            PerformRestart(false);
        }

        internal void PerformRestart(bool restart = true)
        {
            if (state == 1)
            {
                if (restart)
                    OnRestart();
                OnStart();
                state = 2;
            }
            if (state == 2)
            {
                OnResume();
                state = 3;
            }
            if (!menuCreated && state == 3)
            {
                menuCreated = true;
                OnCreateOptionsMenu(Menu);
            }
        }

        internal void PerformPause()
        {
            if (state != 3)
                return;
            state = 2;
            OnPause();
        }

        internal void PerformStop()
        {
            if (state != 2)
                return;
            state = 1;
            OnStop();
        }

        internal void PerformDestroy()
        {
            PerformPause();
            PerformStop();
            if (state == 4)
                return;
            state = 4;
            OnDestroy();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity activity;

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal readonly Activity Activity;

        internal FragmentTransaction(Activity activity)
        {
            Activity = activity;
        }
    }

    /// <summary>A dialog whose content is a fragment's view, shown over its activity.</summary>
    public class DialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; private set; }
        public Context Context => Activity;
        public bool Cancelable { get; set; } = true;
        internal View View;

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public void Show(FragmentTransaction transaction, string tag)
        {
            Looper.MainLooper.Post(() =>
            {
                Activity = transaction.Activity;
                Activity.Dialogs.Add(this);
                View = OnCreateView(Activity.LayoutInflater, null, null);
            });
        }

        public void Dismiss() => Activity?.Dialogs.Remove(this);
    }

    public class AlertDialog : Java.Lang.Object
    {
        internal string Title, Message;
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();
        private Activity owner;
        private Context context;

        public void Show()
        {
            owner = context as Activity ?? Host.Top;
            owner?.Dialogs.Add(this);
        }

        public void Dismiss() => owner?.Dialogs.Remove(this);

        internal void Press(string text)
        {
            var button = Buttons.First(b => b.Text == text);
            button.Handler?.Invoke(this, new DialogClickEventArgs(button.Which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                dialog.context = context;
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, -1, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, -2, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, -3, handler);

            /// <summary>
            /// Every call returns the one dialog this builder fills. Android's Builder makes a new
            /// AlertDialog on each create.
            /// </summary>
            public AlertDialog Create() => dialog;

            private Builder Button(string text, int which, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((text, which, handler));
                return this;
            }
        }
    }
}
