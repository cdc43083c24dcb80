using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Droid.Adapters;
using Newtonsoft.Json;

namespace BrazilianFootball.Droid.Views
{
    /// <summary>
    /// List of the teams to choose from. A pick reopens the settings with the team as JSON in the
    /// "TimeItem" extra, where it is saved, and closes this screen.
    /// </summary>
    [Activity(Label = "Escolha seu time", Theme = "@style/AppTheme")]
    public class ListaTimesActivity : Activity
    {
        private List<Time> listTimes;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ListaTimesView);

            listTimes = ListaTimes.TimesParticipantes();
            ListView listView = FindViewById<ListView>(Resource.Id.listViewTimes);
            listView.Adapter = new CustomListAdapter(this, listTimes);
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(this, typeof(SettingsActivity));
            intent.PutExtra("TimeItem", JsonConvert.SerializeObject(listTimes[e.Position]));
            StartActivity(intent);
            Finish();
        }
    }
}
