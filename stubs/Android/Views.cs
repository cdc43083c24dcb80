// Stand-in for Android's views and widgets, the web view, AndroidX (AppCompat, ViewPager,
// SwipeRefreshLayout, CardView, Fragment) and Material's TabLayout, none of which is available
// here. Views are plain objects in a tree; the device prints them and drives their events.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Stubs;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public class Window : Java.Lang.Object
    {
        internal WindowManagerFlags Flags;

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }

    public class View : Java.Lang.Object
    {
        private readonly Dictionary<int, object> tags = new Dictionary<int, object>();
        internal string IdName;
        internal Color? Background;
        internal ViewGroup ParentGroup;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        internal bool Clickable => Click != null || Touch != null;

        public void SetTag(int key, object tag) => tags[key] = tag;

        public object GetTag(int key) => tags.TryGetValue(key, out var tag) ? tag : null;

        public void SetBackgroundColor(Color color) => Background = color;

        public virtual bool PerformClick()
        {
            if (Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public View FindViewById(int id) => Find(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;

        /// <summary>A finger down and up; true when a touch listener handled it.</summary>
        internal bool PerformTouch()
        {
            if (Touch == null)
                return false;
            var down = new TouchEventArgs(true, new MotionEvent(MotionEventActions.Down));
            Touch(this, down);
            var up = new TouchEventArgs(true, new MotionEvent(MotionEventActions.Up));
            Touch(this, up);
            return down.Handled || up.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            child.ParentGroup = this;
            Children.Add(child);
        }

        internal void RemoveAllViews() => Children.Clear();

        internal override View Find(Func<View, bool> match)
            => match(this) ? this : Children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        IMenuItem SetIcon(int iconRes);
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal string IdName, Icon;

        public int ItemId { get; set; }
        public string Title { get; set; }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = Host.ResName("Drawable", iconRes);
            return this;
        }
    }
}

namespace Android.Views.Animations
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public abstract class Animation : Java.Lang.Object
    {
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
    }

    public class TextView : View
    {
        internal Color? TextColor;

        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        public IMovementMethod MovementMethod { get; set; }

        public void SetTextColor(Color color) => TextColor = color;
    }

    public class CompoundButton : TextView
    {
        private bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        /// <summary>Raises CheckedChange whenever the state changes, also when set from code.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override bool PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
            // Always true in this stub, while Android's CompoundButton returns whether a click
            // listener ran.
            return true;
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            internal CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        /// <summary>The drawable shown (its Resource.Drawable name) and the picture address loaded.</summary>
        internal string Drawable, Url;

        public ImageView(Context context) : base(context) { }

        public void SetImageResource(int resId) => Drawable = Host.ResName("Drawable", resId);

        /// <summary>"res:name" shows that drawable when it exists; anything else is a picture address.</summary>
        internal void SetImageUrl(string url)
        {
            if (url != null && url.StartsWith("res:"))
            {
                int id = Host.ResId("Drawable", url.Substring(4));
                if (id != 0)
                    SetImageResource(id);
            }
            else
            {
                Url = url;
            }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    /// <summary>Its rows are not children: the adapter builds them when they are shown.</summary>
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }

        public virtual BaseAdapter Adapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void PerformItemClick(int position)
            => ItemClick?.Invoke(this, new ItemClickEventArgs(this, null, position, Adapter.GetItemId(position)));
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position) => 0;

        /// <summary>Rows are built whenever the list is shown, so there is nothing to refresh.</summary>
        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string text;

        /// <summary>
        /// Context and duration are ignored, and Show records the text instead of displaying it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Host.Record("toast: " + text);
    }
}

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>Shows its address only: pages are not fetched on this device.</summary>
    public class WebView : View
    {
        internal WebViewClient Client;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        /// <summary>
        /// Only the address is kept: unlike Android, no page loads and the WebViewClient callbacks
        /// never run.
        /// </summary>
        public void LoadUrl(string url) => Url = url;

        public void SetWebViewClient(WebViewClient client) => Client = client;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager : Java.Lang.Object
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal bool HomeAsUp;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
    }

    public class AppCompatActivity : Activity
    {
        public ActionBar SupportActionBar { get; private set; }
        public AndroidX.Fragment.App.FragmentManager SupportFragmentManager { get; } = new AndroidX.Fragment.App.FragmentManager();

        /// <summary>
        /// The toolbar is ignored, and each call replaces the action bar with a new one.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>
        /// The colours are ignored in this stub.
        /// </summary>
        public void SetColorSchemeColors(params int[] colors)
        {
        }

        /// <summary>The user pulls the content down.</summary>
        internal void PullDown()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual string GetPageTitle(int position) => null;

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
    }

    /// <summary>Creates a page (after the current message, as a layout pass would) when it comes
    /// into view, keeps it while it stays within one page of the current one; only the current
    /// page is shown.</summary>
    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter adapter;
        private int current;

        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                pages.Clear();
                RemoveAllViews();
                current = 0;
                Show();
            }
        }

        public int CurrentItem
        {
            get => current;
            set
            {
                // The value is not clamped here, unlike Android, which keeps the item within 0 to
                // Count - 1.
                current = value;
                Show();
            }
        }

        internal View CurrentPage => pages.TryGetValue(current, out var page) ? page as View ?? (page as AndroidX.Fragment.App.Fragment)?.View : null;

        /// <summary>Creates the current page when it comes into view; as on Android (offscreen page
        /// limit 1), a page more than one away from the current one is destroyed.</summary>
        private void Show()
        {
            int position = current;
            var shown = adapter;
            // Far pages are only dropped here, with no call to the adapter, unlike Android's
            // ViewPager, which destroys them through it.
            foreach (int far in pages.Keys.Where(p => Math.Abs(p - position) > 1).ToList())
            {
                var page = pages[far];
                Children.Remove(page as View ?? (page as AndroidX.Fragment.App.Fragment)?.View);
                pages.Remove(far);
            }
            // Only the current page is instantiated, while Android also creates its neighbours
            // within the offscreen limit.
            if (shown == null || position >= shown.Count || pages.ContainsKey(position))
                return;
            pages[position] = null;
            Android.OS.Looper.MainLooper.Post(() =>
            {
                if (adapter == shown && pages.ContainsKey(position))
                    pages[position] = shown.InstantiateItem(this, position);
            });
        }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : ViewGroup
    {
        internal readonly List<Tab> Tabs = new List<Tab>();
        internal int Selected;
        private ViewPager pager;

        public TabLayout(Context context) : base(context) { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        /// <summary>One tab per page, titled by the pager's adapter, the pager's page selected.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            // Unlike Android, no page-change listener is kept, so later changes to CurrentItem or
            // the adapter leave Tabs and Selected as they are.
            pager = viewPager;
            Tabs.Clear();
            for (int i = 0; i < (viewPager.Adapter?.Count ?? 0); i++)
                Tabs.Add(new Tab { Position = i, Text = viewPager.Adapter.GetPageTitle(i) });
            Selected = viewPager.CurrentItem;
        }

        public Tab GetTabAt(int index) => index >= 0 && index < Tabs.Count ? Tabs[index] : null;

        /// <summary>The user taps a tab: the pager shows its page and TabSelected fires, unless it
        /// was already selected.</summary>
        internal void Select(int index)
        {
            var tab = GetTabAt(index) ?? throw new ArgumentOutOfRangeException(nameof(index), "no tab " + index);
            if (index == Selected)
                return;
            Selected = index;
            if (pager != null)
                pager.CurrentItem = index;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        public class Tab : Java.Lang.Object
        {
            internal string Text, Icon;

            public int Position { get; internal set; }

            public Tab SetIcon(int resId)
            {
                Icon = Host.ResName("Drawable", resId);
                return this;
            }
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>Placeholder: the app imports this namespace and uses none of its types.</summary>
    public class BottomSheetDialog : Java.Lang.Object
    {
    }
}
