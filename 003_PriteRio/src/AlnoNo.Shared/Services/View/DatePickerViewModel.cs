using System;

namespace AlnoNo.Services.View
{
    /// <summary>
    /// Plain holder with no validation: nothing here checks that InitialDate lies between MinDate
    /// and MaxDate.
    /// </summary>
    public class DatePickerViewModel
    {
        /// <summary>
        /// The picker title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The initial date.
        /// </summary>
        public DateTime InitialDate { get; set; }

        /// <summary>
        /// The min available date. 
        /// </summary>
        public DateTime? MinDate { get; set; }

        /// <summary>
        /// The max available date.
        /// </summary>
        public DateTime? MaxDate { get; set; }

        /// <summary>
        /// The callback to apply value.
        /// </summary>
        public Action<DateTime> ApplyValue { get; set; }

        /// <summary>
        /// Indicates if the year should be hidden.
        /// </summary>
        public bool HideYear { get; set; }
    }
}
