/*
 * Shows either the start or the end date of a program, chosen once by the isStart flag. On bind it
 * turns the stored year, month and day into a date, writes that date back into the model and shows
 * it, then binds a tap on the text to a date picker. A picked date passes through an
 * ObservableObject callback that stores it, notifies the bound item and refreshes the text.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Components;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;
using TextView = Android.Widget.TextView;
using View = Android.Views.View;

namespace AlnoNo.Droid.Fragments.Program;

public class ProgramDateSectionViewHolder
    : ProgramSectionViewHolder
{
    private readonly ProgramSectionAdapter _adapter;
    /// <summary>
    /// Fixed per instance: true reads and writes the Start year, month and day fields, false the
    /// End fields.
    /// </summary>
    private readonly bool _isStart;

    private readonly TextView _dateTextView;
    private readonly TextView _labelTextView;

    public ProgramDateSectionViewHolder(
        IViewService viewService,
        ProgramSectionAdapter adapter,
        View view,
        ProjectViewModel viewModel,
        bool isStart)
        : base(viewService, view, viewModel)
    {
        _adapter = adapter;
        _isStart = isStart;
        _dateTextView = view.FindViewById<TextView>(Resource.Id.date);
        _labelTextView = view.FindViewById<TextView>(Resource.Id.label);
    }

    public override void DoBind(ObservableObject<Core.Arp.Xml.Models.ProgramModel> item)
    {
        Core.Arp.Xml.Models.ProgramModel program = item.Value;

        if (_isStart)
        {
            _dateTextView.Text = FormatDate(
                program.StartYear,
                program.StartMonth,
                program.StartDay,
                out DateTime dt);

            // Writing the resolved date back normalises the model, so a stored zero or invalid
            // date is replaced by the date the text now shows.
            program.SetStartDate(dt);
        }
        else
        {
            _dateTextView.Text = FormatDate(
                program.EndYear,
                program.EndMonth,
                program.EndDay,
                out DateTime dt);

            program.SetEndDate(dt);
        }

        BindingManager.AddBinding(_dateTextView, new Command(OnShowDatePicker));
    }

    private void OnShowDatePicker()
    {
        Core.Arp.Xml.Models.ProgramModel program = BoundItem.Value;
        DateTime currentDate = _isStart ? program.GetStartDate() : program.GetEndDate();

        // The callback runs only when the picker's result is applied through SetValue, not when
        // the observable is created.
        ObservableObject<DateTime> date = new(
            currentDate,
            d =>
            {
                if (_isStart)
                {
                    program.SetStartDate(d);
                }
                else
                {
                    program.SetEndDate(d);
                }

                BoundItem.Notify();
                _dateTextView.Text = FormatDate(d);
            });

        OnShowDatePicker(_labelTextView.Text, date);
    }

    private async void OnShowDatePicker(string title, ObservableObject<DateTime> date)
    {
        // Same rule as FormatDate: a repeating program that is not a floating holiday hides the
        // year in both the picker and the text.
        bool hideYear = BoundItem.Value.Period != 0 && BoundItem.Value.FloatingHoliday == 0;
        DateTime? result = await ViewService.PickDateAsync(
            new DatePickerViewModel
            {
                HideYear = hideYear, Title = title, InitialDate = date.Value,
                MinDate = new DateTime(2011, 1, 1), MaxDate = new DateTime(2099, 12, 31)
            });
        if (result.HasValue)
        {
            date.SetValue(result.Value);
        }
    }

    private string FormatDate(int year, int month, int day, out DateTime dt)
    {
        try
        {
            // Any component at or below zero, such as a day of 0, falls back to the current date
            // and time.
            dt = year <= 0 || month <= 0 || day <= 0
                ? DateTime.Now
                : new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local);
        }
        catch
        {
            // Reached when the positive parts still form no valid date, for example 2023-02-30 or
            // month 13; that year's Easter date is used instead.
            dt = EasterDate.CalculateEaster(year);
        }

        return FormatDate(dt);
    }

    protected virtual string FormatDate(DateTime dt)
    {
        // The year is dropped for a repeating program unless it is a floating holiday.
        return BoundItem.Value.Period != 0 && BoundItem.Value.FloatingHoliday == 0
            ? dt.ToShortDateWithoutYearString()
            : dt.ToShortDateWithYearString();
    }
}
