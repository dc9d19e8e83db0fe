/*
 * Project settings screen: passes the project view model and services to the generic settings
 * fragment and adds no behaviour of its own.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Settings;
using AlnoNo.Services;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectSettingsFragment : SettingsFragment<ProjectViewModel>
    {
        public ProjectSettingsFragment(ProjectViewModel projectViewModel, BindingManager bindingManager,
            II18NService i18NService, IViewService viewService)
            : base(projectViewModel, bindingManager, i18NService, viewService)
        {
        }
    }
}
