/*
 * Boots the Android process. OnCreate registers the app for activity lifecycle callbacks, installs
 * crash handlers, builds the static ObjectProvider, sets up logging, and then initializes the
 * database and the project manager's folders. SetupLogging and Initialize both read
 * ObjectProvider, so it must be built first. The callbacks keep the current-activity plugin and
 * the UI-thread dispatcher on the latest created or resumed activity, and they flush the file log
 * when an activity stops.
 */
using System;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using AlnoNo.Core.Logging;
using AlnoNo.Droid.Database;
using AlnoNo.Droid.Fragments;
using AlnoNo.Services;
using AlnoNo.Database;
using AlnoNo.ViewModels.Projects;

using Plugin.Permissions;
using Plugin.CurrentActivity;
using Plugin.BLE.Abstractions;

using AlnoNo.Components;
using AlnoNo.Logging;
using AlnoNo.Core.Components;

namespace AlnoNo.Droid
{
    [global::Android.App.ApplicationAttribute]
    public class App : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
    {
        private Core.Logging.ILogger _logger;

        public App()
        {
        }

        protected App(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public static ObjectProvider ObjectProvider { get; private set; }

        public override void OnCreate()
        {
            base.OnCreate();

            RegisterActivityLifecycleCallbacks(this);

            // The handlers are registered before any service is built, so exceptions from the
            // later setup steps already reach the crash reporter.
            InitializeCrashHandler();

            ObjectProvider = new ObjectProvider();
            SetupLogging();
            Initialize(ObjectProvider);
        }

        public void SetupLogging()
        {
            // Enum.GetName returns null for an SDK level with no named member, and then the header
            // reads just "System: ".
            var sdkName = Enum.GetName(typeof(BuildVersionCodes), Build.VERSION.SdkInt);

            LoggerFileOutput.Init("System: " + sdkName);

            _logger = ObjectProvider.LogManager.Value.GetLog("D:\\work\\Calberix\\xAlnoNo\\src\\PriteRio\\Droid\\App.cs");
            _logger.Trace($"MainThreadId: {Thread.CurrentThread.ManagedThreadId}");

            // Sends the BLE Trace output to this logger, tagged with the calling thread's id. The
            // lambda reads _logger only when it runs.
            Trace.TraceImplementation = new Action<string, object[]>((format, @params) =>
            {
                _logger.Trace($"AppBluetooth {format} (ThreadId: {Thread.CurrentThread.ManagedThreadId})", @params);
            });
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        private void Initialize(ObjectProvider objectProvider)
        {
            InitializeDatabase(objectProvider);

            InitializeProjectManager(objectProvider);
        }

        private void InitializeDatabase(ObjectProvider objectProvider)
        {
            var databaseEngine = objectProvider.DatabaseEngine.Value;
            databaseEngine.Initialize();
        }

        private void InitializeProjectManager(ObjectProvider objectProvider)
        {
            Java.IO.File importFolder;
            Java.IO.File exportFolder;

            // Below Android 10 the folders are in public external storage. From Android 10 on, the
            // app-specific external files directory is used.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {
                importFolder = Android.OS.Environment.GetExternalStoragePublicDirectory("Calberix/TimeSwitch/Import");
                exportFolder = Android.OS.Environment.GetExternalStoragePublicDirectory("Calberix/TimeSwitch/Export");
            }
            else
            {
                importFolder = this.GetExternalFilesDir("Import");
                exportFolder = this.GetExternalFilesDir("Export");
            }

            var projectManager = objectProvider.ProjectManager.Value;
            // GetExternalFilesDir can return null when storage is unavailable, so the project
            // manager may receive null paths.
            projectManager.SetExportFolder(exportFolder?.AbsolutePath);
            projectManager.SetImportFolder(importFolder?.AbsolutePath);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // The reference is set on both creation and resume, so returning to an earlier
            // activity points the plugin and the UI dispatcher back at it.
            CrossCurrentActivity.Current.Activity = activity;

            Device.RunOnUIThread = action => activity.RunOnUiThread(action);
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;

            Device.RunOnUIThread = action => activity.RunOnUiThread(action);
        }

        public void OnActivityDestroyed(Activity activity) { }

        public void OnActivityPaused(Activity activity) { }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityStarted(Activity activity) { }

        public void OnActivityStopped(Activity activity)
        {
            // Flushes the file log each time an activity stops, for example when the app goes to
            // the background.
            LoggerFileOutput.Flush();
        }

        private void InitializeCrashHandler()
        {
            // Uses the external files directory, or internal app storage when that directory is
            // null.
            ApplicationCrashReporter.Path = Android.App.Application.Context.GetExternalFilesDir(null)?.AbsolutePath ?? Android.App.Application.Context.FilesDir.AbsolutePath;

            // The as-cast gives null if the thrown object is not an Exception. The next hook
            // covers exceptions raised through the Android runtime.
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => ApplicationCrashReporter.RuntimeHandler(sender, args.ExceptionObject as Exception);
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) => ApplicationCrashReporter.NativeHandler(sender, args.Exception);
        }
    }
}
