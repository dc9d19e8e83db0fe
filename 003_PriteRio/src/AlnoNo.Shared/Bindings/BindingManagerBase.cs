/*
 * Registers bindings grouped by the object they belong to, so an owner can create them through
 * typed AddBinding overloads and later tear them down per target or all at once. Every overload
 * builds the matching binding class and funnels into AddBinding(object, IBinding). That method
 * files the binding in the target's HashSet and binds it immediately. Removal unbinds each binding
 * it drops, and a target's entry disappears when its set empties or when the whole target is
 * removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AlnoNo.Bindings
{
    public abstract class BindingManagerBase
    {
        #region Constructors

        protected BindingManagerBase()
        {
            // Keys are targets, compared by their Equals and GetHashCode, which means reference
            // identity unless a target type overrides them. Each value holds the bindings
            // registered for that key.
            _bindings = new ConcurrentDictionary<object, HashSet<IBinding>>();
        }

        #endregion

        #region Interfaces

        #region AddBinding

        public IBinding AddBinding<TTarget, TValue>(TTarget target, Action<TTarget, TValue> setter, ObservableObject<TValue> observable) where TTarget : class
        {
            var binding = new ActionBinding<TTarget, TValue>(target, observable, setter);
            return AddBinding(target, binding);
        }

        /// <summary>
        /// The binding created here does not hold the target. The target argument serves only as
        /// the registry key under which the binding can be removed later.
        /// </summary>
        public IBinding AddBinding<TValue>(object target, Action<TValue> action, ObservableObject<TValue> observable)
        {
            var binding = new ActionBinding<TValue>(observable, action);
            return AddBinding(target, binding);
        }

        public IBinding AddBinding<TTarget, TValue>(TTarget target, Action<TTarget, ObservableCollection<TValue>> setter, ObservableCollection<TValue> observable) where TTarget : class
        {
            var binding = new ActionCollectionBinding<TTarget, TValue>(target, observable, setter);
            return AddBinding(target, binding);
        }

        public IBinding AddBinding<TTarget, TTargetValue, TSourceValue>(TTarget target, Action<TTarget, TTargetValue> setter, ObservableObject<TSourceValue> observable, Func<TSourceValue, TTargetValue> converter) where TTarget : class
        {
            var binding = new ActionBindingWithConverter<TTarget, TTargetValue, TSourceValue>(target, observable, setter, converter);
            return AddBinding(target, binding);
        }

        public IBinding AddBinding<TTarget, TTargetValue, TSourceValue>(TTarget target, Action<TTarget, TTargetValue> setter, ObservableCollection<TSourceValue> observable, Func<ObservableCollection<TSourceValue>, TTargetValue> converter) where TTarget : class
        {
            var binding = new ActionCollectionBindingWithConverter<TTarget, TTargetValue, TSourceValue>(target, observable, setter, converter);
            return AddBinding(target, binding);
        }

        public IBinding AddBinding(IBinding binding)
        {
            // Files the binding under its own Target property, which suits bindings built outside
            // this manager.
            return AddBinding(binding.Target, binding);
        }

        public IBinding AddBinding(object target, IBinding binding)
        {
            // The first binding for a target creates the target's set. Later bindings for the same
            // target reuse that set.
            var set = _bindings.GetOrAdd(target, _ => new HashSet<IBinding>());
            // Adding the same binding instance again leaves a single entry. BindingBase.Bind on an
            // already bound instance does nothing.
            set.Add(binding);
            // Binding happens after registration. If Bind throws, the binding stays in the
            // registry.
            binding.Bind();
            return binding;
        }

        #endregion

        #region Removing

        public void RemoveAllBindings()
        {
            // ToList takes a snapshot of the keys, because each RemoveAllBindings(target) call
            // deletes entries from the dictionary during the loop.
            foreach (var target in _bindings.Keys.ToList())
            {
                RemoveAllBindings(target);
            }
        }

        public bool RemoveAllBindings(object target)
        {
            // The set is taken out of the registry first and then unbound item by item. An unknown
            // target returns false without doing anything.
            if (_bindings.TryRemove(target, out var set))
            {
                foreach (var binding in set)
                {
                    binding.Unbind();
                }

                return true;
            }

            return false;
        }

        public bool RemoveBinding(IBinding binding)
        {
            // Looks the binding up by binding.Target, so it finds only bindings filed under their
            // own Target.
            if (_bindings.TryGetValue(binding.Target, out var set))
            {
                // The binding is unbound and true is returned whenever the target has an entry,
                // even if this particular binding was not in the set.
                set.Remove(binding);
                binding.Unbind();

                // An emptied set is dropped so the target key does not stay in the registry.
                if (set.Count == 0)
                {
                    _bindings.TryRemove(binding.Target, out set);
                }

                return true;
            }

            return false;
        }

        public bool RemoveBindings(IEnumerable<IBinding> bindings)
        {
            var result = false;
            foreach (var binding in bindings)
            {
                // With |=, the result is true if at least one removal found its target. An empty
                // sequence gives false.
                result |= RemoveBinding(binding);
            }
            return result;
        }

        #endregion

        #endregion

        #region Fields

        private readonly ConcurrentDictionary<object, HashSet<IBinding>> _bindings;

        #endregion
    }
}
