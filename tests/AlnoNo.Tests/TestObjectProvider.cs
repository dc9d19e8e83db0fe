/*
 * Builds an object provider for tests: the base's platform service slots are filled with doubles,
 * and the database lives under a data subfolder of a new temporary folder, with import and export
 * folders beside it. Dialogs, toasts and navigations go into public lists that tests assert on,
 * and question dialogs answer with a preset result. Dispose deletes the whole temporary folder, so
 * each instance has to be disposed to leave nothing behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AlnoNo.Core.Ble;
using AlnoNo.Database;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.Views;

namespace AlnoNo.Tests
{
    /// <summary>
    /// The shared wiring of ObjectProviderBase with the platform services played by recording doubles
    /// and the data under a fresh temporary folder.
    /// </summary>
    public class TestObjectProvider : ObjectProviderBase, IDisposable
    {
        public TestObjectProvider()
        {
            // no UI thread here: the view models' UI work runs at once (a host run before may have set it)
            AlnoNo.Core.Components.Device.RunOnUIThread = action => action();
            // CreateTempSubdirectory makes a new, uniquely named folder under the system temp
            // path, so separate providers don't share data.
            Folder = Directory.CreateTempSubdirectory("priterio").FullName;
            // Lazy, so the data folder is created only when the database system is first
            // requested, in the FolderDatabaseSystem constructor.
            DatabaseSystem = new Lazy<IDatabaseSystem>(() => new FolderDatabaseSystem(Path.Combine(Folder, "data")));
            I18N = new Lazy<II18NService>(() => new KeyI18NService());
            // Both lazies return the public instances exposed below, so a test reads the very
            // doubles the code under test used.
            ViewService = new Lazy<IViewService>(() => Views);
            NavigationService = new Lazy<INavigationService>(() => Navigation);
            FileSystemPermissions = new Lazy<IFileSystemPermissions>(() => new GrantedPermissions());
            BlePermissions = new Lazy<IBlePermissions>(() => new GrantedPermissions());
            FileShareService = new Lazy<IFileShareService>(() => new RecordingShare());
            // Runs after the slots above are set, so anything the engine draws from them gets the
            // doubles.
            DatabaseEngine.Value.Initialize();
            ProjectManager.Value.SetImportFolder(Path.Combine(Folder, "import"));
            ProjectManager.Value.SetExportFolder(Path.Combine(Folder, "export"));
        }

        public string Folder { get; }

        public RecordingViewService Views { get; } = new RecordingViewService();

        public RecordingNavigation Navigation { get; } = new RecordingNavigation();

        public void Dispose()
        {
            // The recursive delete removes the data, import and export folders with everything in
            // them.
            Directory.Delete(Folder, true);
        }

        private class FolderDatabaseSystem : IDatabaseSystem
        {
            public FolderDatabaseSystem(string location)
            {
                Location = Directory.CreateDirectory(location).FullName;
            }

            public string Location { get; }

            public string GetDatabaseFullPath(string databaseFilename) => Path.Combine(Location, databaseFilename);
        }

        private class KeyI18NService : II18NService
        {
            public string Get(string key) => key;

            /// <summary>
            /// Echoes the key and appends the arguments, e.g. key "a.b" with args 3 and "x" gives
            /// "a.b:3,x", so tests match text without translations.
            /// </summary>
            public string GetFormat(string key, params object[] args) => args.Length == 0 ? key : key + ":" + string.Join(",", args);

            public Exception CreateException(string key, params object[] args) => new Exception(GetFormat(key, args));
        }

        private class GrantedPermissions : IFileSystemPermissions, IBlePermissions
        {
            /// <summary>
            /// Checks and requests both succeed at once, so no prompt appears.
            /// </summary>
            public Task<bool> CheckPermissionStatusAsync() => Task.FromResult(true);

            public Task<bool> RequestPermissionAsync() => Task.FromResult(true);
        }

        private class RecordingShare : IFileShareService
        {
            public void ShareLocalFiles(IList<string> paths, string title = "", object view = null)
            {
            }
        }

        public class RecordingViewService : ViewServiceBase
        {
            public RecordingViewService() : base(new KeyI18NService())
            {
            }

            public List<string> Toasts { get; } = new List<string>();

            public List<string> Dialogs { get; } = new List<string>();

            /// <summary>
            /// The result every question dialog returns; a test sets it to Negative to take the
            /// declining branch.
            /// </summary>
            public ButtonResult Answer { get; set; } = ButtonResult.Positive;

            public override Task<DateTime?> PickDateAsync(DatePickerViewModel datePickerViewModel) => Task.FromResult<DateTime?>(null);

            public override Task<IReadOnlyList<object>> PickValueAsync(ValuePickerViewModel valuePickerViewModel) => Task.FromResult<IReadOnlyList<object>>(null);

            public override Task<ButtonResult> QuestionAsync(QuestionViewModel questionViewModel)
            {
                Dialogs.Add(questionViewModel.Question);
                return Task.FromResult(Answer);
            }

            public override Task<ButtonResult> MessageAsync(MessageViewModel messageViewModel)
            {
                Dialogs.Add(messageViewModel.Message);
                // Message dialogs resolve Negative whatever Answer holds.
                return Task.FromResult(ButtonResult.Negative);
            }

            public override Task<string> PickTextAsync(InputViewModel inputViewModel) => Task.FromResult<string>(null);

            /// <summary>
            /// The text is trimmed before it is stored, so assertions need no surrounding
            /// whitespace.
            /// </summary>
            protected override void ShowToast(ToastPosition position, ToastDuration duration, string text) => Toasts.Add(text.Trim());
        }

        public class RecordingNavigation : INavigationService
        {
            public List<NavigationId> Visited { get; } = new List<NavigationId>();

            /// <summary>
            /// The overloads only record the id; onFinished and onInitialize are never invoked.
            /// </summary>
            public void NavigateTo(NavigationId navigationId) => Visited.Add(navigationId);

            public void NavigateTo(NavigationId navigationId, Action onFinished) => Visited.Add(navigationId);

            public void NavigateTo<TView>(NavigationId navigationId, Action<TView> onInitialize, Action<TView> onFinished = null) where TView : class, IView
                => Visited.Add(navigationId);

            public void Close(Guid uid, CloseBehaviour closeBehaviour)
            {
            }
        }
    }
}
