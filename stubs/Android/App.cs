// Stand-in for the Android API (not drawn): Android.App. Activities are created and driven by
// Android.StandIn.HostRuntime; dialogs are view trees that HostUi lists while they are showing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;

namespace Android.App
{
    public enum PopBackStackFlags
    {
        None = 0,
        Inclusive = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }

        public string Label { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public string Theme { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataHost { get; set; }

        public string DataMimeType { get; set; }

        public string[] DataMimeTypes { get; set; }

        [Obsolete]
        public string[] DataPathPatterns { get; set; }

        public string[] DataSchemes { get; set; }
    }

    public class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base(null)
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(null)
        {
        }

        /// <summary>The running application (set by HostRuntime.CreateApplication).</summary>
        public static Context Context { get; internal set; }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> action)
        {
            foreach (var callback in _callbacks.ToList())
            {
                action(callback);
            }
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
        }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() : base(null)
        {
        }
    }

    public enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public class Activity : ContextThemeWrapper
    {
        private readonly Window _window;
        private MenuBuilder _optionsMenu;
        private bool _menuDirty = true;
        private bool _menuBuildPosted;

        public Activity() : base(null, 0)
        {
            // The decor view itself carries the content id, so unlike Android's window there is no
            // separate decor around the content frame.
            _window = new Window(new FrameLayout(this) { Id = Android.Resource.Id.Content });
        }

        public Intent Intent { get; set; }

        public Application Application => Application.Context as Application;

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => State == ActivityState.Destroyed;

        /// <summary>Where HostRuntime has brought this activity in its lifecycle.</summary>
        public ActivityState State { get; internal set; }

        public Window Window => _window;

        public View CurrentFocus { get; internal set; }

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public virtual void OnBackPressed() => Finish();

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>The menu is built again on the UI thread (and whenever the host asks for it).</summary>
        public void InvalidateOptionsMenu()
        {
            _menuDirty = true;
            if (!_menuBuildPosted)
            {
                _menuBuildPosted = true;
                Looper.MainLooper.Post(() =>
                {
                    _menuBuildPosted = false;
                    if (State == ActivityState.Resumed && _menuDirty)
                    {
                        GetOptionsMenu();
                    }
                });
            }
        }

        public void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)_window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, decor, true);
        }

        public void SetContentView(View view)
        {
            var decor = (ViewGroup)_window.DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public View FindViewById(int id) => _window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id)
            where T : View
        {
            return _window.DecorView.FindViewById<T>(id);
        }

        public void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                HostRuntime.RequestFinish(this);
            }
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            // nonRoot is ignored and true is always returned, while Android returns false when the
            // activity is not the task root and nonRoot is false.
            HostRuntime.IsInBackground = true;
            return true;
        }

        public override void StartActivity(Intent intent) => HostRuntime.RequestStartActivity(this, intent, false);

        public bool StartActivityIfNeeded(Intent intent, int requestCode)
        {
            // requestCode is ignored and true is always returned, whereas Android returns false
            // when the intent resolves to the activity already on top.
            HostRuntime.RequestStartActivity(this, intent, true);
            return true;
        }

        /// <summary>Runs the action now on the UI thread, else posts it to the main looper.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
            Application?.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnResume()
        {
            Application?.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPause()
        {
            Application?.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application?.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application?.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual bool OnPrepareOptionsPanel(View view, IMenu menu) => OnPrepareOptionsMenu(menu);

        // Lifecycle steps HostRuntime drives (Android's performCreate ...).

        internal virtual void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            State = ActivityState.Created;
        }

        internal virtual void PerformStart()
        {
            OnStart();
            State = ActivityState.Started;
        }

        internal void PerformPostCreate(Bundle savedInstanceState) => OnPostCreate(savedInstanceState);

        internal virtual void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
            _window.DecorView.DispatchAttached(true);
            InvalidateOptionsMenu();
        }

        internal virtual void PerformPause()
        {
            OnPause();
            State = ActivityState.Paused;
        }

        internal virtual void PerformStop()
        {
            OnStop();
            State = ActivityState.Stopped;
        }

        internal virtual void PerformDestroy()
        {
            OnDestroy();
            State = ActivityState.Destroyed;
            _window.DecorView.DispatchAttached(false);
        }

        internal void PerformNewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }

        /// <summary>The options menu as the action bar would show it (built again after InvalidateOptionsMenu).</summary>
        internal MenuBuilder GetOptionsMenu()
        {
            if (_menuDirty || _optionsMenu == null)
            {
                _menuDirty = false;
                _optionsMenu = new MenuBuilder(this);
                if (OnCreateOptionsMenu(_optionsMenu))
                {
                    DispatchCreateOptionsMenu(_optionsMenu, MenuInflater);
                }

                // OnPrepareOptionsMenu runs only when the menu is rebuilt, while Android calls it
                // each time the menu is about to be shown.
                OnPrepareOptionsPanel(null, _optionsMenu);
            }

            return _optionsMenu;
        }

        internal virtual void DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        /// <summary>Android's onMenuItemSelected: the activity first, then its fragments.</summary>
        internal virtual bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Neutral = -3,
        Positive = -1,
    }

    /// <summary>A dialog: its Window.DecorView holds its views; HostUi.Dialogs lists it while it shows.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private bool _created;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// themeResId is ignored and Context is the given context, whereas Android wraps it in a
        /// ContextThemeWrapper for the dialog's theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(new FrameLayout(context));
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        /// <summary>The title set with SetTitle (stand-in: for the host to show).</summary>
        public string Title { get; private set; }

        /// <summary>Whether back cancels the dialog (stand-in: for the host).</summary>
        public bool Cancelable { get; private set; } = true;

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        public event EventHandler ShowEvent;

        public virtual void SetTitle(string title) => Title = title;

        public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// The flag is dropped; on Android it decides whether a touch outside the window cancels
        /// the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public virtual void SetContentView(View view)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id)
            where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }

            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }

            OnStart();
            IsShowing = true;
            Window.DecorView.DispatchAttached(true);
            HostUi.AddDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            HostUi.RemoveDialog(this);
            Window.DecorView.DispatchAttached(false);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (IsShowing)
            {
                CancelEvent?.Invoke(this, EventArgs.Empty);
            }

            Dismiss();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }
    }

    /// <summary>
    /// An alert dialog. Its views are a title and message TextView, the custom view, one TextView per item and
    /// one Button per button: the host taps them like any view (GetButton((int)DialogButtonType.Positive).PerformClick()).
    /// </summary>
    public class AlertDialog : Dialog
    {
        private readonly LinearLayout _root;
        private readonly TextView _message;
        private readonly FrameLayout _custom;
        private readonly LinearLayout _items;
        private readonly LinearLayout _buttons;
        private readonly Dictionary<int, Button> _buttonViews = new Dictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
            _root = new LinearLayout(context);
            _message = new TextView(context) { Visibility = ViewStates.Gone };
            _custom = new FrameLayout(context);
            _items = new LinearLayout(context);
            _buttons = new LinearLayout(context);
            _root.AddView(_message);
            _root.AddView(_custom);
            _root.AddView(_items);
            _root.AddView(_buttons);
            base.SetContentView(_root);
        }

        /// <summary>The message (stand-in: for the host to show).</summary>
        public string Message => _message.Text;

        /// <summary>The list items (stand-in: for the host to show).</summary>
        public IReadOnlyList<string> Items => Enumerable.Range(0, _items.ChildCount).Select(i => ((TextView)_items.GetChildAt(i)).Text).ToList();

        public void SetMessage(string message)
        {
            _message.Text = message;
            _message.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetView(View view)
        {
            _custom.RemoveAllViews();
            if (view != null)
            {
                _custom.AddView(view);
            }
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            if (!_buttonViews.TryGetValue(whichButton, out var button))
            {
                _buttonViews[whichButton] = button = new Button(Context);
                _buttons.AddView(button);
            }

            button.Text = text;
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            };
        }

        public Button GetButton(int whichButton) => _buttonViews.TryGetValue(whichButton, out var button) ? button : null;

        /// <summary>Picks list item {index} as a tap on it would (stand-in: host input).</summary>
        public void ChooseItem(int index) => ((View)_items.GetChildAt(index)).PerformClick();

        internal void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            _items.RemoveAllViews();
            for (var i = 0; i < items.Length; i++)
            {
                var which = i;
                var item = new TextView(Context) { Text = items[i], Clickable = true };
                item.Click += (s, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                _items.AddView(item);
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly List<Action<AlertDialog>> _steps = new List<Action<AlertDialog>>();

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));

            public Builder SetTitle(int titleId) => SetTitle(_context.GetString(titleId));

            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));

            public Builder SetMessage(int messageId) => SetMessage(_context.GetString(messageId));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Positive, text, handler));

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.GetString(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Negative, text, handler));

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(_context.GetString(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Neutral, text, handler));

            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(_context.GetString(textId), handler);

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetItems(items, handler));

            public Builder SetView(View view) => Step(d => d.SetView(view));

            public Builder SetView(int layoutResId) => Step(d => d.SetView(LayoutInflater.From(_context).Inflate(layoutResId, null)));

            public Builder SetCancelable(bool cancelable) => Step(d => d.SetCancelable(cancelable));

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                foreach (var step in _steps)
                {
                    step(dialog);
                }

                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            private Builder Step(Action<AlertDialog> step)
            {
                _steps.Add(step);
                return this;
            }
        }
    }
}
