// Stand-in for Android's layout and menu inflaters (not available here): builds views from the
// app's own layout XML (Resources/layout/<Resource.Layout name>.xml beside its assembly) and menu
// items from Resources/menu/<Resource.Menu name>.xml, with ids from the app's Resource.Id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Gms.Ads;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ViewPager.Widget;
using FFImageLoading.Views;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Stubs;
using SwipeRefreshLayout = AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Func<Context, MvxAndroidBindingContext, View>> Tags = new Dictionary<string, Func<Context, MvxAndroidBindingContext, View>>
        {
            ["LinearLayout"] = (c, b) => new LinearLayout(c),
            ["RelativeLayout"] = (c, b) => new RelativeLayout(c),
            ["FrameLayout"] = (c, b) => new FrameLayout(c),
            ["ScrollView"] = (c, b) => new ScrollView(c),
            ["TextView"] = (c, b) => new TextView(c),
            ["ImageView"] = (c, b) => new ImageView(c),
            ["ListView"] = (c, b) => new ListView(c),
            ["ProgressBar"] = (c, b) => new ProgressBar(c),
            ["Switch"] = (c, b) => new Switch(c),
            ["WebView"] = (c, b) => new WebView(c),
            ["MvxListView"] = (c, b) => new MvxListView(c, b),
            ["MvxImageView"] = (c, b) => new MvxImageView(c),
            ["Toolbar"] = (c, b) => new Toolbar(c),
            ["TabLayout"] = (c, b) => new TabLayout(c),
            ["ViewPager"] = (c, b) => new ViewPager(c),
            ["SwipeRefreshLayout"] = (c, b) => new SwipeRefreshLayout(c),
            ["CardView"] = (c, b) => new CardView(c),
            ["AdView"] = (c, b) => new AdView(c),
            ["ImageViewAsync"] = (c, b) => new ImageViewAsync(c),
        };

        private readonly Context context;
        private readonly MvxAndroidBindingContext bindings;

        /// <summary>With a binding context, MvxBind attributes bind to its data context.</summary>
        internal LayoutInflater(Context context, MvxAndroidBindingContext bindings = null)
        {
            this.context = context;
            this.bindings = bindings;
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // An unknown id throws FileNotFoundException here, where Android throws
            // Resources.NotFoundException.
            string name = Host.ResName("Layout", resource) ?? throw new FileNotFoundException("No layout resource with id " + resource);
            var view = Build(XDocument.Load(Host.ResFile("layout", name)).Root);
            // A non-null root is used only for attaching, whereas Android also takes the view's
            // layout parameters from it when attachToRoot is false.
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        /// <summary>"@+id/name", "@drawable/name" or "@layout/name" to name.</summary>
        internal static string Ref(string value) => value.Substring(value.IndexOf('/') + 1);

        private View Build(XElement element)
        {
            string tag = element.Name.LocalName;
            // A tag missing from Tags becomes a plain ViewGroup, unlike Android, which throws
            // InflateException for a view class it cannot find.
            var view = Tags.TryGetValue(tag.Substring(tag.LastIndexOf('.') + 1), out var create) ? create(context, bindings) : new ViewGroup(context);
            string bind = null;
            foreach (var attribute in element.Attributes())
            {
                string value = attribute.Value;
                // Only these attributes are read and all others, such as layout sizes, are
                // ignored, while Android applies them.
                switch (attribute.Name.LocalName)
                {
                    case "id":
                        view.IdName = Ref(value);
                        int id = Host.ResId("Id", view.IdName);
                        view.Id = id != 0 ? id : -1;
                        break;
                    case "text":
                        if (view is TextView text)
                            text.Text = value;
                        break;
                    case "visibility":
                        view.Visibility = Enum.Parse<ViewStates>(value, true);
                        break;
                    case "src":
                        (view as ImageView)?.SetImageResource(Host.ResId("Drawable", Ref(value)));
                        break;
                    case "checked":
                        if (view is CompoundButton button)
                            button.Checked = value == "true";
                        break;
                    case "MvxItemTemplate":
                        if (view is MvxListView list)
                            list.ItemTemplateId = Host.ResId("Layout", Ref(value));
                        break;
                    case "MvxBind":
                        bind = value;
                        break;
                }
            }
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child));
            if (bind != null)
                bindings?.Bind(view, bind);
            return view;
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater()
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            string name = Host.ResName("Menu", menuRes) ?? throw new FileNotFoundException("No menu resource with id " + menuRes);
            // Items in nested menus are added flat to the same menu, where Android builds a
            // submenu for them.
            foreach (var item in XDocument.Load(Host.ResFile("menu", name)).Descendants().Where(e => e.Name.LocalName == "item"))
            {
                string Attr(string attribute) => item.Attributes().FirstOrDefault(a => a.Name.LocalName == attribute)?.Value;
                string idName = Attr("id") == null ? null : LayoutInflater.Ref(Attr("id"));
                ((Menu)menu).Items.Add(new MenuItem
                {
                    IdName = idName,
                    ItemId = Host.ResId("Id", idName),
                    Title = Attr("title"),
                    Icon = Attr("icon") == null ? null : Host.ResName("Drawable", Host.ResId("Drawable", LayoutInflater.Ref(Attr("icon"))))
                });
            }
        }
    }
}
