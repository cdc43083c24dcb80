/*
 * Feeds a list view with Time items, one row per item in the list given at construction. Each row
 * shows the item's N text and a logo. The logo is found among the app's drawable resources by the
 * file name held in Escudo.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using BrazilianFootball.Core.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Android.App;
using Android.Graphics.Drawables;
using System.IO;

namespace BrazilianFootball.Droid.Adapters
{
    public class CustomListAdapter : BaseAdapter<Time>
    {
        Activity context;
        List<Time> list;
        public CustomListAdapter(Activity _context, List<Time> _list)
        {
            this.context = _context;
            this.list = _list;
        }
        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override Time this[int index]
        {
            get
            {
                return list[index];
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // A recycled row is reused when the list passes one. Otherwise table_cards is
                // inflated without being attached, because the list view attaches the row itself.
                View row = convertView; if (row == null)
                {
                    row = context.LayoutInflater.Inflate(Resource.Layout.table_cards, parent, false);
                }
                Time times = this[position];
                row.FindViewById<TextView>(Resource.Id.txtCartoes).Text = times.N;
                int thumbnailLogoResourceId = DoesImageExist(times.Escudo);
                ImageView thumbnail = row.FindViewById<ImageView>(Resource.Id.imgTableFavoritos);
                thumbnail.SetImageResource(thumbnailLogoResourceId);
                return row;
            }
            catch (Exception ex)
            {
                // Any failure in building the row, such as a missing view id, returns null instead
                // of a row.
                return null;
            }
        }
        /// <summary>
        /// Turns an image path into a drawable resource id. GetFileNameWithoutExtension turns
        /// "img/abc.png" into "abc", and GetIdentifier looks that name up in the app package. It
        /// returns 0 when no drawable has that name.
        /// </summary>
        public int DoesImageExist(string image)
        {
            Context context = Application.Context;
            var resources = context.Resources;
            string name = Path.GetFileNameWithoutExtension(image);

            int imageResource = resources.GetIdentifier(name, "drawable", context.PackageName);
            return imageResource;
        }
    }
    class CustomListAdapterViewHolder : Java.Lang.Object
    {
    }
}
