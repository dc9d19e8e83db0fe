/*
 * Shows the sections of a program editing screen as a RecyclerView list, one row per layout
 * resource ID passed to Add, in the order added. Each layout ID is also the row's view type, so
 * OnCreateViewHolder inflates it and picks the matching holder, which it keeps in a property.
 * Every row binds to the single ProgramModel object rather than to a per-position item. Refresh
 * rebinds every created holder to its current item.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.ViewModels.Projects;
using AlnoNo.Services;

namespace AlnoNo.Droid.Fragments.Program
{
    public class ProgramSectionAdapter : RecyclerView.Adapter
    {
        #region Fields

        /// <summary>
        /// Layout resource IDs in display order; position i shows _resourceIds[i], and ItemCount is
        /// the length of this list.
        /// </summary>
        private readonly List<int> _resourceIds;
        private readonly ProjectViewModel _viewModel;
        private readonly IViewService _viewService;

        #endregion

        #region Constructors

        /// <summary>
        /// Only creates the list; the public constructor chains here so the list exists before
        /// anything is added.
        /// </summary>
        private ProgramSectionAdapter()
        {
            _resourceIds = new List<int>();
        }

        public ProgramSectionAdapter(IViewService viewService, ProjectViewModel viewModel) : this()
        {
            _viewModel = viewModel;
            _viewService = viewService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends a section at the end of the list; this method raises no change notification
        /// itself.
        /// </summary>
        public void Add(int resourceId)
        {
            _resourceIds.Add(resourceId);
        }

        /// <summary>
        /// The one observable program that every section holder is bound to in OnBindViewHolder.
        /// </summary>
        public ObservableObject<ProgramModel> ProgramModel { get; set; }

        /// <summary>
        /// Each of these holds the single holder created for its layout, or null until that
        /// section's row is first created.
        /// </summary>
        public ProgramExceptionTypeSectionViewHolder ExceptionType { get; private set; }
        public ProgramSwitchDaysSectionViewHolder SwitchOn { get; private set; }
        public ProgramSwitchDaysSectionViewHolder SwitchOff { get; private set; }
        public ProgramDateSectionViewHolder StartDate { get; private set; }
        public ProgramDateSectionViewHolder EndDate { get; private set; }
        public ProgramSwitchSectionViewHolder Yearly { get; private set; }
        public ProgramSwitchSectionViewHolder Movable { get; private set; }

        public override int ItemCount => _resourceIds.Count;

        /// <summary>
        /// Items are read from every holder before any is unbound, and then each holder is bound
        /// back to the same item, so its bindings are rebuilt against current values. The null
        /// checks skip sections whose holder has not been created yet.
        /// </summary>
        public void Refresh()
        {
            var exceptionType = ExceptionType?.BoundItem;
            var yearly = Yearly?.BoundItem;
            var movable = Movable?.BoundItem;
            var startDate = StartDate?.BoundItem;
            var endDate = EndDate?.BoundItem;
            var switchOn = SwitchOn?.BoundItem;
            var switchOff = SwitchOff?.BoundItem;

            ExceptionType?.Unbind();
            Yearly?.Unbind();
            Movable?.Unbind();
            StartDate?.Unbind();
            EndDate?.Unbind();
            SwitchOn?.Unbind();
            SwitchOff?.Unbind();

            ExceptionType?.Bind(exceptionType);
            Yearly?.Bind(yearly);
            Movable?.Bind(movable);
            StartDate?.Bind(startDate);
            EndDate?.Bind(endDate);
            SwitchOn?.Bind(switchOn);
            SwitchOff?.Bind(switchOff);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var programSectionViewHolder = (ProgramSectionViewHolder) holder;

            // Unbinding first clears the bindings a reused holder still has from its previous
            // bind; it then binds to the shared model whatever the position.
            programSectionViewHolder.Unbind();
            programSectionViewHolder.Bind(ProgramModel);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is a layout resource ID from GetItemViewType, so it is inflated directly.
            var itemView = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);

            switch (viewType)
            {
                // Each case reuses the holder already stored for that layout and creates one only
                // on the first request. The final flag tells the paired holders apart: true for
                // on, start and yearly, false for off, end and movable.
                case Resource.Layout.edit_program_week_on_section:
                    return SwitchOn ?? (SwitchOn = new ProgramSwitchDaysSectionViewHolder(_viewService, this, itemView,
                               _viewModel, true));
                case Resource.Layout.edit_program_week_off_section:
                    return SwitchOff ?? (SwitchOff = new ProgramSwitchDaysSectionViewHolder(_viewService, this, itemView,
                               _viewModel, false));
                case Resource.Layout.edit_program_start_section:
                    return StartDate ?? (StartDate =
                               new ProgramDateSectionViewHolder(_viewService, this, itemView, _viewModel, true));
                case Resource.Layout.edit_program_end_section:
                    return EndDate ?? (EndDate =
                               new ProgramDateSectionViewHolder(_viewService, this, itemView, _viewModel, false));
                case Resource.Layout.edit_program_switch_yearly_section:
                    return Yearly ?? (Yearly =
                               new ProgramSwitchSectionViewHolder(_viewService, this, itemView, _viewModel, true));
                case Resource.Layout.edit_program_switch_movable_section:
                    return Movable ?? (Movable =
                               new ProgramSwitchSectionViewHolder(_viewService, this, itemView, _viewModel, false));
                case Resource.Layout.edit_program_exception_type_section:
                    return ExceptionType ?? (ExceptionType =
                               new ProgramExceptionTypeSectionViewHolder(_viewService, this, itemView, _viewModel));
            }

            // Reached for any ID passed to Add that has no case above.
            throw new ArgumentException($"Unknown view type {viewType}");
        }

        public override int GetItemViewType(int position)
        {
            return _resourceIds[position];
        }

        #endregion
    }
}
