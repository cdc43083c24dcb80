/*
 * MvvmCross value converters that turn bound view-model values into what the views consume:
 * lowercase drawable names built from text, "visible"/"gone" strings, colors, Portuguese
 * match-status labels and "res:" background references. Each converter works alone with no shared
 * state. The int status converters read one code set, where 1 and 2 are the two halves, 3 the
 * interval and 4 a finished match, and each falls back to a default for any other value. The
 * Preserve attribute on every class asks MvvmCross to keep all members when the linker trims the
 * app.
 */
using MvvmCross.Converters;
using System;
using System.Drawing;
using System.Globalization;
using MvvmCross.Plugin.Color;

namespace BrazilianFootball.Core.Converters
{
    [MvvmCross.Preserve(AllMembers = true)]
    public class ImageSourceConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            System.Convert.ToInt32(parameter);

            // The result is checked again because the helper's output can itself be empty, and an
            // empty name yields null instead of an empty resource name.
            string imageName1 = Util.RemoveAcento(value);

            if (string.IsNullOrEmpty(imageName1))
                return null;

            // Spaces and dots are dropped, hyphens become underscores and letters go lowercase,
            // the same form as the Escudo values in ListaTimes; if the helper leaves it unchanged,
            // "Botafogo-SP" becomes "botafogo_sp".
            return imageName1
                .Replace(" ", "")
                .Replace("-", "_")
                .Replace(".", "")
                .ToLower();
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class ImageVariacaoConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            System.Convert.ToInt32(parameter);

            string v = string.Empty;
            // Only an exact "+" or "-" picks the up or down icon; any other non-empty text, such
            // as "=", gets the equal icon.
            if (value.Equals("+"))
            {
                v = "iconUp";
            }
            else if (value.Equals("-"))
            {
                v = "iconDown";
            }
            else
            {
                v = "iconEqual";
            }

            // Lowercasing gives the drawable names "iconup", "icondown" and "iconequal".
            return v.ToLower();
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class ImageURLSourceConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty yields null, and any other string passes through unchanged as the
            // image source.
            if (string.IsNullOrEmpty(value))
                return null;

            value = !string.IsNullOrEmpty(value) ? value : "res:noimage";

            return value;
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class JogoVisibilityConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Convert.ToInt32(parameter);

            // True shows the view and false removes it from layout, using the platform visibility
            // names.
            if (value)
                return "visible";
            else
                return "gone";
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class ControlVisibilityConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Convert.ToInt32(parameter);

            if (value)
                return "visible";
            else
                return "gone";
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class TextColorConverter : MvxColorValueConverter<int>
    {
        protected override Color Convert(int value, object parameter, CultureInfo culture)
        {
            // 1 green, 2 blue, 3 orange, 4 red; 0, negatives and anything above 4 fall through to
            // black.
            if (value == 1)
                return Color.Green;
            else if (value == 2)
                return Color.Blue;
            else if (value == 3)
                return Color.Orange;
            else if (value == 4)
                return Color.Red;
            else
                return Color.Black;
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class StringReverseConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is treated as empty so the reversal returns "" instead of failing; "abc"
            // becomes "cba".
            value = value ?? string.Empty;
            char[] charArray = value.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class StatusDescConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == 1)
                return "1º tempo";
            else if (value == 2)
                return "2º tempo";
            else if (value == 3)
                return "intervalo";
            else if (value == 4)
                return "finalizado";
            // Codes outside 1 to 4, such as 0, give an empty label.
            return string.Empty;
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class StatusDescColorConverter : MvxColorValueConverter<int>
    {
        protected override Color Convert(int value, object parameter, CultureInfo culture)
        {
            // Both halves share one green; the finished code 4 falls through to black with every
            // unknown code.
            if (value == 1 || value == 2)
                return Color.ForestGreen;
            else if (value == 3)
                return Color.Blue;

            return Color.Black;
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class StatusBgConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == 1 || value == 2)
                return "res:bg_green_radius_10dp";
            else if (value == 3)
                return "res:bg_blue_radius_10dp";

            // Finished (4), 0 and every other code use the gray background.
            return "res:bg_gray_radius_10dp";
        }
    }

    [MvvmCross.Preserve(AllMembers = true)]
    public class StatusJogoVisibilityConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only 0 hides the status view; every other code, even one no status converter knows,
            // shows it.
            if (value == 0)
                return "gone";
            return "visible";
        }
    }
}
