/*
 * Lists the open source licences as rows of licence name and full licence text. There is no
 * selection handling, and rows are bound once per holder through OnBindItem. The binding manager
 * is cleared when the view is destroyed.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Components.About;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class OpenSourceLicencesFragment : FragmentBase<OpenSourceLicencesViewModel>
    {
        private readonly BindingManager _bindingManager;

        public OpenSourceLicencesFragment(OpenSourceLicencesViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.opensourcelicences_fragment)
        {
            _bindingManager = bindingManager;
        }

        public override string Title => this.GetFormat(Resource.String.about_opensourcelicences);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var adapter = new ItemsAdapter<OpenSourceLicencesViewModel, Licence>(ViewModel, ViewModel.Licences,
                Resource.Layout.opensourcelicence_listitem, OnBindItem);
            adapter.Attach(view.FindViewById<RecyclerView>(Resource.Id.recyclerView));
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        /// <summary>
        /// The full licence text goes into the value field of the row, so long licences make tall
        /// rows.
        /// </summary>
        private static void OnBindItem(ItemsViewHolder<Licence> holder, Licence licence)
        {
            holder.SetText(Resource.Id.settingName, licence.Name);
            holder.SetText(Resource.Id.settingValue, licence.Text);
        }
    }
}
