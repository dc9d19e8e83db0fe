/*
 * Feeds the enter-name page's rows to a recycler view, using each item's Type as its view type.
 * The name input holder is built once, when the adapter is attached, and handed back for
 * SmallInput rows. Other types go through the base OnCreateViewHolder, for which the OnGetViewId
 * and CreateNewViewHolder overrides here supply a layout per type and a RowViewHolder.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Converters;
using AlnoNo.ViewModels.Project;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.EnterName
{
    /// <summary>
    /// The rows of the enter-name page: Input shows the picture of the clock type, SmallInput is the name
    /// input (its holder exists as soon as the adapter is set, so the page can bind to it), Settings a key and a value.
    /// </summary>
    public class ProjectEnterNameAdapter<TViewModel>
        : ObservableRecyclerViewAdapter<TViewModel, ProjectEnterNameItem, ProjectEnterNameViewHolder>
        where TViewModel : ProjectEnterNameViewModel
    {
        public ProjectEnterNameAdapter(TViewModel viewModel)
            : base(viewModel)
        {
        }

        public ProjectEnterNameInputViewHolder ProjectEnterNameInputViewHolder { get; private set; }

        /// <summary>
        /// The numeric value of the item's Type serves as the view type, so OnCreateViewHolder and
        /// OnGetViewId compare it against ProjectEnterNameItemType values cast to int.
        /// </summary>
        public override int GetItemViewType(int position) => (int)GetItem(position).Type;

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            // ??= keeps the first holder if the adapter is attached again, so the page stays bound
            // to the same input. The layout is inflated with attachToRoot false, leaving it to the
            // recycler view to add.
            ProjectEnterNameInputViewHolder ??= new ProjectEnterNameInputViewHolder(ViewModel,
                LayoutInflater.From(recyclerView.Context).Inflate(Resource.Layout.project_entername_listitem_input, recyclerView, false));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // SmallInput rows get the holder built in OnAttachedToRecyclerView instead of a newly
            // inflated one.
            return viewType == (int)ProjectEnterNameItemType.SmallInput
                ? ProjectEnterNameInputViewHolder
                : base.OnCreateViewHolder(parent, viewType);
        }

        protected override int OnGetViewId(int viewType)
        {
            // Only Input uses the image layout; every other type reaching this method, such as
            // Settings, gets the key-value layout.
            return viewType == (int)ProjectEnterNameItemType.Input
                ? Resource.Layout.project_entername_listitem_image
                : Resource.Layout.project_entername_listitem_keyvalue;
        }

        protected override ProjectEnterNameViewHolder CreateNewViewHolder(View layout, int viewType)
        {
            // Every type that comes through here gets a RowViewHolder, whose DoBind branches on
            // the item's Type.
            return new RowViewHolder(ViewModel, layout);
        }

        private class RowViewHolder : ProjectEnterNameViewHolder
        {
            public RowViewHolder(ProjectEnterNameViewModel viewModel, View itemView)
                : base(viewModel, itemView)
            {
            }

            public override void DoBind(ProjectEnterNameItem item)
            {
                // Input rows ignore Key and Value and show the large picture of the clock type
                // currently selected in the view model.
                if (item.Type == ProjectEnterNameItemType.Input)
                {
                    var imageId = new ClockTypeToResourceIdConverter().Convert(ViewModel.SelectedClockType.Value, Size.Large);
                    ItemView.FindViewById<ImageView>(Resource.Id.project_entername_image).SetImageResource(imageId);
                    return;
                }

                ItemView.FindViewById<TextView>(Resource.Id.project_entername_key).Text = item.Key;
                // ?. avoids a NullReferenceException when Value is null; in that case the text is
                // set to null.
                ItemView.FindViewById<TextView>(Resource.Id.project_entername_value).Text = item.Value?.ToString();
            }
        }
    }
}
