/*
 * Binds one row of the project list: it shows the entity's update date, name and clock type, and
 * drives a per-row actions popup and a selection checkbox used in multi-select mode. Taps on the
 * checkbox and the popup's Select entry are turned into ItemView.CallOnClick, so the click
 * listener that ProjectsAdapter puts on the row stays the one place that toggles selection and
 * then calls SetSelected back. The row slides sideways by the selectable frame's width: that frame
 * is pushed off the left edge when not selectable and fully shown when selectable, while the
 * actions frame moves the other way. The IAnimatableViewHolder members let an item animator drive
 * that slide.
 */
using System;
using System.IO;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using AlnoNo.Core.Arp;
using AlnoNo.Database.Entities;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Converters;
using AlnoNo.Droid.Widgets;
using AlnoNo.ViewModels.Projects;
using View = Android.Views.View;
using AndroidX.RecyclerView.Widget;
using Android.Widget;

namespace AlnoNo.Droid.Fragments.Projects
{
	public class ProjectItemViewHolder : ItemViewHolder<ProjectsViewModel, ProjectEntity>, 
		ISelectableItemViewHolder, IAnimatableViewHolder<float>
	{
		private readonly TextView _updatedTextView;
		private readonly TextView _nameTextView;
		private readonly TextView _clockTypeTextView;
		private readonly ImageView _clockTypeImageView;
		private readonly CheckBox _actionsCheckBox;
		private readonly CheckBox _selectableCheckBox;
		private readonly View _imageLayout;
		private readonly View _detailLayout;
		private readonly View _selectableFrame;
		private readonly View _actionsFrame;

		private readonly ClockTypeToResourceIdConverter _clockTypeToResourceIdConverter = new ClockTypeToResourceIdConverter();

		public ProjectItemViewHolder(ProjectsViewModel viewModel, View itemView)
			: base(viewModel, itemView)
		{
			_updatedTextView = itemView.FindViewById<TextView>(Resource.Id.updatedTextView);
			_nameTextView = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
			_clockTypeTextView = itemView.FindViewById<TextView>(Resource.Id.clockTypeTextView);
			_clockTypeImageView = itemView.FindViewById<ImageView>(Resource.Id.clockTypeImageView);
			_actionsCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.actionsCheckbox);
			// Each handler attached here is detached again in Dispose(true).
			_actionsCheckBox.CheckedChange += OnActionsCheckedChanged;
			_selectableCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.selectableCheckBox);
			_selectableCheckBox.CheckedChange += OnSelectableCheckedChanged;
			_imageLayout = itemView.FindViewById(Resource.Id.imageLayout);
			_detailLayout = itemView.FindViewById(Resource.Id.detailLayout);
			_selectableFrame = itemView.FindViewById(Resource.Id.selectableFrame);
			_actionsFrame = itemView.FindViewById(Resource.Id.actionsFrame);
			_actionsFrame.Click += OnActionsOptionsClicked;
		}

		/// <summary>
		/// Constructor used when the runtime rebuilds the managed wrapper from a Java handle; it
		/// looks up no views and attaches no handlers.
		/// </summary>
		public ProjectItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_actionsFrame.Click -= OnActionsOptionsClicked;
				_selectableCheckBox.CheckedChange -= OnSelectableCheckedChanged;
				_actionsCheckBox.CheckedChange -= OnActionsCheckedChanged;
			}

			base.Dispose(disposing);
		}

		public override void DoBind(ProjectEntity item)
		{
			_updatedTextView.Text = item.Updated.ToShortDateString();
			_nameTextView.Text = item.Name;
			// The entity stores the clock type as a number, which is cast to the ClockType enum
			// for both the label and the icon.
			_clockTypeTextView.Text = ((ClockType) item.ClockType).GetClockTypeName(true);
			_clockTypeImageView.SetImageResource(_clockTypeToResourceIdConverter.Convert((ClockType)item.ClockType, Size.Normal));

			// Re-applies the horizontal offset for the current IsSelectable, so a rebound row
			// matches the mode rather than whatever offset it had before.
			InvalidateHorizontalPosition();
		}

		private void OnActionsOptionsClicked(object sender, System.EventArgs e)
		{
			// A new popup is built on every click; its handlers are detached again in the
			// Dismissed handler.
			var popup = new ActionsPopupMenu(ItemView.Context, _actionsFrame, Resource.Menu.menu_project_list_item);
			popup.Dismissed += OnActionsOptionsPopupDismissed;
			popup.ItemClicked += OnActionsOptionsPopupItemClicked;
			popup.Show();

			// Marking the frame selected before checking the box makes OnActionsCheckedChanged
			// skip its CallOnClick, so the popup is not opened a second time.
			_actionsFrame.Selected = true;
			_actionsCheckBox.Checked = true;
		}

		private void OnActionsCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// A direct tap on the checkbox opens the popup through the frame's click; when the
			// check comes from OnActionsOptionsClicked the frame is already selected and nothing
			// happens.
			if (e.IsChecked && !_actionsFrame.Selected)
			{
				_actionsFrame.CallOnClick();
			}
		}

		private void OnActionsOptionsPopupDismissed(object sender, System.EventArgs e)
		{
			// Unchecking fires OnActionsCheckedChanged with IsChecked false, which does nothing.
			_actionsCheckBox.Checked = false;
			_actionsFrame.Selected = false;

			var popup = (ActionsPopupMenu) sender;
			popup.Dismissed -= OnActionsOptionsPopupDismissed;
			popup.ItemClicked -= OnActionsOptionsPopupItemClicked;
		}

		private void OnActionsOptionsPopupItemClicked(object sender, int itemId)
		{
			switch (itemId)
			{
				case Resource.Id.menuDelete:
					OnDeleteProject();
					break;
				case Resource.Id.menuDuplicate:
					OnDuplicateProject();
					break;
				case Resource.Id.menuRename:
					OnRenameProject();
					break;
				case Resource.Id.menuUpload:
					OnUploadProject();
					break;
				case Resource.Id.menuSelect:
					// Switches the view model into multi-select mode and then simulates a row
					// click, which reaches the adapter's click listener and its selection
					// handling.
					ViewModel.IsMultiSelectableMode.Value = true;
					ItemView.CallOnClick();
					break;
				case Resource.Id.menuShare:
					OnShareProject();
					break;
			}
		}

		private void OnDeleteProject()
		{
			var context = ItemView.Context;

			// The dialog is given DeleteProjectsCommand and, as its parameter, a one-element array
			// holding this row's project.
			var dialog = new QuestionDialog(context)
			{
				Title = context.GetFormat(Resource.String.str_confirm_delete),
				PositiveButtonText = context.GetFormat(Resource.String.str_ok),
				NegativeButtonText = context.GetFormat(Resource.String.str_cancel),
				Question = context.GetFormat(Resource.String.str_delete_one_project_question, BoundItem.Name),
				PositiveButtonCommand = ViewModel.DeleteProjectsCommand,
				CommandParameter = new[] { BoundItem },
			};
			dialog.Show();
		}

		private void OnDuplicateProject()
		{
			ViewModel.DuplicateProjectCommand?.Execute(BoundItem);
		}

		private void OnRenameProject()
		{
			ViewModel.RenameProjectCommand?.Execute(BoundItem);
		}

		private void OnUploadProject()
		{
			ViewModel.UploadProjectCommand?.Execute(BoundItem);
		}

		private void OnShareProject()
		{
			var context = ItemView.Context;
			// Title receives the collection of files produced for sharing and formats str_share
			// with the file name of its first entry.
			ViewModel.ShareProjectsCommand.Execute(new ProjectsViewModel.ShareProjectsCommandParameter
			{
				Projects = new[] { BoundItem },
				Title = (f) => context.GetFormat(Resource.String.str_share, Path.GetFileName(f[0])),
			});
		}

		private void OnSelectableCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// A click is simulated only when the checkbox disagrees with the row's selected state;
			// SetSelected sets both to the same value, so its own Checked update does not loop
			// back into another click.
			if (ItemView.Selected != e.IsChecked)
			{
				ItemView.CallOnClick();
			}
		}

		public bool IsSelectable { get; set; }

		public void SetSelected(bool isSelected)
		{
			// Selecting is refused outside selectable mode, while deselecting always applies; the
			// actions frame is cleared either way.
			if (isSelected && !IsSelectable)
				return;

			ItemView.Selected = isSelected;
			_selectableCheckBox.Checked = isSelected;
			_actionsFrame.Selected = false;
		}

		float IAnimatableViewHolder<float>.GetAnimationStartValue(RecyclerView.ItemAnimator animator)
		{
			// Entering selectable mode animates from 0 to the frame width and leaving it animates
			// from the width to 0, ending on the offset InvalidateHorizontalPosition would apply.
			return IsSelectable ? (float) 0 : _selectableFrame.LayoutParameters.Width;
		}

		float IAnimatableViewHolder<float>.GetAnimationEndValue(RecyclerView.ItemAnimator animator)
		{
			return IsSelectable ? _selectableFrame.LayoutParameters.Width : (float) 0;
		}

		void IAnimatableViewHolder<float>.OnAnimationUpdate(RecyclerView.ItemAnimator animator, float value)
		{
			TransformHorizontalPosition(value);
		}

		void IAnimatableViewHolder<float>.OnAnimationFinished(float startValue, float endValue)
		{
		}

		private void InvalidateHorizontalPosition()
		{
			var layoutParams = _selectableFrame.LayoutParameters;
			var value = IsSelectable ? layoutParams.Width : (float) 0;
			TransformHorizontalPosition(layoutParams.Width, value);
		}

		private void TransformHorizontalPosition(float value)
		{
			TransformHorizontalPosition(_selectableFrame.LayoutParameters.Width, value);
		}

		private void TransformHorizontalPosition(float width, float value)
		{
			// Example with a 48 px frame: value 0 gives -48 for the selectable frame, image and
			// details and 0 for actions; value 48 gives 0 for those three and +48 for the actions
			// frame.
			var translationX = -(width - value);

			_selectableFrame.TranslationX = translationX;
			_imageLayout.TranslationX = translationX;
			_detailLayout.TranslationX = translationX;
			_actionsFrame.TranslationX = value;
		}
	}
}
