/*
 * Lists the about entries as rows of name and value. Selecting an entry that is an AboutNavigate
 * runs its navigate command, and other entries do nothing. The selection binding is removed in
 * OnDestroyView.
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
    public class AboutFragment : FragmentBase<AboutViewModel>
    {
        private readonly BindingManager _bindingManager;

        public AboutFragment(AboutViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.about_fragment)
        {
            _bindingManager = bindingManager;
        }

        public override string Title => this.GetFormat(Resource.String.about);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var adapter = new ItemsAdapter<AboutViewModel, IAboutData>(ViewModel, ViewModel.AboutItems,
                Resource.Layout.about_listitem, OnBindItem);
            _bindingManager.AddBinding(new ItemSelectedEventBinding<IAboutData>(adapter, OnItemSelected));
            adapter.Attach(view.FindViewById<RecyclerView>(Resource.Id.recyclerView));
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        private static void OnBindItem(ItemsViewHolder<IAboutData> holder, IAboutData item)
        {
            holder.SetText(Resource.Id.settingName, item.Name);
            holder.SetText(Resource.Id.settingValue, item.Value);
        }

        private static void OnItemSelected(IAboutData item)
        {
            (item as AboutNavigate)?.NavigateCommand?.Execute();
        }
    }
}
