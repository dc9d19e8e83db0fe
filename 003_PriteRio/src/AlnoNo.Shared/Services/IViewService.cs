/*
 * Each dialog or picker takes a view model that describes it and completes asynchronously with the
 * user's answer, while the two toast methods are void and give nothing back; ViewServiceExtensions
 * fills in Bottom and Short for the common toast calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoNo.Services.View;

namespace AlnoNo.Services
{
    /// <summary>
    /// Shows dialogs, pickers and toasts.
    /// </summary>
    public interface IViewService
    {
        Task<DateTime?> PickDateAsync(DatePickerViewModel datePickerViewModel);

        Task<IReadOnlyList<object>> PickValueAsync(ValuePickerViewModel valuePickerViewModel);

        Task<ButtonResult> QuestionAsync(QuestionViewModel questionViewModel);

        Task<ButtonResult> MessageAsync(MessageViewModel messageViewModel);

        Task<string> PickTextAsync(InputViewModel inputViewModel);

        void ToastFromResource(ToastPosition position, ToastDuration duration, string resId, params object[] args);

        void ToastFromText(ToastPosition position, ToastDuration duration, string fmt, params object[] args);
    }
}
