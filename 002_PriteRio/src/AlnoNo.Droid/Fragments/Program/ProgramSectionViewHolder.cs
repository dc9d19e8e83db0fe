/*
 * Base for the program section holders. Each one gets its own BindingManager plus the clock
 * settings, view model and view service taken from the constructor. Unbinding drops every binding
 * the manager holds before the base unbind runs.
 */
using Android.Content;
using Android.Views;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Services;
using AlnoNo.Droid.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Projects;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Fragments.Program
{
    public abstract class ProgramSectionViewHolder : ItemViewHolder<ObservableObject<ProgramModel>>
    {
        #region Constructors

        protected ProgramSectionViewHolder(IViewService viewService, View itemView, ProjectViewModel viewModel) :
            base(itemView)
        {
            BindingManager = new BindingManager();

            ClockSettings = viewModel.ClockSettings;
            TextFormatter = new TextFormatter();
            ViewModel = viewModel;
            ViewService = viewService;
        }

        #endregion

        #region Properties

        protected BindingManager BindingManager { get; }
        protected ClockSettings ClockSettings { get; }

        /// <summary>
        /// Looked up on each access, so it returns whatever activity is current at that moment, not
        /// the one current at construction.
        /// </summary>
        protected Context Context => CrossCurrentActivity.Current.Activity;
        protected TextFormatter TextFormatter { get; }
        protected ProjectViewModel ViewModel { get; }
        protected IViewService ViewService { get; }

        #endregion

        #region Methods

        public override void DoUnbind()
        {
            // Removed first so that no binding registered through this manager outlives the
            // unbind.
            BindingManager.RemoveAllBindings();

            base.DoUnbind();
        }

        #endregion
    }
}
