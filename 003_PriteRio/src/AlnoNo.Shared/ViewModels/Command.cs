/*
 * Command adapts parameterless delegates to ICommand, and Command<T> adapts typed ones, by
 * overriding CommandBase's abstract CanExecute/Execute. Execute re-checks CanExecute first and, on
 * success, runs the delegate and then the base's post-actions. Command<T> routes every object
 * parameter through one type check, which feeds both paths.
 */
using System;

namespace AlnoNo.ViewModels
{
    public class Command : CommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        /// <summary>
        /// Without a predicate the command is always executable.
        /// </summary>
        public Command(Action execute) : this(execute, () => true)
        {
        }

        public Command(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public bool CanExecute() => CanExecute(null);

        /// <summary>
        /// The object parameter is ignored and only the stored predicate decides.
        /// </summary>
        public override bool CanExecute(object parameter) => _canExecute.Invoke();

        public void Execute() => Execute(null);

        /// <summary>
        /// If the predicate returns false, neither the action nor the post-actions run.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute.Invoke();
                ExecutePostActions();
            }
        }
    }

    public class Command<T> : CommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public Command(Action<T> execute) : this(execute, _ => true)
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public bool CanExecute(T parameter) => CanExecute((object) parameter);

        /// <summary>
        /// Discards the converted value and keeps only the verdict.
        /// </summary>
        public override bool CanExecute(object parameter) => CanExecute(parameter, out T _);

        public void Execute(T parameter) => Execute((object) parameter);

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter, out T tParameter))
            {
                _execute.Invoke(tParameter);
                ExecutePostActions();
            }
        }

        /// <summary>
        /// A null parameter becomes default(T) and still reaches the predicate; for
        /// Command&lt;int&gt;, null gives 0. A value of another type, such as the string "5",
        /// returns false without calling the predicate.
        /// </summary>
        public bool CanExecute(object parameter, out T tParameter)
        {
            if (parameter == null)
            {
                tParameter = default;
            }
            else if (parameter is T)
            {
                tParameter = (T) parameter;
            }
            else
            {
                tParameter = default;
                return false;
            }
            return _canExecute.Invoke(tParameter);
        }
    }
}
