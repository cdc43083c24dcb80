/*
 * Shows a team's details tab. It only inflates fragment_times_detalhes with MvvmCross binding, so
 * all it displays comes from the layout's bindings to DetalhesViewModel, with no events or state
 * in code.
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
    [global::Android.Runtime.Register("brazilianfootball.droid.views.fragments.TimeDetalhesFragment")]
    public class TimeDetalhesFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.fragment_times_detalhes, null);
            return view;
        }
    }
}
