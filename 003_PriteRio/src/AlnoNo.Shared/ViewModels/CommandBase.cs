/*
 * Gives every command the ICommand plumbing: it raises CanExecuteChanged on request and holds an
 * ordered list of post-actions that subclasses run after a successful Execute.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace AlnoNo.ViewModels
{
    public abstract class CommandBase : ICommand
    {
        private readonly List<Action> _postActions;

        public event EventHandler CanExecuteChanged;

        protected CommandBase()
        {
            _postActions = new List<Action>();
        }

        /// <summary>
        /// Bound controls re-query CanExecute only when this is called; otherwise their enabled
        /// state goes stale.
        /// </summary>
        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        /// Null actions are dropped. Duplicates are kept and run once per registration, in
        /// insertion order.
        /// </summary>
        public void AddPostAction(Action action)
        {
            if (action != null)
            {
                _postActions.Add(action);
            }
        }

        public void ClearPostActions()
        {
            _postActions.Clear();
        }

        /// <summary>
        /// Runs synchronously after the main action. An exception from one post-action stops those
        /// after it.
        /// </summary>
        protected void ExecutePostActions()
        {
            _postActions.ForEach(a => a());
        }
    }
}
