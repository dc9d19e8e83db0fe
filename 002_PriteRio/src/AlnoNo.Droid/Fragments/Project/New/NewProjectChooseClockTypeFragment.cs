/*
 * The first step of a new project: filter buttons for astro support and channel count write into
 * observables on the view model. The clock type list shows ClockTypes and is refreshed through an
 * items binding when that changes. Selecting a type stores it in SelectedClockType. All bindings
 * belong to the fragment's binding manager and are removed in OnDestroyView.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Converters;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.New
{
    public class NewProjectChooseClockTypeFragment : FragmentBase<NewProjectViewModel>
    {
        /// <summary>
        /// A single converter is shared by all instances to map each clock type to its image
        /// resource.
        /// </summary>
        private static readonly ClockTypeToResourceIdConverter _clockTypeToResourceIdConverter = new ClockTypeToResourceIdConverter();

        private readonly BindingManager _bindingManager;

        public NewProjectChooseClockTypeFragment(NewProjectViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.new_project_chooseclocktype_fragment)
        {
            _bindingManager = bindingManager;
        }

        public override string Title => this.GetFormat(Resource.String.ProjectNew);

        public override string SubTitle => this.GetFormat(Resource.String.choose_clock_type);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            BindFilter(view, Resource.Id.filterAstroAll, ViewModel.AstroFilter, NewProjectViewModel.FilterAstro.All);
            BindFilter(view, Resource.Id.filterAstroYes, ViewModel.AstroFilter, NewProjectViewModel.FilterAstro.Yes);
            BindFilter(view, Resource.Id.filterAstroNo, ViewModel.AstroFilter, NewProjectViewModel.FilterAstro.No);
            BindFilter(view, Resource.Id.filterChannelAll, ViewModel.ChannelFilter, NewProjectViewModel.FilterChannel.All);
            BindFilter(view, Resource.Id.filterChannelOne, ViewModel.ChannelFilter, NewProjectViewModel.FilterChannel.One);
            BindFilter(view, Resource.Id.filterChannelTwo, ViewModel.ChannelFilter, NewProjectViewModel.FilterChannel.Two);

            // The adapter starts with the current ClockTypes value. Later changes arrive through
            // the items binding added after attaching.
            var adapter = new ItemsAdapter<NewProjectViewModel, ClockType>(ViewModel, ViewModel.ClockTypes.Value,
                Resource.Layout.clocktype_listitem, OnBindItem);
            _bindingManager.AddBinding(new ItemSelectedEventBinding<ClockType>(adapter, OnItemSelected));

            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            adapter.Attach(recyclerView);
            // Updates the list whenever the ClockTypes observable changes, for example after a
            // filter button changes a filter.
            _bindingManager.AddItemsBinding(recyclerView, ViewModel.ClockTypes);
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        private void BindFilter<T>(View view, int viewId, ObservableObject<T> filter, T value)
        {
            var button = view.FindViewById<Button>(viewId);
            // Clicking a button writes that button's value into its filter.
            _bindingManager.AddBinding(button, new Command(() => filter.SetValue(value)));
            // Each button is marked selected only while its filter equals its own value. For
            // example, with AstroFilter set to Yes only filterAstroYes is selected, and Execute
            // applies this at once.
            _bindingManager.AddBinding(button, (b, current) => b.Selected = Equals(current, value), filter).Execute();
        }

        private static void OnBindItem(ItemsViewHolder<ClockType> holder, ClockType clockType)
        {
            holder.SetText(Resource.Id.nameTextView, clockType.GetClockName());
            holder.SetText(Resource.Id.clockTypeTextView, clockType.GetClockTypeName(true));
            // The image comes from the shared converter for this clock type.
            holder.Find<ImageView>(Resource.Id.clockTypeImageView).SetImageResource(_clockTypeToResourceIdConverter.Convert(clockType));
        }

        private void OnItemSelected(ClockType clockType)
        {
            ViewModel.SelectedClockType.SetValue(clockType, true);
        }
    }
}
