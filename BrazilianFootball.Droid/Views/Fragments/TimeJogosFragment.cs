/*
 * Shows a team's match list and switches it between previous and upcoming matches. Both arrow
 * buttons run the same BuscaJogos. BuscaJogos reads txtOpcao and asks DetalhesViewModel for the
 * other list, using the team name the view model already holds. So the direction comes from the
 * displayed option, not from which arrow was tapped.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using BrazilianFootball.Core;
using BrazilianFootball.Core.ViewModel;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Threading.Tasks;
using System;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(typeof(DetalhesViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.TimeJogosFragment")]
    public class TimeJogosFragment : MvxFragment
    {
        public DetalhesViewModel _DetalhesViewModel { get => (DetalhesViewModel)ViewModel; set => ViewModel = value; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.fragment_times_jogos, null);
            if (view != null)
            {
                SetEvents(view);
            }
            return view;
        }
        private void SetEvents(View view)
        {
            try
            {
                ImageView btnAnteriores = view.FindViewById<ImageView>(Resource.Id.btnAnterior);
                if (btnAnteriores != null)
                {
                    btnAnteriores.Click += async (s, e) =>
                    {
                        // The lambda awaits BuscaJogos, which catches its own errors, so nothing
                        // escapes the event.
                        await BuscaJogos(view);
                    };
                }
                ImageView btnProximos = view.FindViewById<ImageView>(Resource.Id.btnProximo);
                if (btnProximos != null)
                {
                    btnProximos.Click += async (s, e) =>
                    {
                        await BuscaJogos(view);
                    };
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// With "anteriores" shown, upcoming matches are loaded; with any other non-empty text,
        /// previous ones are. A missing or empty txtOpcao does nothing. The comparison is exact and
        /// case-sensitive, so "Anteriores" counts as the other case.
        /// </summary>
        private async Task BuscaJogos(View view)
        {
            try
            {
                TextView txtOpcao = view.FindViewById<TextView>(Resource.Id.txtOpcao);
                if (txtOpcao != null && !string.IsNullOrEmpty(txtOpcao.Text))
                {
                    // Network state is passed to whichever call runs, and false is the first
                    // argument in both branches.
                    bool online = Util.NetWorkAvailable();
                    if (txtOpcao.Text.Equals("anteriores"))
                    {
                        await _DetalhesViewModel.BuscaJogosProximosAsync(false, online, _DetalhesViewModel.NomeTime);
                    }
                    else
                    {
                        await _DetalhesViewModel.BuscaJogosAnterioresAsync(false, online, _DetalhesViewModel.NomeTime);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
