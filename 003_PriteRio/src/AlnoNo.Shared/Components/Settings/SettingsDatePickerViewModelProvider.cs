/*
 * Builds a date picker view model for a setting whose select type is a full date or a
 * day-and-month date, and returns null for any other type. Bounds are first taken from a holiday
 * time entry, where each end of the holiday limits the other. They are then set on the model with
 * the title, the starting value and a write-back delegate.
 */
using System;
using AlnoNo.Components.Settings.Types;
using AlnoNo.Services.View;

namespace AlnoNo.Components.Settings
{
    public class SettingsDatePickerViewModelProvider
    {
        public DatePickerViewModel GetViewModel(ISettingData settingData, bool isExpertMode, SettingEntry settingEntry = null)
        {
            // Callers must handle a null result, which means no picker.
            if (settingData.SelectType != SelectType.Date && settingData.SelectType != SelectType.DateDayMonth)
                return null;

            DateTime? minDate = null, maxDate = null;
            GetDateTimeLimits(settingData, settingEntry, ref minDate, ref maxDate);

            var vm = new DatePickerViewModel();
            GetDateTime(vm, settingData, isExpertMode, minDate, maxDate);

            return vm;
        }

        private void GetDateTimeLimits(ISettingData settingData, SettingEntry settingEntry, ref DateTime? minDate, ref DateTime? maxDate)
        {
            // Limits are set only for a holiday time entry; otherwise both stay null and the
            // picker is unbounded.
            if (settingEntry is SettingEntry<HolidayTimeSetting> holidayTimeEntry)
            {
                if (settingData.Id == SettingId.HolidayFromDate)
                {
                    // The holiday start can't be later than its current end date.
                    maxDate = (DateTime)holidayTimeEntry.Value.ToDate;
                }
                else if (settingData.Id == SettingId.HolidayToDate)
                {
                    minDate = (DateTime)holidayTimeEntry.Value.FromDate;
                }
            }
        }

        private void GetDateTime(DatePickerViewModel vm,
            ISettingData settingData, bool isExpertMode,
            DateTime? minDate = null, DateTime? maxDate = null)
        {
            // For data that isn't a DateTime setting, the model comes back with no fields set.
            if (settingData is SettingData<DateTime> dateTimeData)
            {
                vm.Title = settingData.Name;
                vm.InitialDate = dateTimeData.Value;
                // Day-and-month pickers ignore holiday limits and are kept to the initial value's
                // year: an initial value in year N allows January 1 through December 31 of N.
                if (settingData.SelectType == SelectType.DateDayMonth)
                {
                    vm.MinDate = new DateTime(vm.InitialDate.Year, 1, 1);
                    vm.MaxDate = new DateTime(vm.InitialDate.Year, 12, 31);
                }
                else
                {
                    vm.MinDate = minDate;
                    vm.MaxDate = maxDate;
                }
                // Applying a picked date writes it directly into the setting data.
                vm.ApplyValue = dt => dateTimeData.Value = dt;
            }
        }
    }
}
