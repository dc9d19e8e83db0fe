/*
 * Shows the project library screen: a RecyclerView bound to the view model's Projects and
 * SelectedProjects, a new-project button, search, sort, import and sync menu items, and an
 * empty-state view. Bindings made in OnViewCreated go through the BindingManager and are all
 * removed in OnDestroyView, which also ends an open action mode. Multi-select is driven by the
 * adapter's mode event: when it turns on, the fab is hidden and a contextual action mode with
 * delete and share actions and a selected-count title is started, its bindings kept in a separate
 * list so they can be removed alone when the mode turns off. In both cases the new mode is written
 * back to the view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Widget;
using Xamarin.Essentials;
using Android.OS;
using Java.Interop;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.AppCompat.View;
using AlnoNo.Bindings;
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Converters;
using AlnoNo.Droid.Widgets;
using AlnoNo.Database.Entities;
using AlnoNo.ViewModels.Projects;
using Google.Android.Material.FloatingActionButton;
using ActionMode = AndroidX.AppCompat.View.ActionMode;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace AlnoNo.Droid.Fragments.Projects
{
	public class ProjectsFragment : FragmentBase<ProjectsViewModel>, SearchView.IOnQueryTextListener, 
		SearchView.IOnCloseListener
	{
		private readonly BindingManager _bindingManager;
		private readonly List<IBinding> _multiSelectableBindings;
		private RecyclerView _recyclerView;
		private View _emptyView;
		private View _fabFrame;
		private ProjectsAdapter _projectsAdapter;
		private FloatingActionButton _fab;
		/// <summary>
		/// Set when multi-select starts with an ActivityBase host and reset to null after Finish,
		/// both when the mode turns off and in OnDestroyView.
		/// </summary>
		private ActionMode _multiSelectActionMode;
		private MultiSelectItemActionMode _multiSelectItemActionModeHolder;

		public ProjectsFragment(ProjectsViewModel viewModel, BindingManager bindingManager) 
			: base(viewModel, Resource.Layout.frame_projects)
		{
			_bindingManager = bindingManager;
			_multiSelectableBindings = new List<IBinding>();
		}

		public override string Title => base.Activity.GetFormat(Resource.String.str_my_projects);

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Needed for OnCreateOptionsMenu to be called for this fragment.
			HasOptionsMenu = true;
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.menu_projects, menu);

			var menuItem = menu.FindItem(Resource.Id.menuLibrarySearch);
			// GetActionView returns a plain View, so JavaCast is used to reach the SearchView;
			// this fragment becomes both its query listener and its close listener.
			var searchView = MenuItemCompat.GetActionView(menuItem).JavaCast<SearchView>();
			searchView.SetOnQueryTextListener(this);
			searchView.SetOnCloseListener(this);

			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.menuLibrarySort:
					OnSortBy();
					return true;

				case Resource.Id.menuLibraryImport:
					ViewModel.NavigateToImportCommand.Execute();
					return true;

				case Resource.Id.menuSyncProjects:
					ViewModel.SyncProjectsCommand.Execute();
					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_fab = view.FindViewById<FloatingActionButton>(Resource.Id.fabNewElement);
			_bindingManager.AddBinding(_fab, ViewModel.NewProjectCommand);

			_projectsAdapter = new ProjectsAdapter(ViewModel);
			_projectsAdapter.IsMultiSelectableModeChanged += OnIsMultiSelectableModeChanged;
			// The setter lambda pushes the view model's IsMultiSelectableMode into the adapter;
			// the opposite direction goes through the adapter's change event in
			// OnIsMultiSelectableModeChanged.
			_bindingManager.AddBinding<ProjectsAdapter, bool>(
				_projectsAdapter,
				(t, x) => t.IsMultiSelectableMode = x,
				ViewModel.IsMultiSelectableMode);

			_bindingManager.AddBinding(new ItemAddedAtIndexEventBinding<ProjectEntity>(_projectsAdapter, OnItemAddedAtIndex));
			_bindingManager.AddBinding(new ItemSelectedEventBinding<ProjectEntity>(_projectsAdapter, OnItemSelected));

			_recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			_recyclerView.AddItemDecoration(new CustomDividerItemDecoration(Context) { IncludeLastItem = true });
			_recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			_recyclerView.SetAdapter(_projectsAdapter);

			_bindingManager.AddItemsBinding<ProjectEntity>(_recyclerView, ViewModel.Projects);
			_bindingManager.AddSelectedItemsBinding<ProjectEntity>(_recyclerView, ViewModel.SelectedProjects);

			_emptyView = view.FindViewById(Resource.Id.emptyView);
			_fabFrame = view.FindViewById(Resource.Id.fabFrame);

			var onProjectsCollectionChangedBinding = new NotifyCollectionChangedEventBinding(
				ViewModel.Projects.Value,
				OnProjectsCollectionChanged);
			// Execute is called on the new binding straight away, so the empty-state layout is
			// applied to the current list before any change arrives.
			_bindingManager.AddBinding(onProjectsCollectionChangedBinding).Execute();
		}

		public override void OnDestroyView()
		{
			if (_multiSelectActionMode != null)
			{
				// Ends the contextual bar before the views go away, then clears the field.
				_multiSelectActionMode.Finish();
				_multiSelectActionMode = null;
			}

			_projectsAdapter.IsMultiSelectableModeChanged -= OnIsMultiSelectableModeChanged;
			// Detaching the adapter and removing every binding, the multi-select ones included,
			// releases what OnViewCreated set up.
			_recyclerView.SetAdapter(null);

			_bindingManager.RemoveAllBindings();

			base.OnDestroyView();
		}

		private void OnItemAddedAtIndex(int e)
		{
			// Scrolls so that a newly inserted project is visible at its index.
			_recyclerView.ScrollToPosition(e);
		}

		private void OnItemSelected(ProjectEntity e)
		{
			ViewModel.OnProjectSelected(e);
		}

		private void OnProjectsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			int anchorId;
			if (ViewModel.Projects.Value.Any())
			{
				_emptyView.Visibility = ViewStates.Gone;
				_recyclerView.Visibility = ViewStates.Visible;

				anchorId = _recyclerView.Id;
			}
			else
			{
				_emptyView.Visibility = ViewStates.Visible;
				_recyclerView.Visibility = ViewStates.Gone;

				anchorId = _emptyView.Id;
			}

			var layoutParams = (CoordinatorLayout.LayoutParams) _fabFrame.LayoutParameters;
			// LayoutParameters is reassigned only when the anchor actually changes, since
			// assigning it requests a new layout.
			if (layoutParams.AnchorId != anchorId)
			{
				layoutParams.AnchorId = anchorId;
				_fabFrame.LayoutParameters = layoutParams;
			}
		}

		private void OnSortBy()
		{
			// The dialog starts with the current SortBy and SortDirection; nothing is read back
			// here.
			var dialog = new SortByDialog(Activity)
			{
				SortBy = ViewModel.SortBy,
				SortDirection = ViewModel.SortDirection,
				Title = Activity.GetFormat(Resource.String.str_projects_sort_by_title),
			};
			dialog.Show();
		}

		private void OnIsMultiSelectableModeChanged(object sender, bool isMultiSelectableMode)
		{
			if (isMultiSelectableMode)
			{
				// Without an ActivityBase host no action mode is started, yet the view model is
				// still set to true below.
				var activity = Activity as ActivityBase;
				if (activity != null)
				{
					_fab.Hide();

					_multiSelectItemActionModeHolder = new MultiSelectItemActionMode(Resource.Menu.menu_projects_mult_select, _projectsAdapter)
					{
						IsShareActionVisible = true,
					};

					_multiSelectableBindings.Add(_bindingManager.AddBinding(new ClickableEventBinding(_multiSelectItemActionModeHolder.DeleteAction, OnDeleteMultiple)));
					_multiSelectableBindings.Add(_bindingManager.AddBinding(new ClickableEventBinding(_multiSelectItemActionModeHolder.ShareAction, OnShareMultiple)));
					// The delete and share bindings are added before the mode starts; the title
					// binding needs the returned ActionMode, so it comes after.
					_multiSelectActionMode = activity.StartSupportActionMode(_multiSelectItemActionModeHolder);

					_multiSelectableBindings.Add(_bindingManager.AddBinding(
						_multiSelectActionMode,
						(t, x) => t.Title = x,
						ViewModel.SelectedProjects,
						ConvertSelectedProjectsCountToTitleText).Execute());
				}
			}
			else if (_multiSelectActionMode != null)
			{
				_fab.Show();

				_bindingManager.RemoveBindings(_multiSelectableBindings);
				_multiSelectableBindings.Clear();
				_multiSelectActionMode.Finish();
				_multiSelectActionMode = null;
			}

			// Mirrors the adapter's mode into the view model, the value the binding in
			// OnViewCreated feeds into the adapter.
			ViewModel.IsMultiSelectableMode.Value = isMultiSelectableMode;
		}

		private void OnDeleteMultiple()
		{
			var selectedCount = ViewModel.SelectedProjects.Count;
			// An empty selection shows no dialog.
			if (selectedCount == 0)
				return;

			var dialog = new QuestionDialog(Context)
			{
				Title = this.GetFormat(Resource.String.str_confirm_delete),
				PositiveButtonText = this.GetFormat(Resource.String.str_ok),
				NegativeButtonText = this.GetFormat(Resource.String.str_cancel),
				PositiveButtonCommand = ViewModel.DeleteProjectsCommand,
				CommandParameter = ViewModel.SelectedProjects,
			};

			// A single project is named in the question, while more are counted; for example, 3
			// selected formats str_delete_number_project_question with 3.
			if (selectedCount == 1)
			{
				dialog.Question = this.GetFormat(Resource.String.str_delete_one_project_question, ViewModel.SelectedProjects[0].Name);
			}
			else
			{
				dialog.Question = this.GetFormat(Resource.String.str_delete_number_project_question, selectedCount);
			}

			dialog.Show();
		}

		private void OnShareMultiple()
		{
			var selectedCount = ViewModel.SelectedProjects.Count;
			if (selectedCount == 0)
				return;

			ViewModel.ShareProjectsCommand.Execute(new ProjectsViewModel.ShareProjectsCommandParameter
			{
				Projects = ViewModel.SelectedProjects,
				Title = (f) => f.Count == 1 
					? this.GetFormat(Resource.String.str_share, Path.GetFileName(f.ElementAt(0))) 
					: this.GetFormat(Resource.String.str_share_number_projects, f.Count),
			});
		}

		private string ConvertSelectedProjectsCountToTitleText(System.Collections.ObjectModel.ObservableCollection<ProjectEntity> collection)
		{
			// A null collection counts as 0 in the title.
			return Context.GetFormat(Resource.String.str_offline_mode_selected_count, collection != null ? collection.Count : 0);
		}

		bool SearchView.IOnCloseListener.OnClose()
		{
			ViewModel.ClearFilter();
			// Returning false lets the SearchView run its default close handling after the filter
			// is cleared.
			return false;
		}

		bool SearchView.IOnQueryTextListener.OnQueryTextChange(string newText)
		{
			ViewModel.ApplyFilter(newText);
			// The filter is applied on every text change and again on submit; returning true marks
			// each event as handled.
			return true;
		}

		bool SearchView.IOnQueryTextListener.OnQueryTextSubmit(string query)
		{
			ViewModel.ApplyFilter(query);
			return true;
		}
	}
}
