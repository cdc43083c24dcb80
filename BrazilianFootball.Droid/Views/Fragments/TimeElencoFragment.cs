/*
 * Shows a team's squad tab. It inflates fragment_times_elenco with MvvmCross binding, so its
 * content comes from the layout's bindings. The typed property casts ViewModel to
 * DetalhesViewModel and throws for any other type.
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
    [MvxFragmentPresentation(typeof(DetalhesViewModel))]
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.TimeElencoFragment")]
    public class TimeElencoFragment : MvxFragment
    {
        public DetalhesViewModel _DetalhesViewModel { get => (DetalhesViewModel)ViewModel; set => ViewModel = value; }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.fragment_times_elenco, null);
            return view;
        }
    }
}
