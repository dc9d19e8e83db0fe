/*
 * Ties an ICommand to either a View or a menu item. A click on the view runs the command with the
 * stored parameter. The target's enabled state follows CanExecute, both at bind time and on every
 * CanExecuteChanged. The constructor used decides which target field is set, and the other stays
 * null. Each branch checks the view first. A menu item gets no click handler here, so for menu
 * items this class only drives the enabled state.
 */
using System;
using System.Windows.Input;
using Android.Views;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Bindings
{
	public class CommandBinding : BindingBase
    {
		private readonly View _view;
        private readonly IMenuItem _menuItem;

		private readonly ICommand _command;
		private readonly object _commandParameter;

		/// <summary>
		/// The parameter is kept for the binding's lifetime and passed unchanged to both CanExecute
		/// and Execute.
		/// </summary>
		public CommandBinding(View view, ICommand command, object commandParameter = null)
			: base(view)
        {
            _view = view ?? throw new ArgumentNullException("view");

            _command = command ?? throw new ArgumentNullException("command");
            _commandParameter = commandParameter;
        }

        public CommandBinding(IMenuItem menuItem, ICommand command, object commandParameter = null)
            : base(menuItem)
        {
            _menuItem = menuItem ?? throw new ArgumentNullException("menuItem");

            _command = command ?? throw new ArgumentNullException("command");
            _commandParameter = commandParameter;
        }

		protected override void DoExecute()
        {
            _command.Execute(_commandParameter);
        }

        /// <summary>
        /// The enabled state is set during bind, so a command that cannot run shows as disabled
        /// before its first CanExecuteChanged.
        /// </summary>
        protected override void DoBind()
        {
            if (_view != null)
            {
                _view.Click += OnClick;
                _view.Enabled = _command.CanExecute(_commandParameter);
            }
            else if (_menuItem != null)
            {
                _menuItem.SetEnabledEx(_command.CanExecute(_commandParameter));
            }

            _command.CanExecuteChanged += OnCanExecuteChanged;
        }

		/// <summary>
		/// The click handler is removed only for a view, matching DoBind, which attached one only
		/// there.
		/// </summary>
		protected override void DoUnbind()
        {
            if (_view != null)
            {
                _view.Click -= OnClick;
            }

            _command.CanExecuteChanged -= OnCanExecuteChanged;
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            Execute();
        }

        /// <summary>
        /// CanExecute is queried again because the event's EventArgs carries no result.
        /// </summary>
        private void OnCanExecuteChanged(object sender, System.EventArgs e)
        {
            if (_view != null)
            {
                _view.Enabled = _command.CanExecute(_commandParameter);
            }
            else if (_menuItem != null)
            {
                _menuItem.SetEnabledEx(_command.CanExecute(_commandParameter));
            }
        }
    }
}
