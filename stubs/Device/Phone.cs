// Stand-in for a phone running the app: launches the app's launcher activity on the Android
// stand-in and plays the user's taps, list picks, tabs, menu items, back, pull to refresh, switches
// and dialog buttons, each followed by the app's work until it is idle, then prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.Tabs;
using Stubs;
using SwipeRefreshLayout = AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;

namespace Device
{
    /// <summary>
    /// One phone at a time: the Android stand-in is process-wide. Commands (names are Resource.Id
    /// field names): tap ID, item LIST POSITION, tab N, menu ID, up, back, refresh ID, check ID,
    /// button TEXT, quit.
    /// </summary>
    public class Phone
    {
        private readonly Assembly app;

        public Phone() : this(Assembly.Load("BrazilianFootball.Droid"))
        {
        }

        public Phone(Assembly app)
        {
            this.app = app;
        }

        /// <summary>Also print the analytics events logged since the last printout.</summary>
        public bool PrintAnalytics { get; set; }

        /// <summary>Every record since the launch: start X, toast: X, link opened X, chooser, share:,
        /// billing purchase, push registered:, error:, app closed.</summary>
        public IReadOnlyList<string> Records
        {
            get { lock (Host.Records) return Host.Records.ToList(); }
        }

        /// <summary>Every analytics event logged since the launch.</summary>
        public IReadOnlyList<string> Analytics
        {
            get { lock (Host.Records) return Host.Analytics.ToList(); }
        }

        /// <summary>A cold start of the app's launcher activity; returns the screen once idle.</summary>
        public string Launch()
        {
            Host.Reset(app);
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Run(() => Application.Context.StartActivity(new Intent(Application.Context, launcher)));
        }

        /// <summary>Runs one command, then the app until it is idle; returns the screen.</summary>
        public string Do(string command)
        {
            command = (command ?? "").Trim();
            return Run(command == "quit" ? Host.CloseAll : () => Execute(command));
        }

        /// <summary>Closes the app: every activity is destroyed.</summary>
        public void Quit() => Settle(Host.CloseAll);

        private string Run(Action action) => Settle(action).Invoke(() => Screen.Print(PrintAnalytics));

        private static Looper Settle(Action action)
        {
            var looper = Looper.MainLooper ?? throw new InvalidOperationException("Launch the app first");
            looper.Post(action);
            if (!looper.WaitIdle())
                Host.Record("error: the app was still busy after 30 s");
            return looper;
        }

        /// <summary>Runs a command on the main thread; a command that cannot be played is recorded
        /// as an error, while what the app throws goes to the looper like any crash.</summary>
        private static void Execute(string command)
        {
            try
            {
                Play(command);
            }
            catch (CommandException e)
            {
                Host.Record("error: " + e.Message);
            }
        }

        private static void Play(string command)
        {
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            var top = Host.Top ?? throw new CommandException("the app is closed");
            string name = words.Length > 1 ? words[1] : null;
            if (top.Dialogs.Count > 0 && (words[0] == "tab" || words[0] == "menu" || words[0] == "up"))
                throw new CommandException("a dialog covers the screen");
            if (top.Dialogs.LastOrDefault() is AlertDialog && words[0] != "button" && words[0] != "back")
                throw new CommandException("an alert covers the screen");
            switch (words[0])
            {
                case "tap":
                    Tap(Find<View>(top, name));
                    break;
                case "item":
                    var list = Find<ListView>(top, name);
                    if (words.Length < 3 || !int.TryParse(words[2], out int row) || row < 0 || row >= list.Adapter?.Count)
                        throw new CommandException("no row " + (words.Length < 3 ? "" : words[2]) + " in " + name);
                    list.PerformItemClick(row);
                    break;
                case "tab":
                    var tabs = Find<TabLayout>(top, null);
                    if (!int.TryParse(name, out int tab) || tabs.GetTabAt(tab) == null)
                        throw new CommandException("no tab " + name);
                    tabs.Select(tab);
                    break;
                case "menu":
                    top.OnOptionsItemSelected(top.Menu.Items.FirstOrDefault(i => i.IdName == name) ?? throw new CommandException("no menu item " + name));
                    break;
                case "up":
                    if ((top as AppCompatActivity)?.SupportActionBar?.HomeAsUp != true)
                        throw new CommandException("no up button on " + top.GetType().Name);
                    top.OnOptionsItemSelected(new MenuItem { IdName = "home", ItemId = Android.Resource.Id.Home });
                    break;
                case "back":
                    Back(top);
                    break;
                case "refresh":
                    Find<SwipeRefreshLayout>(top, name).PullDown();
                    break;
                case "check":
                    var toggle = Find<Switch>(top, name);
                    toggle.Checked = !toggle.Checked;
                    break;
                case "button":
                    string text = command.Substring(command.IndexOf(' ') + 1).Trim();
                    var alert = top.Dialogs.OfType<AlertDialog>().LastOrDefault(d => d.Buttons.Any(b => b.Text == text))
                        ?? throw new CommandException("no dialog button " + text);
                    alert.Press(text);
                    break;
                default:
                    throw new CommandException("unknown command " + words[0]);
            }
        }

        /// <summary>The first shown view of that type and id name in the window on top: the newest
        /// dialog, which is modal, else the activity.</summary>
        private static T Find<T>(Activity top, string idName) where T : View
        {
            var window = top.Dialogs.Count > 0 ? (top.Dialogs.Last() as DialogFragment)?.View : top.Decor;
            return Screen.Visible(window).OfType<T>().FirstOrDefault(v => idName == null || v.IdName == idName)
                ?? throw new CommandException("no " + typeof(T).Name + " " + idName + " on the screen");
        }

        /// <summary>A finger tap goes to the nearest view that listens, from the view up.</summary>
        private static void Tap(View view)
        {
            for (var v = view; v != null; v = v.ParentGroup)
            {
                if (v.Clickable || v is CompoundButton)
                {
                    if (!v.PerformTouch())
                        v.PerformClick();
                    return;
                }
            }
        }

        /// <summary>Back closes the newest dialog (a fragment dialog only when cancelable), else goes
        /// to the top activity.</summary>
        private static void Back(Activity top)
        {
            var dialog = top.Dialogs.LastOrDefault();
            if (dialog is AlertDialog alert)
                alert.Dismiss();
            else if (dialog is DialogFragment fragment)
            {
                if (fragment.Cancelable)
                    fragment.Dismiss();
            }
            else
                top.OnBackPressed();
        }
    }

    /// <summary>A command that cannot be played on the screen as it is.</summary>
    internal class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
