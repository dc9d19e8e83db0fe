/*
 * Base for the rows of the project-name list, keeping the view model for subclasses.
 */
using Android.Views;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Project;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.EnterName
{
    public abstract class ProjectEnterNameViewHolder : ItemViewHolder<ProjectEnterNameItem>
    {
        protected ProjectEnterNameViewHolder(ProjectEnterNameViewModel viewModel, View itemView) : base(itemView)
        {
            ViewModel = viewModel;
        }

        public ProjectEnterNameViewModel ViewModel { get; }

        /// <summary>
        /// Binds nothing, so rows that show item content must override this.
        /// </summary>
        public override void DoBind(ProjectEnterNameItem item)
        {
        }
    }
}
