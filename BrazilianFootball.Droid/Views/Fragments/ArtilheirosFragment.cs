/*
 * Presents the team's top-scorers tab as an MvvmCross fragment tied to MainViewModel. Its only
 * work is inflating its layout with binding support and returning that view.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrazilianFootball.Core.ViewModel;

using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace BrazilianFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("brazilianfootball.droid.views.fragments.ArtilheirosFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ArtilheirosFragment : MvxFragment
    {

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // With a null parent, the root's layout parameters from the container are not applied;
            // BindingInflate connects the bindings to this fragment's binding context.
            var view = this.BindingInflate(Resource.Layout.ArtilheirosFragment, null);

            return view;
        }
    }
}
