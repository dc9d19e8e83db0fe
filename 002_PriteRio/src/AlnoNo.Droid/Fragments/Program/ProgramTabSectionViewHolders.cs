/*
 * Binds two kinds of program section rows: on/off switches for the yearly and floating-holiday
 * options, and a three-way choice of exception type. Each holder writes the user's change into the
 * bound ProgramModel and then asks the shared ProgramSectionAdapter to refresh, so other sections
 * can redraw from the updated model. The floating-holiday switch also drives the yearly holder
 * that it reaches through the adapter. It forces that switch on and locks it while a floating
 * holiday is set.
 */
using System;

using AndroidX.AppCompat.Widget;

using Android.Views;
using Android.Widget;

using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Widgets.Toggle;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels.Projects;
using Valrotro.Mobile.Android.Widgets;

using CoreExceptionType = AlnoNo.Core.Arp.ExceptionType;

namespace AlnoNo.Droid.Fragments.Program
{
    /// <summary>
    /// The isYearly flag chooses which option this switch edits: the yearly period, or the
    /// floating-holiday flag.
    /// </summary>
    public class ProgramSwitchSectionViewHolder : ProgramSectionViewHolder
    {
        private readonly ProgramSectionAdapter _adapter;
        private readonly bool _isYearly;
        private readonly SwitchCompat _switch;

        public ProgramSwitchSectionViewHolder(IViewService viewService, ProgramSectionAdapter adapter, View view,
            ProjectViewModel viewModel, bool isYearly)
            : base(viewService, view, viewModel)
        {
            _adapter = adapter;
            _isYearly = isYearly;
            _switch = view.FindViewById<SwitchCompat>(Resource.Id.project_program_section_switch);
        }

        /// <summary>
        /// These are private, but the floating-holiday holder can still use them on the adapter's
        /// Yearly holder, because C# lets a class use private members of other instances of the
        /// same class.
        /// </summary>
        private bool IsOn
        {
            get => _switch.Checked;
            set => _switch.Checked = value;
        }

        private bool IsEnabled
        {
            get => _switch.Enabled;
            set => _switch.Enabled = value;
        }

        public override void DoBind(ObservableObject<ProgramModel> item)
        {
            ProgramModel model = item.Value;
            // Any nonzero FloatingHoliday counts as set. A floating holiday implies yearly, so
            // while it is set the yearly switch shows on and cannot be changed.
            bool isFloatingHoliday = model.FloatingHoliday != 0;

            if (_isYearly)
            {
                _switch.Checked = model.Period != 0 || isFloatingHoliday;
                _switch.Enabled = !isFloatingHoliday;
            } else
            {
                _switch.Checked = isFloatingHoliday;
            }

            // The handler is subscribed only after the initial state is applied, so loading the
            // model into the switch does not write back into it. DoUnbind removes it again, so a
            // recycled holder does not stack handlers.
            _switch.CheckedChange += OnSwitchCheckedChanged;
        }

        public override void DoUnbind()
        {
            _switch.CheckedChange -= OnSwitchCheckedChanged;
            base.DoUnbind();
        }

        private void OnSwitchCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ProgramModel model = BoundItem.Value;

            if (_isYearly)
            {
                model.SetYearlyAndAdjustDates(e.IsChecked);
            } else
            {
                model.FloatingHoliday = (e.IsChecked ? 1 : 0);
                // Checking the floating-holiday switch forces the yearly switch on and disables
                // it. Unchecking re-enables it and leaves it on only if the model still has a
                // period. If the yearly holder is bound, changing its Checked state runs its own
                // handler, and so also SetYearlyAndAdjustDates.
                _adapter.Yearly.IsOn = e.IsChecked || model.Period != 0;
                _adapter.Yearly.IsEnabled = !e.IsChecked;
            }

            _adapter.Refresh();
        }
    }

    public class ProgramExceptionTypeSectionViewHolder : ProgramSectionViewHolder
    {
        private readonly ProgramSectionAdapter _adapter;

        private readonly MarkerButton _individual;
        private readonly MarkerButton _progOff;
        private readonly MarkerButton _progOn;

        public ProgramExceptionTypeSectionViewHolder(IViewService viewService, ProgramSectionAdapter adapter,
            View view, ProjectViewModel viewModel)
            : base(viewService, view, viewModel)
        {
            _adapter = adapter;

            _individual = view.FindViewById<MarkerButton>(Resource.Id.project_program_section_ex_type_individual);
            _progOff = view.FindViewById<MarkerButton>(Resource.Id.project_program_section_ex_type_prog_off);
            _progOn = view.FindViewById<MarkerButton>(Resource.Id.project_program_section_ex_type_prog_on);
        }

        /// <summary>
        /// Reads the choice from the buttons: ProgramOn wins over ProgramOff, and anything else
        /// means Setting. The setter checks the one button that matches and unchecks the other two.
        /// </summary>
        public CoreExceptionType ExceptionType
        {
            get
            {
                if (_progOn.Checked)
                {
                    return CoreExceptionType.ProgramOn;
                }

                return _progOff.Checked ? CoreExceptionType.ProgramOff : CoreExceptionType.Setting;
            }
            set
            {
                _progOn.SetChecked(value == CoreExceptionType.ProgramOn, false);
                _progOff.SetChecked(value == CoreExceptionType.ProgramOff, false);
                _individual.SetChecked(value == CoreExceptionType.Setting, false);
            }
        }

        public override void DoBind(ObservableObject<ProgramModel> item)
        {
            ExceptionType = item.Value.ExceptionType;

            BindingManager.AddBinding(new CheckedChangedEventBinding<bool>(_individual, e =>
            {
                HandleSwitchToggleClicked(_individual);
            }));
            BindingManager.AddBinding(new CheckedChangedEventBinding<bool>(_progOff, e =>
            {
                HandleSwitchToggleClicked(_progOff);
            }));
            BindingManager.AddBinding(new CheckedChangedEventBinding<bool>(_progOn, e =>
            {
                HandleSwitchToggleClicked(_progOn);
            }));
        }

        private void HandleSwitchToggleClicked(MarkerButton clickedView)
        {
            // Change events also arrive for buttons turning off. Only a button that turned on
            // acts, so one tap gives one toast and one model write.
            if (!clickedView.Checked)
            {
                return;
            }

            int resourceId = clickedView == _individual
                ? Resource.String.common_toast_device_setting_enabled
                : clickedView == _progOn
                    ? Resource.String.common_toast_program_on_enabled
                    : Resource.String.common_toast_program_off_enabled;

            // The toast is posted on the row view with a 100 ms delay rather than shown inside the
            // change handler.
            ItemView.PostDelayed(() =>
            {
                ViewService.ToastFromText(ToastPosition.BelowFab, ToastDuration.Short, ItemView.Context
                    .GetString(resourceId));
            }, 100);

            ProgramModel model = BoundItem.Value;
            // Stores the type read back from the buttons. For example, tapping the program-off
            // button stores ProgramOff, unless program-on is still checked.
            model.ExceptionType = ExceptionType;

            _adapter.Refresh();
        }
    }
}
