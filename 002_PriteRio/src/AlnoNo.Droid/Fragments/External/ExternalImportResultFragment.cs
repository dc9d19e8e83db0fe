/*
 * Lists the projects from an external import that produced an error, one row per result with its
 * name and the reason. Rows are only displayed; no selection is handled.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.External;
using static AlnoNo.Components.ProjectManager;

namespace AlnoNo.Droid.Fragments.External
{
    public class ExternalImportResultFragment : FragmentBase<ExternalImportResultViewModel>
    {
        private readonly BindingManager _bindingManager;

        public ExternalImportResultFragment(ExternalImportResultViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.import_result_fragment)
        {
            _bindingManager = bindingManager;
        }

        public override string Title => this.GetFormat(Resource.String.import_result);

        public override string SubTitle => this.GetFormat(Resource.String.import_result_errors);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var adapter = new ItemsAdapter<ExternalImportResultViewModel, ProjectImportResult>(ViewModel,
                ViewModel.ImportResults, Resource.Layout.import_result_listitem, OnBindItem);
            adapter.Attach(view.FindViewById<RecyclerView>(Resource.Id.recyclerView));
        }

        public override void OnDestroyView()
        {
            // View is still set during OnDestroyView, since base.OnDestroyView runs after this.
            // The adapter is detached from the list before the bindings are removed.
            View.FindViewById<RecyclerView>(Resource.Id.recyclerView).SetAdapter(null);
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        private void OnBindItem(ItemsViewHolder<ProjectImportResult> holder, ProjectImportResult result)
        {
            // Without a project name the row falls back to the file name of the source path. For
            // example, a source ending in "plan.arp" shows "plan.arp".
            holder.SetText(Resource.Id.settingName, result.Name ?? System.IO.Path.GetFileName(result.Source));
            // A Conflict result shows the fixed localized text about a name that is too similar.
            // Every other error type shows the result's own Message.
            holder.SetText(Resource.Id.settingValue, result.ErrorType == ProjectImportErrorType.Conflict
                ? this.GetFormat(Resource.String.project_name_too_similar)
                : result.Message);
        }
    }
}
