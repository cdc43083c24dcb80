// Stand-in for a phone's display: prints what the top activity shows as text, one line per view
// that has an id, a text or a state, then its dialogs, the records since the last printout and
// its action menu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Gms.Ads;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Stubs;
using SwipeRefreshLayout = AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout;

namespace Device
{
    /// <summary>
    /// Renders the top activity as text: its title, with [up] when the action bar shows the home
    /// button, then the view tree, where a view is indented only when Describe gives it a line, and
    /// each list row is built by asking the adapter for a new view, with adapter exceptions shown
    /// inline rather than thrown. Fragment dialogs print their view trees, and alerts print as one
    /// line each. Records, and analytics when asked for, are printed under the Host.Records lock
    /// from Host's printed counts, which are then advanced so each record appears once. Visible
    /// skips gone views and the view pager pages that are not current.
    /// </summary>
    internal static class Screen
    {
        internal static string Print(bool analytics)
        {
            var text = new StringBuilder();
            var top = Host.Top;
            if (top == null)
            {
                text.AppendLine("== app closed");
            }
            else
            {
                text.Append("== ").Append(top.GetType().Name).Append(' ').Append(Quote(top.Title));
                text.AppendLine((top as AppCompatActivity)?.SupportActionBar?.HomeAsUp == true ? " [up]" : "");
                Tree(text, top.Decor, 1);
                foreach (var dialog in top.Dialogs.ToArray())
                {
                    if (dialog is DialogFragment fragment)
                    {
                        text.AppendLine("== dialog " + fragment.GetType().Name);
                        Tree(text, fragment.View, 1);
                    }
                    else if (dialog is AlertDialog alert)
                    {
                        text.AppendLine("== alert " + Quote(alert.Title) + " " + Quote(alert.Message) + " buttons " + string.Join(" ", alert.Buttons.Select(b => Quote(b.Text))));
                    }
                }
            }
            lock (Host.Records)
            {
                foreach (string record in Host.Records.Skip(Host.PrintedRecords))
                    text.AppendLine(record);
                if (analytics)
                    foreach (string record in Host.Analytics.Skip(Host.PrintedAnalytics))
                        text.AppendLine("analytics " + record);
                Host.PrintedRecords = Host.Records.Count;
                Host.PrintedAnalytics = Host.Analytics.Count;
            }
            foreach (var item in top?.Menu.Items ?? new List<MenuItem>())
                text.AppendLine("menu " + item.IdName + " " + Quote(item.Title) + (item.Icon != null ? " @" + item.Icon : ""));
            return text.ToString();
        }

        /// <summary>The views shown under view, itself first: none under a gone view, and only the
        /// current page of a view pager.</summary>
        internal static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility == ViewStates.Gone)
                yield break;
            yield return view;
            var children = view is ViewPager pager ? new[] { pager.CurrentPage } : (view as ViewGroup)?.Children.ToArray() ?? new View[0];
            foreach (var child in children)
                foreach (var shown in Visible(child))
                    yield return shown;
        }

        private static void Tree(StringBuilder text, View view, int depth)
        {
            if (view == null || view.Visibility == ViewStates.Gone)
                return;
            string line = Describe(view);
            if (line != null)
                text.Append(' ', depth++ * 2).AppendLine(line);
            switch (view)
            {
                case ListView list:
                    for (int i = 0; i < Rows(list); i++)
                        text.Append(' ', depth * 2).AppendLine("[" + i + "] " + Row(list, i));
                    break;
                case TabLayout tabs:
                    foreach (var tab in tabs.Tabs)
                        text.Append(' ', depth * 2).AppendLine("tab " + tab.Position + (string.IsNullOrEmpty(tab.Text) ? "" : " " + Quote(tab.Text))
                            + (tab.Icon != null ? " @" + tab.Icon : "") + (tab.Position == tabs.Selected ? " [selected]" : ""));
                    break;
                case ViewPager pager:
                    Tree(text, pager.CurrentPage, depth);
                    break;
                case ViewGroup group:
                    foreach (var child in group.Children.ToArray())
                        Tree(text, child, depth);
                    break;
            }
        }

        /// <summary>"id Type "text" state", or null for a view with no id, text or state.</summary>
        private static string Describe(View view)
        {
            var parts = new List<string>();
            if (view.IdName != null)
                parts.Add(view.IdName);
            parts.Add(view.GetType().Name);
            int plain = parts.Count;
            if (view is TextView textView && !string.IsNullOrEmpty(textView.Text))
                parts.Add(Quote(textView.Text));
            if (view is CompoundButton button)
                parts.Add(button.Checked ? "[checked]" : "[unchecked]");
            parts.AddRange(Picture(view));
            if (view is WebView web && web.Url != null)
                parts.Add("<" + web.Url + ">");
            if (view is AdView ad && ad.Requested)
                parts.Add("[ad requested]");
            if (view is SwipeRefreshLayout refresh && refresh.Refreshing)
                parts.Add("[refreshing]");
            if (view is ListView list)
                parts.Add("(" + Rows(list) + " rows)");
            if (view.Visibility == ViewStates.Invisible)
                parts.Add("[invisible]");
            if (view is TextView colored && colored.TextColor != null)
                parts.Add("color=" + colored.TextColor);
            if (view.Background != null)
                parts.Add("bg=" + view.Background);
            return view.IdName != null || parts.Count > plain || view is TabLayout ? string.Join(" ", parts) : null;
        }

        private static IEnumerable<string> Picture(View view)
        {
            if (view is ImageView image && image.Drawable != null)
                yield return "@" + image.Drawable;
            if (view is ImageView loaded && loaded.Url != null)
                yield return "img=" + loaded.Url;
        }

        private static int Rows(ListView list)
        {
            try
            {
                return list.Adapter?.Count ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The texts and pictures that the adapter's view for the row shows.</summary>
        private static string Row(ListView list, int position)
        {
            try
            {
                var row = list.Adapter.GetView(position, null, list);
                if (row == null)
                    return "(no view)";
                return string.Join(" | ", Visible(row).SelectMany(v => v is TextView t && !string.IsNullOrEmpty(t.Text) ? new[] { Quote(t.Text).Trim('"') } : Picture(v)));
            }
            catch (Exception e)
            {
                return "(error: " + e.GetType().Name + ": " + e.Message + ")";
            }
        }

        private static string Quote(string text) => "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
    }
}
