/*
 * Recycler adapter for project rows that also serves as every row's click and long-click listener,
 * which is how multi-select mode is entered and items are toggled. Stable ids come from the entity
 * Id. Each bind copies the adapter's mode into the holder and syncs the holder's selected state
 * with IsItemSelected.
 */
using Android.Views;
using AlnoNo.Database.Entities;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Projects
{
	public class ProjectsAdapter : ObservableRecyclerViewAdapter<ProjectsViewModel, ProjectEntity, ProjectItemViewHolder>,
		IMultiSelectableAware, View.IOnLongClickListener, View.IOnClickListener
	{
		public ProjectsAdapter(ProjectsViewModel viewModel)
			: base(viewModel, null, Resource.Layout.list_item_project)
		{
			HasStableIds = true;
		}

		protected override long GetItemId(ProjectEntity item)
		{
			return item.Id;
		}

		protected override ProjectItemViewHolder CreateNewViewHolder(View layout, int viewType)
		{
			layout.LongClickable = true;
			layout.SetOnLongClickListener(this);
			layout.Clickable = true;
			layout.SetOnClickListener(this);

			return new ProjectItemViewHolder(ViewModel, layout)
			{
				IsSelectable = IsMultiSelectableMode,
			};
		}

		protected override void OnPreBind(ProjectItemViewHolder holder, ProjectEntity item)
		{
			holder.IsSelectable = IsMultiSelectableMode;
			holder.SetSelected(IsItemSelected(item));
		}

		void IMultiSelectableAware.OnMultiSelectionFinished()
		{
			IsMultiSelectableMode = false;
		}

		bool View.IOnLongClickListener.OnLongClick(View v)
		{
			// Outside multi-select mode a long click enters it and selects the pressed row,
			// consuming the event; inside the mode it returns false and leaves the event
			// unconsumed.
			if (!IsMultiSelectableMode)
			{
				IsMultiSelectableMode = true;
				OnViewSelected(v);
				return true;
			}

			return false;
		}

		void View.IOnClickListener.OnClick(View v)
		{
			OnViewSelected(v);
		}

		private void OnViewSelected(View v)
		{
			if (IsMultiSelectableMode)
			{
				// The view's flag is flipped before base.OnItemSelected, but the holder is then
				// set from IsItemSelected, so the adapter's selection state has the final say.
				v.Selected = !v.Selected;
			}

			var pos = RecyclerView.GetChildAdapterPosition(v);
			var item = GetItem(pos);
			var holder = (ProjectItemViewHolder) RecyclerView.GetChildViewHolder(v);
			base.OnItemSelected(holder, item);

			holder.SetSelected(IsItemSelected(item));
		}
	}
}
