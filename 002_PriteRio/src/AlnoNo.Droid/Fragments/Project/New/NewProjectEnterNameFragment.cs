/*
 * Provides the name-entry step of the new-project flow, with its title, subtitle and starting
 * project name.
 */
using System;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Project.EnterName;
using AlnoNo.ViewModels.Projects;

using CrossCurrentActivity = Plugin.CurrentActivity.CrossCurrentActivity;

namespace AlnoNo.Droid.Fragments.Project.New
{
    public class NewProjectEnterNameFragment : ProjectEnterNameFragment<NewProjectViewModel>
    {
        public NewProjectEnterNameFragment(NewProjectViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, bindingManager)
        {
        }

        /// <summary>
        /// The text is resolved through the current activity from the plugin, not through this
        /// fragment's Activity.
        /// </summary>
        public override string Title => CrossCurrentActivity.Current.Activity.GetFormat(Resource.String.ProjectNew);
        public override string SubTitle => CrossCurrentActivity.Current.Activity.GetFormat(Resource.String.ProjectEnterNameSubtitle);

        /// <summary>
        /// Keeps a name already set in the view model; otherwise the view model builds one from the
        /// localized new-project text.
        /// </summary>
        protected override string GetInitialProjectName() => !string.IsNullOrEmpty(ViewModel.ProjectName) ? ViewModel.ProjectName : ViewModel.GetNewProjectName(this.GetFormat(Resource.String.ProjectNew));
    }
}
