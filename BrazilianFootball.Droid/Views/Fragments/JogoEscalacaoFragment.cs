/*
 * Shows the line-up tab of a match screen. It only inflates fragment_jogo_escalacao with MvvmCross
 * binding, so its content comes from the layout's bindings to JogoViewModel.
 */
using Android.Content;
using Android.Views;
using Android.OS;
using BrazilianFootball.Core.ViewModel;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(typeof(JogoViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.JogoEscalacaoFragment")]
    public class JogoEscalacaoFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.fragment_jogo_escalacao, null);
            return view;
        }
    }
}
