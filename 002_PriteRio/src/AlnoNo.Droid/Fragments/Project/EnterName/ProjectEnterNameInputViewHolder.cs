using Android.Views;
using Google.Android.Material.TextField;
using AlnoNo.ViewModels.Project;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.EnterName
{
    /// <summary>
    /// The row where the project's name is entered; binding it puts the initial name into the input.
    /// </summary>
    public class ProjectEnterNameInputViewHolder : ProjectEnterNameViewHolder
    {
        public ProjectEnterNameInputViewHolder(ProjectEnterNameViewModel viewModel, View itemView)
            : base(viewModel, itemView)
        {
            InputLayout = itemView.FindViewById<TextInputLayout>(Resource.Id.project_entername_input_layout);
            InputControl = itemView.FindViewById<TextInputEditText>(Resource.Id.project_entername_input);
        }

        public TextInputEditText InputControl { get; }

        public TextInputLayout InputLayout { get; }

        public override void DoBind(ProjectEnterNameItem item)
        {
            InputControl.Text = item.Value?.ToString();
        }
    }
}
