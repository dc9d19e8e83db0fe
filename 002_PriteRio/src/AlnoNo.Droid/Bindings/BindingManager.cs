/*
 * Builds Android bindings and registers each one with the base manager under its target before
 * returning it. Command overloads tie an ICommand to a View or a menu item. Items and
 * selected-items overloads feed a RecyclerView adapter, either from an ObservableObject the caller
 * keeps or from a plain list wrapped here. Only the RecyclerView bindings have Execute called
 * right after registration; the command bindings do not, because CommandBinding's execute step
 * runs the command itself.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets.Toggle;

namespace AlnoNo.Droid.Bindings
{
	public class BindingManager : BindingManagerBase
    {
		/// <summary>
		/// Forwards with a null parameter and object as the type argument, so the command later
		/// receives null from Execute and CanExecute.
		/// </summary>
		public IBinding AddBinding(View target, ICommand command)
        {
			return AddBinding<object>(target, command, null);
        }

        public IBinding AddBinding(IMenuItem target, ICommand command)
        {
            return AddBinding<object>(target, command, null);
        }

		/// <summary>
		/// The generic T only constrains the call site; the parameter is stored as object inside
		/// CommandBinding.
		/// </summary>
		public IBinding AddBinding<T>(View target, ICommand command, T commandParameter)
		{
			var binding = new CommandBinding(target, command, commandParameter);
			AddBinding(target, binding);

			return binding;
		}

		public IBinding AddBinding<T>(IMenuItem target, ICommand command, T commandParameter)
        {
			var binding = new CommandBinding(target, command, commandParameter);
			AddBinding(target, binding);

			return binding;
		}

		public IBinding AddItemsBinding<T>(RecyclerView target, ObservableObject<IEnumerable<T>> observableObject)
        {
			var binding = new RecyclerViewItemsBinding<T>(target, observableObject);
			// Execute is called once at registration, so the adapter path runs immediately instead
			// of waiting for the first change.
			AddBinding(target, binding).Execute();

			return binding;
		}

		public IBinding AddItemsBinding<T>(RecyclerView target, IEnumerable<T> list)
        {
			var binding = new RecyclerViewItemsBinding<T>(target, list);
			AddBinding(target, binding).Execute();

			return binding;
		}

        public IBinding AddSelectedItemsBinding<T>(RecyclerView target, ObservableObject<IList<T>> observableObject)
        {
            var binding = new RecyclerViewSelectedItemsBinding<T>(target, observableObject);
            AddBinding(target, binding).Execute();

            return binding;
        }

        public IBinding AddSelectedItemsBinding<T>(RecyclerView target, IList<T> list)
        {
            var binding = new RecyclerViewSelectedItemsBinding<T>(target, list);
            AddBinding(target, binding).Execute();

            return binding;
        }
    }
}
