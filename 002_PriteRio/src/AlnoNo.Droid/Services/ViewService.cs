/*
 * Shows the app's dialogs and toasts on the current activity. Each dialog or picker method creates
 * a TaskCompletionSource, builds a widget from the view model, and completes the task from the
 * widget's callback or dismiss event, so callers can await the user's answer. Dismiss handlers
 * unsubscribe themselves and use TrySetResult, so the first completion wins and later ones are
 * ignored. ShowToast keeps the last toast in a field so each new toast cancels the one before it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AlnoNo.Bindings;
using AlnoNo.Droid.Widgets;
using AlnoNo.Services;
using AlnoNo.Services.View;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Services
{
  public class ViewService : ViewServiceBase
  {
    private Toast _previousToast;

    public ViewService(II18NService i18NService)
        : base(i18NService)
    {
    }

    /// <summary>
    /// Completes with the dialog's Result once the dialog is dismissed, whichever button or cancel
    /// action closed it.
    /// </summary>
    public override Task<ButtonResult> MessageAsync(MessageViewModel messageViewModel)
    {
      var tcs = new TaskCompletionSource<ButtonResult>();
      var messageDialog = new MessageDialog(CrossCurrentActivity.Current.Activity)
      {
        Title = messageViewModel.Title,
        Message = messageViewModel.Message,
        NegativeButtonText = messageViewModel.NegativeButtonText,
        NegativeButtonCommand = messageViewModel.NegativeButtonCommand,
        PositiveButtonText = messageViewModel.PositiveButtonText,
        PositiveButtonCommand = messageViewModel.PositiveButtonCommand,
        CommandParameter = messageViewModel.CommandParameter
      };

      // Cancelable is changed only when the view model specifies it; otherwise the dialog keeps
      // its default.
      if (messageViewModel.IsCancelable.HasValue)
        messageDialog.SetCancelable(messageViewModel.IsCancelable.Value);

      EventHandler closed = null;
      closed = delegate(object sender, EventArgs args)
      {
        messageDialog.DismissEvent -= closed;
        tcs.TrySetResult(messageDialog.Result);
      };

      messageDialog.DismissEvent += closed;

      messageDialog.Show();
      return tcs.Task;
    }

    public override Task<ButtonResult> QuestionAsync(QuestionViewModel questionViewModel)
    {
      var tcs = new TaskCompletionSource<ButtonResult>();
      var questionDialog = new QuestionDialog(CrossCurrentActivity.Current.Activity)
      {
        Title = questionViewModel.Title,
        Question = questionViewModel.Question,
        NegativeButtonText = questionViewModel.NegativeButtonText,
        NegativeButtonCommand = questionViewModel.NegativeButtonCommand,
        PositiveButtonText = questionViewModel.PositiveButtonText,
        PositiveButtonCommand = questionViewModel.PositiveButtonCommand,
        CommandParameter = questionViewModel.CommandParameter,
        IsAskAgain = questionViewModel.IsAskAgain,
        AskAgain = questionViewModel.AskAgain
      };

      if (questionViewModel.IsCancelable.HasValue)
        questionDialog.SetCancelable(questionViewModel.IsCancelable.Value);

      EventHandler closed = null;
      closed = delegate (object sender, EventArgs args)
      {
        questionDialog.DismissEvent -= closed;
        // Copies the ask-again choice back into the view model before completing, so the value is
        // already updated when the awaiting caller resumes.
        questionViewModel.IsAskAgain = questionDialog.IsAskAgain;
        tcs.TrySetResult(questionDialog.Result);
      };

      questionDialog.DismissEvent += closed;

      questionDialog.Show();
      return tcs.Task;
    }

    public override Task<string> PickTextAsync(InputViewModel inputViewModel)
    {
      var tcs = new TaskCompletionSource<string>();
      var messageDialog = new MessageDialog(CrossCurrentActivity.Current.Activity)
      {
        IsInputBox = true,
        InputText = inputViewModel.Text,
        IsInputPassword = inputViewModel.IsPassword,
        InputType = inputViewModel.InputType,
        MaxInputLength = inputViewModel.MaxInputLength,
        Title = inputViewModel.Title,
        Message = inputViewModel.Message,
        SecondMessage = inputViewModel.SecondMessage,
        NegativeButtonText = inputViewModel.NegativeButtonText,
        NegativeButtonCommand = inputViewModel.NegativeButtonCommand,
        PositiveButtonText = inputViewModel.PositiveButtonText,
        PositiveButtonCommand = null,
        CommandParameter = inputViewModel.CommandParameter
      };

      // Wraps the caller's command: the wrapper passes a Tuple of the first and second input texts
      // to it, but completes the task with only the first text.
      messageDialog.PositiveButtonCommand = new ViewModels.Command(
          () =>
          {
            var result = messageDialog.InputText;

            var command = inputViewModel.PositiveButtonCommand;
            if (command != null)
            {
              object commandParameter = new Tuple<string, string>(result, messageDialog.SecondInputText);
              if (command.CanExecute(commandParameter))
                command.Execute(commandParameter);
            }

            tcs.TrySetResult(result);
          });

      if (inputViewModel.IsCancelable.HasValue)
        messageDialog.SetCancelable(inputViewModel.IsCancelable.Value);

      EventHandler closed = null;
      closed = delegate(object sender, EventArgs args)
      {
        messageDialog.DismissEvent -= closed;
        // If the positive command has already completed the task, this call has no effect;
        // otherwise, as on cancel, the result is null.
        tcs.TrySetResult(null);
      };

      messageDialog.DismissEvent += closed;

      messageDialog.Show();
      return tcs.Task;
    }

    protected override void ShowToast(ToastPosition position, ToastDuration duration, string text)
    {
      // Cancel previous toast.
      Toast previousToast = Interlocked.Exchange(ref this._previousToast, null);
      if (previousToast != null)
        previousToast.Cancel();

      int ourDuration = Duration(duration);
      // Only durations equal to the platform short or long values pass through unchanged. Any
      // other value shows as short and is cancelled by the handler below after that many
      // milliseconds; for example, a duration of 5000 shows as short and is cancelled after 5000
      // ms.
      ToastLength oldToastLength = (ourDuration == (int)ToastLength.Short || ourDuration == (int)ToastLength.Long)
        ? (ToastLength)ourDuration
        : ToastLength.Short;

      var context = CrossCurrentActivity.Current.Activity;

      // Before API 30 the toast's own view can be restyled, here with white text and a background
      // colour from resources.
      Toast createStyledToast()
      {
        var toast = Toast.MakeText(context, text, oldToastLength);
        View toastView = toast.View;
        var toastTextView = toastView.FindViewById<TextView>(Android.Resource.Id.Message);
        if (toastTextView != null)
        {
          toastTextView.SetTextColor(Color.White);
        }
        var color = new Color(ContextCompat.GetColor(context, Resource.Color.mainColor19));
        toastView.SetBackgroundColor(color);
        return toast;
      }

      Toast createToast()
      {
        // From API 30 the text colour is set through HTML markup instead of restyling the view.
        var formattedMessage = Html.FromHtml($"<font color='white'>{text}</font>", FromHtmlOptions.ModeCompact);
        return Toast.MakeText(context, formattedMessage, oldToastLength);
      }

      Toast toast = Build.VERSION.SdkInt < BuildVersionCodes.R ? createStyledToast() : createToast(); 
      if (position == ToastPosition.Bottom)
      {
        // ReSharper disable once PossibleLossOfFraction
        var multiplier = (int)context.Resources.DisplayMetrics.Density;
        toast.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal, 0, 32 * multiplier);
      }
      toast.Show();

      // If the requested duration is more than the "long" standard duration (pre Android Q),
      // create a handler to cancel it after its duration expires.
      if (ourDuration != (int)oldToastLength)
      {
        // Bound to the main looper, so the cancel runs on the UI thread whatever thread called
        // ShowToast.
        var handler = new Handler(Looper.MainLooper);
        handler.PostDelayed(toast.Cancel, ourDuration);
      }

      // Keep a reference to this toast.
      Interlocked.Exchange(ref this._previousToast, toast);
    }

    /// <summary>
    /// Returns the enum's numeric value for every member; ShowToast uses it as milliseconds unless
    /// it matches a platform toast length.
    /// </summary>
    private static int Duration(ToastDuration duration)
    {
      switch (duration)
      {
        case ToastDuration.Short:
        case ToastDuration.Long:
#pragma warning disable 618 // Type or member is obsolete
          return (int)duration;
#pragma warning restore 618 // Type or member is obsolete
      }
      return (int)duration;
    }

    public override Task<IReadOnlyList<object>> PickValueAsync(ValuePickerViewModel valuePickerViewModel)
    {
      var dialog = new Widgets.SpinnerDialog(CrossCurrentActivity.Current.Activity)
      {
        Title = valuePickerViewModel.Title
      };

      // Wraps AdjustValues so the dialog can call it through the checker interface.
      if (valuePickerViewModel.AdjustValues != null)
        dialog.SetValueChecker(new ValueChecker(valuePickerViewModel.AdjustValues));

      foreach (var pickableValue in valuePickerViewModel)
      {
        dialog.Add(pickableValue.Header, pickableValue.Values, pickableValue.Value, pickableValue.Formatter);
      }

      var tcs = new TaskCompletionSource<IReadOnlyList<object>>();

      // The callback applies the chosen values to the view model before it completes the task.
      dialog.Show(value =>
      {
        valuePickerViewModel.ApplyValues?.Invoke(value);
        tcs.TrySetResult(value);
      });

      return tcs.Task;
    }

    public override Task<DateTime?> PickDateAsync(DatePickerViewModel datePickerViewModel)
    {
      var tcs = new TaskCompletionSource<DateTime?>();
      DateTime initialDate = datePickerViewModel.InitialDate;
      if (datePickerViewModel.HideYear)
      {
        // 2020 is a leap year, so an initial date of February 29 stays valid when the year is
        // hidden; the min and max dates below likewise cover only that year.
        initialDate = new DateTime(2020, initialDate.Month, initialDate.Day);
      }

      var dialog = new Widgets.DatePickerDialog(CrossCurrentActivity.Current.Activity)
      {
          Title = datePickerViewModel.Title,
          MinDate = datePickerViewModel.HideYear? new DateTime(2020,1,1) :datePickerViewModel.MinDate,
          MaxDate = datePickerViewModel.HideYear ? new DateTime(2020, 12, 31) : datePickerViewModel.MaxDate,
          Date = new ObservableObject<DateTime>(initialDate, dt =>
          {
              datePickerViewModel.ApplyValue?.Invoke(dt);

              tcs.TrySetResult(dt);

              // Clearing tcs lets the dismiss handler skip completing with null after a date has
              // been chosen.
              tcs = null;
          })
      };
      
      EventHandler closed = null;
      closed = delegate (object sender, EventArgs args)
      {
          dialog.DismissEvent -= closed;

          tcs?.TrySetResult(null);
      };

      dialog.DismissEvent += closed;

      dialog.Show();
      // Runs after Show so the picker's child views exist and can be walked.
      FixDatePicker(dialog.DatePicker, datePickerViewModel.HideYear);

      return tcs.Task;
    }

    /// <summary>
    /// Walks the view tree depth-first, recolours the divider of every NumberPicker and, when
    /// hideYear is set, hides the one whose id matches the system year spinner id.
    /// </summary>
    private static void FixDatePicker(View view, bool hideYear)
    {
        if (view is NumberPicker numberPicker)
        {
            numberPicker.FixDividerColor();
            if (hideYear)
            {
                var id = Android.Content.Res.Resources.System.GetIdentifier("year", "id", "android");
                if (id == numberPicker.Id)
                {
                    numberPicker.Visibility = ViewStates.Gone;
                }
            }
        }
        else if (view is ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                FixDatePicker(group.GetChildAt(i), hideYear);
            }
        }
    }

    private class ValueChecker : Widgets.IGenericValueChecker
    {
      private readonly Func<IReadOnlyList<object>, IReadOnlyList<object>> _func;

      public ValueChecker(Func<IReadOnlyList<object>, IReadOnlyList<object>> func)
      {
        this._func = func;
      }

      public IReadOnlyList<object> CheckValues(IReadOnlyList<object> values)
      {
        // Returns null when no function was supplied.
        return this._func?.Invoke(values);
      }
    }
  }
}
