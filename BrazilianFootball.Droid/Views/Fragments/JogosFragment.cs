/*
 * Shows one round of matches on the main screen and lets the user step between rounds, pull to
 * refresh and open a match. The current round is read back from the txtNumeroRodada text on each
 * action instead of being kept in a field. Each action then fetches the championship from settings
 * before asking MainViewModel for that round's matches. Tapping a match serializes it with the
 * standings to JSON and starts JogoActivity. Every handler catches its own exceptions.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Core.ViewModel;
using Newtonsoft.Json;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Collections.ObjectModel;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [global::Android.Runtime.Preserve(AllMembers = true)]
    [MvxFragmentPresentation(typeof(MainViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.JogosFragment")]
    public class JogosFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;
        public MainViewModel _MainViewModel { get => (MainViewModel)ViewModel; set => ViewModel = value; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.fragment_jogos, null);
            if (view != null)
            {
                SetEvents(view);
            }
            return view;
        }
        /// <summary>
        /// Each handler is attached only when its control exists. The lambdas capture the inflated
        /// view so they can find txtNumeroRodada later. An exception in any step ends the wiring
        /// for the remaining controls.
        /// </summary>
        private void SetEvents(View view)
        {
            try
            {
                ListView listView = view.FindViewById<ListView>(Resource.Id.listView1);
                if (listView != null)
                {
                    listView.ItemClick += JogosListView_ItemClick;
                }

                ImageView btnAnterior = view.FindViewById<ImageView>(Resource.Id.btnAnterior);
                if (btnAnterior != null)
                {
                    // This is an async lambda on an event. Nothing awaits it, so it must catch
                    // everything itself.
                    btnAnterior.Click += async (s, e) =>
                    {
                        try
                        {
                            UtilDroid.SetAnalyticsEvents("Events", "MatchesBeforeClick", this.Context);
                            TextView txtRodada = view.FindViewById<TextView>(Resource.Id.txtNumeroRodada);
                            if (txtRodada != null && !string.IsNullOrEmpty(txtRodada.Text))
                            {
                                // Convert.ToInt32 throws on non-numeric text; the catch below
                                // absorbs it, so the click does nothing.
                                int rodada = Convert.ToInt32(txtRodada.Text);
                                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                                // Round 1 is the lower bound. With "1" shown nothing is fetched;
                                // with "5" shown, round 4 is requested.
                                if (rodada > 1)
                                {
                                    await _MainViewModel.BuscaJogosAsync(campeonato, rodada - 1, true, Util.NetWorkAvailable(), true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    };
                }
                ImageView btnProximo = view.FindViewById<ImageView>(Resource.Id.btnProximo);
                if (btnProximo != null)
                {
                    btnProximo.Click += async (s, e) =>
                    {
                        try
                        {
                            UtilDroid.SetAnalyticsEvents("Events", "MatchesNextClick", this.Context);
                            TextView txtRodada = view.FindViewById<TextView>(Resource.Id.txtNumeroRodada);
                            if (txtRodada != null && !string.IsNullOrEmpty(txtRodada.Text))
                            {
                                int rodada = Convert.ToInt32(txtRodada.Text);
                                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                                // Round 38 is the upper bound. With "37" shown, round 38 is
                                // loaded; with "38" shown, nothing is loaded.
                                if (rodada < 38)
                                {
                                    await _MainViewModel.BuscaJogosAsync(campeonato, rodada + 1, true, Util.NetWorkAvailable(), true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    };
                }
                swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh1);
                if (swipeRefresh != null)
                {
                    swipeRefresh.SetColorSchemeColors(Color.ParseColor("#3060F4"));
                    swipeRefresh.Refresh += async (s, e) =>
                    {
                        try
                        {
                            UtilDroid.SetAnalyticsEvents("Events", "MatchesUpdateClick", this.Context);
                            TextView txtRodada = view.FindViewById<TextView>(Resource.Id.txtNumeroRodada);
                            if (txtRodada != null && !string.IsNullOrEmpty(txtRodada.Text))
                            {
                                // Network state is sampled once and used both for the fetch and to
                                // choose the toast.
                                bool online = Util.NetWorkAvailable();
                                int rodada = Convert.ToInt32(txtRodada.Text);
                                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                                // Reloads the round already shown. The last argument is false
                                // here, while the arrow buttons pass true.
                                await _MainViewModel.BuscaJogosAsync(campeonato, rodada, true, online, false);
                                if (online)
                                {
                                    Toast.MakeText(global::Android.App.Application.Context, $"Resultados atualizados!", ToastLength.Short).Show();

                                }
                                else
                                {
                                    Toast.MakeText(global::Android.App.Application.Context, $"Sem conexão com a internet!", ToastLength.Short).Show();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Toast.MakeText(global::Android.App.Application.Context, $"Erro ao atualizar...", ToastLength.Short).Show();
                        }
                        finally
                        {
                            // The finally block stops the spinner on every path. That includes an
                            // empty round text, where nothing was fetched.
                            swipeRefresh.Refreshing = false;
                        }
                    };
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// e.Position indexes Jogos directly, so the rows must follow the same order as that
        /// collection. An out-of-range index is absorbed by the catch, and the tap does nothing.
        /// </summary>
        private void JogosListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                ObservableCollection<Time> classificacao = _MainViewModel.Classificacao;
                Jogo jogo = _MainViewModel.Jogos[e.Position];
                var intent = new Intent(Context, typeof(JogoActivity));
                // Both objects travel as JSON strings under the keys ObjClassificacao and ObjJogo.
                // JogoActivity must read the same keys and deserialize the same types.
                intent.PutExtra("ObjClassificacao", JsonConvert.SerializeObject(classificacao));
                intent.PutExtra("ObjJogo", JsonConvert.SerializeObject(jogo));
                StartActivity(intent);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
