/*
 * Edits one half of a program's schedule, the switch-on or switch-off days, time and mode, as
 * chosen by isSwitchOn. The adapter exposes both halves as SwitchOn and SwitchOff, and each
 * reaches into the other: switch-on day changes are copied to switch-off days, light-and-time mode
 * is kept matched, and the switch-off half recomputes which day toggles stay editable. DoBind
 * wires the day and mode handlers, then InitializeView loads the model into the widgets, binds the
 * mode group and runs that day check last. The mode is stored as an integer in AstroOn or
 * AstroOff.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Widgets;
using AlnoNo.Droid.Widgets.Toggle;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;
using Valrotro.Mobile.Android.Widgets;

namespace AlnoNo.Droid.Fragments.Program;

public class ProgramSwitchDaysSectionViewHolder
    : ProgramSectionViewHolder
{
    private readonly ProgramSectionAdapter _adapter;
    /// <summary>
    /// Selects which model fields this holder reads and writes: the On set (HourOn, MonOn, AstroOn
    /// and so on) or the Off set.
    /// </summary>
    private readonly bool _isSwitchOn;

    /// <summary>
    /// Index 0 is Monday through index 6 Sunday; the day handlers match this index against
    /// Core.Components.Days, and the day-offset arithmetic wraps with modulo Count.
    /// </summary>
    private readonly List<MarkerButton> _daysToggles;
    private readonly SingleSelectToggleGroup _toggleGroup;
    private readonly MarkerButton _timeToggle;
    private readonly MarkerButton _astroToggle;
    private readonly MarkerButton _lightToggle;
    private readonly MarkerButton _lightTimeToggle;
    private readonly TextView _timeTextView;

    public ProgramSwitchDaysSectionViewHolder(
        IViewService viewService,
        ProgramSectionAdapter adapter,
        View view,
        ProjectViewModel viewModel,
        bool isSwitchOn)
        : base(viewService, view, viewModel)
    {
        _isSwitchOn = isSwitchOn;
        _adapter = adapter;

        _toggleGroup = view.FindViewById<SingleSelectToggleGroup>(Resource.Id.toggle_group);
        _timeToggle = view.FindViewById<MarkerButton>(Resource.Id.time_toggle);
        _astroToggle = view.FindViewById<MarkerButton>(Resource.Id.astro);
        _lightToggle = view.FindViewById<MarkerButton>(Resource.Id.light_only);
        _lightTimeToggle = view.FindViewById<MarkerButton>(Resource.Id.light_and_time);
        _timeTextView = view.FindViewById<TextView>(Resource.Id.time);

        _daysToggles = new List<MarkerButton>
        {
            view.FindViewById<MarkerButton>(Resource.Id.monday),
            view.FindViewById<MarkerButton>(Resource.Id.tuesday),
            view.FindViewById<MarkerButton>(Resource.Id.wednesday),
            view.FindViewById<MarkerButton>(Resource.Id.thursday),
            view.FindViewById<MarkerButton>(Resource.Id.friday),
            view.FindViewById<MarkerButton>(Resource.Id.saturday),
            view.FindViewById<MarkerButton>(Resource.Id.sunday)
        };

        // Can-execute depends on the selected mode, so ChangeCanExecute is called after the
        // initial load and after every mode change.
        ShowTimePickerCommand = new Command(OnShowTimePicker, CanShowTimePicker);
    }

    protected Command ShowTimePickerCommand { get; }

    /// <summary>
    /// These private properties are also set on the other holder through the adapter, because
    /// private access is granted per class, not per instance.
    /// </summary>
    private bool AstroToggleChecked
    {
        get => _astroToggle.Checked;
        set => _astroToggle.Checked = value;
    }

    private bool LightTimeToggleChecked
    {
        get => _lightTimeToggle.Checked;
        set => _lightTimeToggle.Checked = value;
    }

    private bool LightToggleChecked
    {
        get => _lightToggle.Checked;
        set => _lightToggle.Checked = value;
    }

    private bool TimeToggleChecked
    {
        get => _timeToggle.Checked;
        set => _timeToggle.Checked = value;
    }

    private bool IsDayToggleChecked(int day)
    {
        return _daysToggles[day].Checked;
    }

    public override void DoBind(ObservableObject<Core.Arp.Xml.Models.ProgramModel> item)
    {
        // The handler is chosen once per bind; only switch-on day changes are forwarded to the
        // switch-off half.
        Action<bool, int> action = _isSwitchOn ? OnSwitchOnDaysChanged : OnSwitchOffDaysChanged;
        for (int c = 0; c < _daysToggles.Count; c++)
        {
            // Copies the loop counter so each lambda keeps its own day; capturing c directly would
            // give every toggle the value 7 once the loop ends.
            int index = c;
            BindingManager.AddBinding(
                new CheckedChangedEventBinding<bool>(
                    _daysToggles[c],
                    (bool isChecked) => action(isChecked, index)));
        }

        BindingManager.AddBinding(_timeTextView, ShowTimePickerCommand);
        // Each mode toggle passes itself as the command parameter so HandleSwitchToggleClicked can
        // tell which one was tapped.
        BindingManager.AddBinding(
            _timeToggle, new Command<MarkerButton>(
                HandleSwitchToggleClicked),
            _timeToggle);
        BindingManager.AddBinding(
            _lightToggle, new Command<MarkerButton>(
                HandleSwitchToggleClicked),
            _lightToggle);
        BindingManager.AddBinding(
            _lightTimeToggle, new Command<MarkerButton>(
                HandleSwitchToggleClicked),
            _lightTimeToggle);
        BindingManager.AddBinding(
            _astroToggle, new Command<MarkerButton>(
                HandleSwitchToggleClicked),
            _astroToggle);

        InitializeView();

        // When the adapter has an exception-type section, the astro toggle is usable only for
        // Special exceptions.
        if (_adapter.ExceptionType != null)
        {
            _astroToggle.Enabled = item.Value.ExceptionType == ExceptionType.Special;
        }
    }

    /// <summary>
    /// Clocks with neither light sensor nor astro always allow picking a time; otherwise only time
    /// or light-and-time mode does, matching FormatTime, which shows a label instead of a time for
    /// astro and light-only modes.
    /// </summary>
    private bool CanShowTimePicker()
    {
        if (!ClockSettings.CanLux && !ClockSettings.CanAstro)
        {
            return true;
        }

        return _timeToggle.Checked || _lightTimeToggle.Checked;
    }

    /// <summary>
    /// Acts only in the switch-off holder. When either half uses astro mode (or light-only mode on
    /// light-sensor clocks), the switch-off days are locked and copied from the switch-on days,
    /// moved one day later when the on time is after the off time. Example: on 22:00, off 06:00, so
    /// Sunday's on state (index 6) goes to index (6 + 1) % 7 = 0, Monday. Otherwise all day toggles
    /// are enabled again.
    /// </summary>
    private void CheckAndSetDaysEnabled()
    {
        if (_isSwitchOn)
        {
            return;
        }

        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;
        if (ClockSettings.CanAstro)
        {
            if (_adapter.SwitchOn.AstroToggleChecked
                || _adapter.SwitchOff.AstroToggleChecked)
            {
                int dayOffset = program.GetOnTime() > program.GetOffTime() ? 1 : 0;

                for (int i = 0; i < _daysToggles.Count; i++)
                {
                    // Every index is visited, so all seven toggles end up disabled even though the
                    // copied checked state is shifted.
                    _daysToggles[i].Enabled = false;
                    _daysToggles[(i + dayOffset) % _daysToggles.Count]
                        .SetChecked(_adapter.SwitchOn.IsDayToggleChecked(i), true);
                }
            }
            else
            {
                foreach (MarkerButton dayToggle in _daysToggles)
                {
                    dayToggle.Enabled = true;
                }
            }
        }
        else if (ClockSettings.CanLux)
        {
            if (_adapter.SwitchOn.LightToggleChecked
                || _adapter.SwitchOff.LightToggleChecked)
            {
                int dayOffset = program.GetOnTime() > program.GetOffTime() ? 1 : 0;

                for (int i = 0; i < _daysToggles.Count; i++)
                {
                    _daysToggles[i].Enabled = false;
                    _daysToggles[(i + dayOffset) % _daysToggles.Count]
                        .SetChecked(_adapter.SwitchOn.IsDayToggleChecked(i), true);
                }
            }
            else
            {
                foreach (MarkerButton dayToggle in _daysToggles)
                {
                    dayToggle.Enabled = true;
                }
            }
        }

        // With an exception section, days are editable only for Special exceptions; any other type
        // also forces both halves back into time mode.
        if (_adapter.ExceptionType != null)
        {
            bool isSpecial = _adapter.ExceptionType.ExceptionType == ExceptionType.Special;
            _adapter.SwitchOn?.SetDaysEnabled(isSpecial);
            _adapter.SwitchOff?.SetDaysEnabled(isSpecial);

            if (!isSpecial)
            {
                if (_adapter.SwitchOn != null)
                {
                    _adapter.SwitchOn.TimeToggleChecked = true;
                }

                if (_adapter.SwitchOff != null)
                {
                    _adapter.SwitchOff.TimeToggleChecked = true;
                }
            }
        }
    }

    private void InitializeView()
    {
        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;

        // The group is made Invisible rather than Gone, so it still takes its layout space; single
        // mode buttons are Gone when the clock lacks that feature.
        if (ClockSettings.CanAstro || ClockSettings.CanLux)
        {
            _toggleGroup.Visibility = ViewStates.Visible;
            _astroToggle.Visibility = ClockSettings.CanAstro
                ? ViewStates.Visible
                : ViewStates.Gone;
            _lightToggle.Visibility = ClockSettings.CanLux
                ? ViewStates.Visible
                : ViewStates.Gone;
            _lightTimeToggle.Visibility = ClockSettings.CanLux
                ? ViewStates.Visible
                : ViewStates.Gone;
        }
        else
        {
            _toggleGroup.Visibility = ViewStates.Invisible;
        }

        // The time label is set from the stored mode value before the toggles are loaded.
        UpdateTime(program, _isSwitchOn);

        // Loads the day flags from the model; any non-zero value counts as checked.
        if (_isSwitchOn)
        {
            _daysToggles[0].SetChecked(program.MonOn != 0, false);
            _daysToggles[1].SetChecked(program.TueOn != 0, false);
            _daysToggles[2].SetChecked(program.WedOn != 0, false);
            _daysToggles[3].SetChecked(program.ThuOn != 0, false);
            _daysToggles[4].SetChecked(program.FriOn != 0, false);
            _daysToggles[5].SetChecked(program.SatOn != 0, false);
            _daysToggles[6].SetChecked(program.SunOn != 0, false);
        }
        else
        {
            _daysToggles[0].SetChecked(program.MonOff != 0, false);
            _daysToggles[1].SetChecked(program.TueOff != 0, false);
            _daysToggles[2].SetChecked(program.WedOff != 0, false);
            _daysToggles[3].SetChecked(program.ThuOff != 0, false);
            _daysToggles[4].SetChecked(program.FriOff != 0, false);
            _daysToggles[5].SetChecked(program.SatOff != 0, false);
            _daysToggles[6].SetChecked(program.SunOff != 0, false);
        }

        // Light-sensor clocks keep three modes in the value: 0 time, 1 light only, 2 light and
        // time. Astro clocks treat any non-zero value as astro.
        if (ClockSettings.CanLux)
        {
            if (_isSwitchOn)
            {
                _timeToggle.SetChecked(program.AstroOn == 0, false);
                _lightToggle.SetChecked(program.AstroOn == 1, false);
                _lightTimeToggle.SetChecked(program.AstroOn == 2, false);
            }
            else
            {
                _timeToggle.SetChecked(program.AstroOff == 0, false);
                _lightToggle.SetChecked(program.AstroOff == 1, false);
                _lightTimeToggle.SetChecked(program.AstroOff == 2, false);
            }
        }
        else if (ClockSettings.CanAstro)
        {
            if (_isSwitchOn)
            {
                _timeToggle.SetChecked(program.AstroOn == 0, false);
                _astroToggle.SetChecked(program.AstroOn != 0, false);
            }
            else
            {
                _timeToggle.SetChecked(program.AstroOff == 0, false);
                _astroToggle.SetChecked(program.AstroOff != 0, false);
            }
        }

        // The group's change handler is bound only after the toggles have been set from the model
        // above.
        if (_isSwitchOn)
        {
            BindingManager.AddBinding(
                new CheckedChangedEventBinding<int>(_toggleGroup, OnSwitchOnToggleCheckedChanged));
        }
        else
        {
            BindingManager.AddBinding(
                new CheckedChangedEventBinding<int>(_toggleGroup, OnSwitchOffToggleCheckedChanged));
        }

        ShowTimePickerCommand.ChangeCanExecute();

        // Called last, once this half's toggles reflect the model.
        CheckAndSetDaysEnabled();
    }

    /// <summary>
    /// Wraps the current on or off time in an ObservableObject whose setter stores the picked time,
    /// refreshes the label, notifies the bound item and re-runs the switch-off day check, since a
    /// new time can change whether on is later than off.
    /// </summary>
    private void OnShowTimePicker()
    {
        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;
        Core.Components.TimeInfo timeInfo = _isSwitchOn ? program.GetOnTime() : program.GetOffTime();

        ObservableObject<TimeSpan> time = new((TimeSpan)timeInfo, t =>
        {
            if (_isSwitchOn)
            {
                program.SetOnTime(t);
            }
            else
            {
                program.SetOffTime(t);
            }

            UpdateTime(program, _isSwitchOn);

            BoundItem.Notify();
            _adapter.SwitchOff?.CheckAndSetDaysEnabled();
        });
        int titleId = _isSwitchOn
            ? Resource.String.select_switch_on_time
            : Resource.String.select_switch_off_time;

        // The second argument is allow24Hours: true for the switch-off picker, false for the
        // switch-on picker.
        OnShowTimePicker(titleId, !_isSwitchOn, time);
    }

    private void OnShowTimePicker(
        int titleId,
        bool allow24Hours,
        ObservableObject<TimeSpan> time)
    {
        // Seconds are offered only when the clock supports them.
        TimePickerDialog timePicker = new(Context, allow24Hours, ClockSettings.CanSeconds)
        {
            Time = time,
            Title = Context.GetFormat(titleId)
        };

        // On dismiss, every binding attached to this dialog is removed, including this dismiss
        // binding.
        BindingManager.AddBinding(
            new CustomDialogDismissEventBinding(
                timePicker,
                () => BindingManager.RemoveAllBindings(timePicker)));

        timePicker.Show();
    }

    /// <summary>
    /// e is the id of the toggle whose state changed in the group. Astro clocks store 1 for astro,
    /// else 0. Light-sensor clocks keep light-and-time matched across halves: choosing it here also
    /// chooses it on the switch-off half, and leaving it here clears it there and copies this
    /// half's new choice, time or light, to that half.
    /// </summary>
    private void OnSwitchOnToggleCheckedChanged(int e)
    {
        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;

        if (ClockSettings.CanAstro)
        {
            program.AstroOn = _astroToggle.Checked ? 1 : 0;
            UpdateTime(program, true);
        }
        else if (ClockSettings.CanLux)
        {
            if (_lightTimeToggle.Checked)
            {
                _adapter.SwitchOff.LightTimeToggleChecked = true;
            }
            else if (_adapter.SwitchOff.LightTimeToggleChecked)
            {
                _adapter.SwitchOff.LightTimeToggleChecked = false;
                if (_timeToggle.Id == e)
                {
                    _adapter.SwitchOff.TimeToggleChecked = _timeToggle.Checked;
                }
                else
                {
                    _adapter.SwitchOff.LightToggleChecked = _lightToggle.Checked;
                }
            }

            // Example: light-and-time checked gives 2, light only gives 1, time gives 0.
            program.AstroOn =
                _lightTimeToggle.Checked
                    ? 2
                    : _lightToggle.Checked
                        ? 1
                        : 0;
            UpdateTime(program, true);
        }

        // Notifies first; then the switch-off half rechecks its days with the updated mode, and
        // the time command is re-evaluated.
        BoundItem.Notify();
        _adapter.SwitchOff?.CheckAndSetDaysEnabled();
        ShowTimePickerCommand.ChangeCanExecute();
    }

    /// <summary>
    /// Mirror of the switch-on handler for AstroOff, copying the light-and-time state into the
    /// switch-on half.
    /// </summary>
    private void OnSwitchOffToggleCheckedChanged(int e)
    {
        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;

        if (ClockSettings.CanAstro)
        {
            program.AstroOff = _astroToggle.Checked ? 1 : 0;
            UpdateTime(program, false);
        }
        else if (ClockSettings.CanLux)
        {
            if (_lightTimeToggle.Checked)
            {
                _adapter.SwitchOn.LightTimeToggleChecked = true;
            }
            else if (_adapter.SwitchOn.LightTimeToggleChecked)
            {
                _adapter.SwitchOn.LightTimeToggleChecked = false;
                if (_timeToggle.Id == e)
                {
                    _adapter.SwitchOn.TimeToggleChecked = _timeToggle.Checked;
                }
                else
                {
                    _adapter.SwitchOn.LightToggleChecked = _lightToggle.Checked;
                }
            }

            program.AstroOff =
                _lightTimeToggle.Checked
                    ? 2
                    : _lightToggle.Checked
                        ? 1
                        : 0;
            UpdateTime(program, false);
        }

        BoundItem.Notify();
        // Day locking is recomputed in the switch-off half, as in the switch-on handler.
        _adapter.SwitchOff.CheckAndSetDaysEnabled();
        ShowTimePickerCommand.ChangeCanExecute();
    }

    /// <summary>
    /// Shows the on or off time and styles the label: a transparent background when the value is
    /// derived and not editable, the time background when it can be tapped.
    /// </summary>
    private void UpdateTime(Core.Arp.Xml.Models.ProgramModel p, bool isOn)
    {
        bool isReadOnly;

        if (isOn)
        {
            _timeTextView.Text = FormatTime(p.HourOn, p.MinuteOn, p.SecondOn, p.AstroOn, out isReadOnly);
        }
        else
        {
            _timeTextView.Text =
                FormatTime(p.HourOff, p.MinuteOff, p.SecondOff, p.AstroOff, out isReadOnly);
        }

        if (isReadOnly)
        {
            _timeTextView.SetBackgroundColor(Color.Transparent);
        }
        else
        {
            _timeTextView.SetBackgroundResource(Resource.Drawable.time_background);
        }
    }

    /// <summary>
    /// Astro clocks show the astro label for any non-zero mode; light-sensor clocks show the dimmer
    /// label only for mode 1, so light-and-time (2) still shows the set time. Everything else is
    /// formatted from hours, minutes and, if supported, seconds.
    /// </summary>
    private string FormatTime(int hours, int minutes, int seconds, int astro, out bool isReadOnly)
    {
        isReadOnly = false;

        if (ClockSettings.CanAstro)
        {
            if (astro != 0)
            {
                isReadOnly = true;
                return Context.GetFormat(Resource.String.astro);
            }
        }
        else if (ClockSettings.CanLux)
        {
            if (astro == 1)
            {
                isReadOnly = true;
                return Context.GetFormat(Resource.String.dimmer);
            }
        }

        return TextFormatter.FormatTime(hours, minutes, seconds, ClockSettings.CanSeconds);
    }

    /// <summary>
    /// Stores the flag as 1 or 0 and asks the switch-off half to mirror the same day, which it does
    /// only in astro or light-only mode.
    /// </summary>
    private void OnSwitchOnDaysChanged(bool isChecked, int day)
    {
        switch (day)
        {
            case (int)Core.Components.Days.Mon:
                BoundItem.Value.MonOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Tue:
                BoundItem.Value.TueOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Wed:
                BoundItem.Value.WedOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Thu:
                BoundItem.Value.ThuOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Fri:
                BoundItem.Value.FriOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Sat:
                BoundItem.Value.SatOn = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Sun:
                BoundItem.Value.SunOn = isChecked ? 1 : 0;
                break;
        }

        BoundItem.Notify();
        _adapter.SwitchOff?.SetDays(isChecked, day);
    }

    /// <summary>
    /// Only stores the flag; switch-off day changes are not forwarded anywhere.
    /// </summary>
    private void OnSwitchOffDaysChanged(bool isChecked, int day)
    {
        switch (day)
        {
            case (int)Core.Components.Days.Mon:
                BoundItem.Value.MonOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Tue:
                BoundItem.Value.TueOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Wed:
                BoundItem.Value.WedOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Thu:
                BoundItem.Value.ThuOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Fri:
                BoundItem.Value.FriOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Sat:
                BoundItem.Value.SatOff = isChecked ? 1 : 0;
                break;

            case (int)Core.Components.Days.Sun:
                BoundItem.Value.SunOff = isChecked ? 1 : 0;
                break;
        }

        BoundItem.Notify();
    }

    /// <summary>
    /// Public so exception handling can lock or unlock the days of both halves.
    /// </summary>
    public void SetDaysEnabled(bool isEnabled)
    {
        foreach (MarkerButton dayToggle in _daysToggles)
        {
            dayToggle.Enabled = isEnabled;
        }
    }

    /// <summary>
    /// Mirrors one switch-on day into the switch-off half using the same shift as
    /// CheckAndSetDaysEnabled. Example: on 23:00, off 01:00, so Wednesday (2) maps to Thursday (3);
    /// with on 08:00 and off 18:00 the offset is 0 and Wednesday stays Wednesday.
    /// </summary>
    private void SetDays(bool isChecked, int day)
    {
        if (_isSwitchOn)
        {
            return;
        }

        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;

        if (ClockSettings.CanAstro)
        {
            if (_adapter.SwitchOn.AstroToggleChecked
                || _adapter.SwitchOff.AstroToggleChecked)
            {
                int dayOffset = program.GetOnTime()
                        > program.GetOffTime()
                        ? 1
                        : 0;

                _daysToggles[(day + dayOffset) % _daysToggles.Count].Checked = isChecked;
            }
        }
        else if (ClockSettings.CanLux)
        {
            if (_adapter.SwitchOn.LightToggleChecked
                || _adapter.SwitchOff.LightToggleChecked)
            {
                int dayOffset = program.GetOnTime()
                        > program.GetOffTime()
                        ? 1
                        : 0;

                _daysToggles[(day + dayOffset) % _daysToggles.Count].Checked = isChecked;
            }
        }
    }

    /// <summary>
    /// Picks a toast text for the tapped mode; on clocks with neither astro nor light sensor the
    /// key stays 0 and no toast is shown.
    /// </summary>
    private void HandleSwitchToggleClicked(MarkerButton clickedView)
    {
        int toastTextKey = 0;

        if (ClockSettings.CanAstro)
        {
            toastTextKey = _astroToggle == clickedView
                ? Resource.String.switch_astro
                : Resource.String.switch_time;
        }
        else if (ClockSettings.CanLux)
        {
            toastTextKey =
                _lightToggle == clickedView
                    ? Resource.String.switch_light
                    : _lightTimeToggle == clickedView
                        ? Resource.String.switch_lighttime
                        : Resource.String.switch_time;
        }

        if (toastTextKey > 0)
        {
            // The toast is posted to the item view with a 50 ms delay instead of being shown
            // during the click.
            ItemView.PostDelayed(() =>
            {
                ViewService.ToastFromText(
                    ToastPosition.Middle,
                    ToastDuration.Long,
                    Context.GetString(toastTextKey));
            }, 50);
        }
    }
}
