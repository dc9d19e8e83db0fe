using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoNo.Services.View;

namespace AlnoNo.Services
{
    /// <summary>
    /// Implements the toasts once; each platform supplies the dialogs and ShowToast.
    /// </summary>
    public abstract class ViewServiceBase : IViewService
    {
        private readonly II18NService _i18NService;

        protected ViewServiceBase(II18NService i18NService)
        {
            _i18NService = i18NService;
        }

        /// <summary>
        /// Shows a date picker dialog.
        /// </summary>
        /// <param name="datePickerViewModel"></param>
        /// <returns>A <see cref="Task"/> representing an asynchronous operation. The result of the operation is the date if confirmed or null otherwise.</returns>
        public abstract Task<DateTime?> PickDateAsync(DatePickerViewModel datePickerViewModel);

        /// <summary>
        /// Shows a value input.
        /// </summary>
        /// <param name="valuePickerViewModel"></param>
        /// <returns>A <see cref="Task"/> representing an asynchronous operation. The result of the operation is the list of values if confirmed or null otherwise.</returns>
        public abstract Task<IReadOnlyList<object>> PickValueAsync(ValuePickerViewModel valuePickerViewModel);

        /// <summary>
        /// Shows a new question and prompts the user with two choices to answer.
        /// </summary>
        /// <param name="questionViewModel">The arguments containing the question information to show.</param>
        /// <returns>A <see cref="Task"/> representing an asynchronous operation. The result of the operation is the selected choice.</returns>
        public abstract Task<ButtonResult> QuestionAsync(QuestionViewModel questionViewModel);

        /// <summary>
        /// Shows a new message and prompts the user with a single choice to answer.
        /// </summary>
        /// <param name="messageViewModel">The arguments containing the message information to show.</param>
        /// <returns>A <see cref="Task"/> representing an asynchronous operation. The result of the operation is a button item instance.</returns>
        public abstract Task<ButtonResult> MessageAsync(MessageViewModel messageViewModel);

        /// <summary>
        /// Shows a new text dialog
        /// </summary>
        /// <param name="inputViewModel"></param>
        /// <returns>A <see cref="Task"/> representing an asynchronous operation. The result of the operation is the text if set.</returns>
        public abstract Task<string> PickTextAsync(InputViewModel inputViewModel);

        /// <summary>
        /// Shows a toast with the given text.
        /// </summary>
        protected abstract void ShowToast(ToastPosition position, ToastDuration duration, string text);

        /// <inheritdoc />
        public void ToastFromResource(ToastPosition position, ToastDuration duration, string resId, params object[] args)
        {
            // The text of the key is formatted even when args is empty.
            var text = _i18NService.GetFormat(resId, args);
            ShowToast(position, duration, StretchTextIfNeeded(text));
        }

        /// <inheritdoc />
        public void ToastFromText(ToastPosition position, ToastDuration duration, string fmt, params object[] args)
        {
            // Without args the text is shown as it is, so braces in plain text never reach
            // String.Format.
            var text = args.Length > 0 ? String.Format(fmt, args) : fmt;
            ShowToast(position, duration, StretchTextIfNeeded(text));
        }

        // Some toasts are small and doesn't fit on the screen.
        // This method adds required number of spaces.
        private static string StretchTextIfNeeded(string text)
        {
            // Null becomes empty, so a missing text still shows a toast of 20 spaces.
            text = text ?? string.Empty;
            const int maxLength = 20;
            // Texts of 20 or more characters stay as they are.
            if (text.Length < maxLength)
            {
                // Pads both sides equally: a 5-character text gets 8 spaces on each side, 21
                // characters in all. A 19-character text gets one on each side, an empty text 10.
                var n = (maxLength + 1 - text.Length) / 2;
                text = new string(' ', n) + text + new string(' ', n);
            }
            return text;
        }
    }
}
