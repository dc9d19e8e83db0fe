// Stand-in for the Android API (not drawn): AndroidX.Fragment.App. The FragmentManager runs transactions
// (Commit posts them to the UI thread as Android does, CommitNow runs them at once), keeps the back stack and
// drives the fragment lifecycle: OnAttach, OnCreate, OnCreateView, OnViewCreated, OnActivityCreated, OnStart,
// OnResume and back down OnPause, OnStop, OnDestroyView, OnDestroy, OnDetach. A fragment removed by a
// back-stack transaction stays created (its view is destroyed) until that transaction is popped or dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
    internal enum FragmentState
    {
        Initializing = 0,
        Created = 1,
        ViewCreated = 2,
        Started = 3,
        Resumed = 4,
    }

    public class Fragment : Java.Lang.Object
    {
        private FragmentManager _childFragmentManager;
        private bool _hasOptionsMenu;

        public Fragment()
        {
        }

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public Resources Resources => (Context ?? throw new InvalidOperationException($"Fragment {this} not attached to a context.")).Resources;

        public View View { get; internal set; }

        public int Id { get; internal set; }

        public string Tag { get; internal set; }

        public bool IsAdded => Activity != null && Added;

        public bool IsVisible => IsAdded && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

        public bool IsResumed => State == FragmentState.Resumed;

        public bool IsRemoving { get; internal set; }

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                if (_hasOptionsMenu != value)
                {
                    _hasOptionsMenu = value;
                    Activity?.InvalidateOptionsMenu();
                }
            }
        }

        public bool IsMenuVisible { get; private set; } = true;

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(null, this);

        public FragmentManager ParentFragmentManager => Manager ?? throw new InvalidOperationException($"Fragment {this} not associated with a fragment manager.");

        public FragmentManager FragmentManager => Manager;

        public Fragment ParentFragment => Manager?.ParentFragment;

        internal FragmentManager Manager { get; set; }

        internal FragmentManager ChildManagerOrNull => _childFragmentManager;

        internal FragmentState State { get; set; }

        internal FragmentState MaxState { get; set; } = FragmentState.Resumed;

        internal bool Added { get; set; }

        internal bool FromLayout { get; set; }

        internal int BackStackNesting { get; set; }

        public string GetString(int resId) => Resources.GetString(resId);

        public void SetMenuVisibility(bool menuVisible)
        {
            if (IsMenuVisible != menuVisible)
            {
                IsMenuVisible = menuVisible;
                if (_hasOptionsMenu)
                {
                    Activity?.InvalidateOptionsMenu();
                }
            }
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual void OnPrepareOptionsMenu(IMenu menu)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _supportFragmentManager;

        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(this, null);

        internal override FragmentManager LayoutFragmentManager => SupportFragmentManager;

        /// <summary>Pops the fragment back stack, else finishes (ComponentActivity's default).</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        internal override void PerformCreate(Bundle savedInstanceState)
        {
            base.PerformCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(FragmentState.Created);
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            SupportFragmentManager.DispatchState(FragmentState.Started);
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            SupportFragmentManager.DispatchState(FragmentState.Resumed);
        }

        internal override void PerformPause()
        {
            SupportFragmentManager.DispatchState(FragmentState.Started);
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            SupportFragmentManager.DispatchState(FragmentState.ViewCreated);
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            SupportFragmentManager.DispatchState(FragmentState.Initializing);
            base.PerformDestroy();
        }

        internal override void DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater) => SupportFragmentManager.DispatchCreateOptionsMenu(menu, inflater);

        internal override bool PerformOptionsItemSelected(IMenuItem item) => base.PerformOptionsItemSelected(item) || SupportFragmentManager.DispatchOptionsItemSelected(item);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        internal enum Command
        {
            Add,
            Remove,
            Replace,
            MaxState,
        }

        internal List<(Command Command, Fragment Fragment, int ContainerId, string Tag, FragmentState MaxState)> Ops { get; } = new List<(Command, Fragment, int, string, FragmentState)>();

        internal bool IsAddToBackStack { get; private set; }

        internal string Name { get; private set; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(Command.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(Command.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => Op(Command.Remove, fragment, 0, null);

        public FragmentTransaction AddToBackStack(string name)
        {
            IsAddToBackStack = true;
            Name = name;
            return this;
        }

        /// <summary>
        /// Commit never checks whether the activity has saved its state, so it acts just like
        /// CommitAllowingStateLoss; AndroidX instead throws IllegalStateException when Commit is
        /// called after the state is saved.
        /// </summary>
        public int Commit() => Commit(true);

        public int CommitAllowingStateLoss() => Commit(true);

        public void CommitNow() => Commit(false);

        public void CommitNowAllowingStateLoss() => Commit(false);

        /// <summary>
        /// Internal here, so app code cannot cap a fragment's state itself; AndroidX offers this as
        /// the public SetMaxLifecycle, which takes a Lifecycle.State.
        /// </summary>
        internal FragmentTransaction SetMaxState(Fragment fragment, FragmentState state)
        {
            Ops.Add((Command.MaxState, fragment, 0, null, state));
            return this;
        }

        private FragmentTransaction Op(Command command, Fragment fragment, int containerId, string tag)
        {
            Ops.Add((command, fragment ?? throw new ArgumentNullException(nameof(fragment)), containerId, tag, FragmentState.Resumed));
            return this;
        }

        private int Commit(bool async)
        {
            if (_committed)
            {
                throw new InvalidOperationException("commit already called");
            }

            _committed = true;
            if (async)
            {
                _manager.Enqueue(this);
            }
            else
            {
                _manager.ExecuteNow(this);
            }

            return IsAddToBackStack ? _manager.BackStackEntryCount : -1;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<Fragment> _active = new List<Fragment>();
        private readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
        private readonly List<FragmentTransaction> _pending = new List<FragmentTransaction>();
        private FragmentState _state;
        private int _executing;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            _activity = activity;
            ParentFragment = parent;
            _state = parent?.State ?? FragmentState.Initializing;
        }

        /// <summary>The added fragments, in the order they were added.</summary>
        public IList<Fragment> Fragments => _added.ToList();

        public int BackStackEntryCount => _backStack.Count;

        /// <summary>The name of back stack entry {index} (stand-in: Android returns an IBackStackEntry).</summary>
        public string GetBackStackEntryName(int index) => _backStack[index].Name;

        internal Fragment ParentFragment { get; }

        private FragmentActivity Activity => _activity ?? ParentFragment?.Activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => _added.LastOrDefault(f => f.Id == id) ?? _active.LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => tag == null ? null : _added.LastOrDefault(f => f.Tag == tag) ?? _active.LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions()
        {
            // A nested call made while a transaction is running returns false here and does
            // nothing (ExecuteNow then runs its transaction anyway); AndroidX throws
            // IllegalStateException because the FragmentManager is already executing transactions.
            if (_executing > 0)
            {
                return false;
            }

            var any = false;
            while (_pending.Count > 0)
            {
                var transaction = _pending[0];
                _pending.RemoveAt(0);
                Execute(transaction);
                any = true;
            }

            return any;
        }

        public void PopBackStack() => PopBackStack(null, 0);

        public void PopBackStack(string name, int flags) => Looper.MainLooper.Post(() => PopBackStackImmediate(name, flags));

        public bool PopBackStackImmediate() => PopBackStackImmediate(null, 0);

        /// <summary>Pops the entries above the last entry named name (and that entry too with PopBackStackFlags.Inclusive).</summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            var inclusive = (flags & (int)Android.App.PopBackStackFlags.Inclusive) != 0;
            int index;
            if (name == null)
            {
                index = inclusive ? 0 : _backStack.Count - 1;
            }
            else
            {
                index = _backStack.FindLastIndex(t => t.Name == name);
                if (index < 0)
                {
                    return false;
                }

                if (inclusive)
                {
                    while (index > 0 && _backStack[index - 1].Name == name)
                    {
                        index--;
                    }
                }
                else
                {
                    index++;
                }
            }

            if (index < 0 || index >= _backStack.Count)
            {
                return false;
            }

            var popped = _backStack.Skip(index).Reverse().ToList();
            _backStack.RemoveRange(index, _backStack.Count - index);
            var touched = new List<Fragment>();
            foreach (var transaction in popped)
            {
                foreach (var op in Enumerable.Reverse(transaction.Ops))
                {
                    op.Fragment.BackStackNesting--;
                    touched.Add(op.Fragment);
                    if (op.Command == FragmentTransaction.Command.Add)
                    {
                        RemoveFragment(op.Fragment);
                    }
                    else if (op.Command == FragmentTransaction.Command.Remove)
                    {
                        AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                    }
                }
            }

            MoveAll(touched);
            return true;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            _pending.Add(transaction);
            Looper.MainLooper.Post(() => ExecutePendingTransactions());
        }

        internal void ExecuteNow(FragmentTransaction transaction)
        {
            ExecutePendingTransactions();
            Execute(transaction);
        }

        /// <summary>Brings the fragments to the host's state (activity, or parent fragment for a child manager).</summary>
        internal void DispatchState(FragmentState state)
        {
            _state = state;
            if (state >= FragmentState.Created)
            {
                ExecutePendingTransactions();
            }

            MoveAll(_active.ToList());
        }

        /// <summary>A &lt;fragment&gt; met by the inflater: attached, created and given its view at once.</summary>
        internal View AddFromLayout(Fragment fragment, int id, string tag, ViewGroup parent)
        {
            var existing = _active.FirstOrDefault(f => f.FromLayout && f.Id == id && f.GetType() == fragment.GetType());
            if (existing != null)
            {
                fragment = existing;
            }
            else
            {
                fragment.FromLayout = true;
                AddFragment(fragment, id, tag);
            }

            while (fragment.State < FragmentState.Created)
            {
                StepUp(fragment);
            }

            if (fragment.View == null)
            {
                CreateView(fragment, parent, false);
            }

            var view = fragment.View ?? new FrameLayout(Activity);
            if (view.Id == 0)
            {
                view.Id = id;
            }

            return view;
        }

        internal void DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var fragment in _added.ToList())
            {
                if (fragment.State >= FragmentState.Created && fragment.IsMenuVisible)
                {
                    if (fragment.HasOptionsMenu)
                    {
                        fragment.OnCreateOptionsMenu(menu, inflater);
                        fragment.OnPrepareOptionsMenu(menu);
                    }

                    fragment.ChildManagerOrNull?.DispatchCreateOptionsMenu(menu, inflater);
                }
            }
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item)
        {
            foreach (var fragment in _added.ToList())
            {
                if (fragment.State >= FragmentState.Created && fragment.IsMenuVisible)
                {
                    if ((fragment.HasOptionsMenu && fragment.OnOptionsItemSelected(item))
                        || fragment.ChildManagerOrNull?.DispatchOptionsItemSelected(item) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void Execute(FragmentTransaction transaction)
        {
            _executing++;
            try
            {
                var expanded = new List<(FragmentTransaction.Command, Fragment, int, string, FragmentState)>();
                foreach (var op in transaction.Ops)
                {
                    switch (op.Command)
                    {
                        case FragmentTransaction.Command.Replace:
                            foreach (var old in _added.Where(f => f.Id == op.ContainerId && f != op.Fragment).ToList())
                            {
                                RemoveFragment(old);
                                expanded.Add((FragmentTransaction.Command.Remove, old, old.Id, old.Tag, op.MaxState));
                            }

                            AddFragment(op.Fragment, op.ContainerId, op.Tag);
                            expanded.Add((FragmentTransaction.Command.Add, op.Fragment, op.ContainerId, op.Tag, op.MaxState));
                            break;
                        case FragmentTransaction.Command.Add:
                            AddFragment(op.Fragment, op.ContainerId, op.Tag);
                            expanded.Add(op);
                            break;
                        case FragmentTransaction.Command.Remove:
                            RemoveFragment(op.Fragment);
                            expanded.Add(op);
                            break;
                        case FragmentTransaction.Command.MaxState:
                            op.Fragment.MaxState = op.MaxState;
                            break;
                    }
                }

                transaction.Ops.Clear();
                transaction.Ops.AddRange(expanded);
                if (transaction.IsAddToBackStack)
                {
                    foreach (var op in expanded)
                    {
                        op.Item2.BackStackNesting++;
                    }

                    _backStack.Add(transaction);
                }

                MoveAll(expanded.Select(o => o.Item2).Concat(_active).Distinct().ToList());
            }
            finally
            {
                _executing--;
            }
        }

        private void AddFragment(Fragment fragment, int containerId, string tag)
        {
            if (fragment.Manager != null && fragment.Manager != this)
            {
                throw new InvalidOperationException($"Fragment {fragment} is already added to another fragment manager.");
            }

            fragment.Manager = this;
            fragment.Id = containerId;
            fragment.Tag = tag ?? fragment.Tag;
            fragment.Added = true;
            fragment.IsRemoving = false;
            if (!_added.Contains(fragment))
            {
                _added.Add(fragment);
            }

            if (!_active.Contains(fragment))
            {
                _active.Add(fragment);
            }
        }

        private void RemoveFragment(Fragment fragment)
        {
            _added.Remove(fragment);
            fragment.Added = false;
            fragment.IsRemoving = true;
        }

        private FragmentState TargetState(Fragment fragment)
        {
            if (!fragment.Added)
            {
                return fragment.BackStackNesting > 0 ? FragmentState.Created : FragmentState.Initializing;
            }

            return (FragmentState)Math.Min((int)_state, (int)fragment.MaxState);
        }

        /// <summary>Moves the fragments going down first (their views leave the container), then those going up.</summary>
        private void MoveAll(List<Fragment> fragments)
        {
            var menuChanged = false;
            foreach (var down in new[] { true, false })
            {
                foreach (var fragment in fragments)
                {
                    var target = TargetState(fragment);
                    if (down ? fragment.State > target : fragment.State < target)
                    {
                        menuChanged |= fragment.HasOptionsMenu;
                        while (fragment.State != target)
                        {
                            if (fragment.State < target)
                            {
                                StepUp(fragment);
                            }
                            else
                            {
                                StepDown(fragment);
                            }
                        }
                    }

                    if (fragment.State == FragmentState.Initializing && !fragment.Added && fragment.BackStackNesting <= 0)
                    {
                        _active.Remove(fragment);
                        fragment.Manager = null;
                    }
                }
            }

            if (menuChanged)
            {
                Activity?.InvalidateOptionsMenu();
            }
        }

        private void StepUp(Fragment fragment)
        {
            switch (fragment.State)
            {
                case FragmentState.Initializing:
                    fragment.Activity = Activity;
                    fragment.Manager = this;
                    fragment.OnAttach(Activity);
                    // Every lifecycle callback in this stub gets a null Bundle, because it keeps
                    // no saved state; AndroidX passes the saved bundle when a fragment is
                    // restored.
                    fragment.OnCreate(null);
                    fragment.State = FragmentState.Created;
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Created);
                    break;
                case FragmentState.Created:
                    if (fragment.View == null)
                    {
                        CreateView(fragment, FindContainer(fragment), true);
                    }

                    fragment.OnActivityCreated(null);
                    fragment.State = FragmentState.ViewCreated;
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.ViewCreated);
                    break;
                case FragmentState.ViewCreated:
                    fragment.OnStart();
                    fragment.State = FragmentState.Started;
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Started);
                    break;
                case FragmentState.Started:
                    fragment.OnResume();
                    fragment.State = FragmentState.Resumed;
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Resumed);
                    break;
            }
        }

        private void StepDown(Fragment fragment)
        {
            switch (fragment.State)
            {
                case FragmentState.Resumed:
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Started);
                    fragment.OnPause();
                    fragment.State = FragmentState.Started;
                    break;
                case FragmentState.Started:
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.ViewCreated);
                    fragment.OnStop();
                    fragment.State = FragmentState.ViewCreated;
                    break;
                case FragmentState.ViewCreated:
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Created);
                    fragment.OnDestroyView();
                    if (fragment.View?.Parent is ViewGroup container && !fragment.FromLayout)
                    {
                        container.RemoveView(fragment.View);
                    }

                    fragment.View = null;
                    fragment.State = FragmentState.Created;
                    break;
                case FragmentState.Created:
                    fragment.ChildManagerOrNull?.DispatchState(FragmentState.Initializing);
                    fragment.OnDestroy();
                    fragment.OnDetach();
                    fragment.Activity = null;
                    fragment.State = FragmentState.Initializing;
                    break;
            }
        }

        private ViewGroup FindContainer(Fragment fragment)
        {
            if (fragment.Id == 0 || fragment.FromLayout)
            {
                return null;
            }

            var root = ParentFragment != null ? ParentFragment.View : Activity?.Window.DecorView;
            return root?.FindViewById(fragment.Id) as ViewGroup
                ?? throw new ArgumentException($"No view found for id 0x{fragment.Id:x8} ({Android.StandIn.ResourceRegistry.GetIdName(fragment.Id)}) for fragment {fragment}");
        }

        private void CreateView(Fragment fragment, ViewGroup container, bool addToContainer)
        {
            var inflater = LayoutInflater.From(Activity).CloneFor(fragment.ChildFragmentManager);
            var view = fragment.OnCreateView(inflater, container, null);
            fragment.View = view;
            if (view != null)
            {
                if (addToContainer && container != null)
                {
                    container.AddView(view);
                }

                fragment.OnViewCreated(view, null);
            }
        }
    }

    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorResumeOnlyCurrentFragment = 1;
        public const int BehaviorSetUserVisibleHint = 0;

        private readonly FragmentManager _fragmentManager;
        private readonly int _behavior;
        private FragmentTransaction _transaction;
        private Fragment _primary;

        protected FragmentPagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint)
        {
        }

        protected FragmentPagerAdapter(FragmentManager fm, int behavior)
        {
            _fragmentManager = fm;
            _behavior = behavior;
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _transaction ??= _fragmentManager.BeginTransaction();
            var name = $"android:switcher:{container.Id}:{GetItemId(position)}";
            // A fragment found by its tag is reused as it is; AndroidX also calls Attach on it in
            // the transaction, and this stub has no Attach or Detach.
            var fragment = _fragmentManager.FindFragmentByTag(name);
            if (fragment == null)
            {
                fragment = GetItem(position);
                _transaction.Add(container.Id, fragment, name);
            }

            if (fragment != _primary)
            {
                // With BehaviorSetUserVisibleHint, this stub only changes menu visibility;
                // AndroidX also calls SetUserVisibleHint(false), which this Fragment does not
                // have.
                fragment.SetMenuVisibility(false);
                if (_behavior == BehaviorResumeOnlyCurrentFragment)
                {
                    _transaction.SetMaxState(fragment, FragmentState.Started);
                }
            }

            return fragment;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var fragment = (Fragment)@object;
            if (fragment != _primary)
            {
                _transaction ??= _fragmentManager.BeginTransaction();
                if (_primary != null)
                {
                    _primary.SetMenuVisibility(false);
                    if (_behavior == BehaviorResumeOnlyCurrentFragment)
                    {
                        _transaction.SetMaxState(_primary, FragmentState.Started);
                    }
                }

                // With BehaviorSetUserVisibleHint, AndroidX also calls SetUserVisibleHint on the
                // old and new primary fragments; here only menu visibility changes.
                fragment.SetMenuVisibility(true);
                if (_behavior == BehaviorResumeOnlyCurrentFragment)
                {
                    _transaction.SetMaxState(fragment, FragmentState.Resumed);
                }

                _primary = fragment;
            }
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction != null)
            {
                var transaction = _transaction;
                _transaction = null;
                transaction.CommitNowAllowingStateLoss();
            }
        }

        internal override View ViewOf(Java.Lang.Object @object) => (@object as Fragment)?.View;
    }
}
