/*
 * Receives files that other apps share with or open in this app, turns the incoming intent into an
 * ImportEnumerator over its URIs, and shows the import screen for the first entry. OnCreate
 * fetches the shared view model, builds the enumerator, sets the layout, and opens
 * ImportProjectFragment only on a fresh start. It then rewinds the enumerator and advances it
 * once, so the first name and model feed ViewModel.Update. When the fragment accepts, this
 * activity finishes and MainActivity is brought to the front. Back and Up both abandon the import
 * by sending the task to the background and finishing.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Fragments.Project.Import;
using AlnoNo.Services;
using AlnoNo.ViewModels.Projects;
using AlnoNo.Views;

namespace AlnoNo.Droid.Activities
{
    // One filter matches view and edit actions by MIME type. Two more match .arp paths, one with
    // no MIME type and one with any. The path patterns differ only in how many dot-separated
    // pieces precede .arp. The last filter accepts single-item sends of any type.
    [IntentFilter(
        new[] { Intent.ActionView, Intent.ActionEdit },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataMimeTypes = new[] {
            "application/arp",
            "application/x-arp",
            "application/arp+xml",
            "application/octet-stream",
            "text/arp",
            "text/arp+xml",
            "text/xml+arp",
            "text/html",
            "text/plain"
        },
        DataSchemes = new[] { "file", "http", "https", "content" }
    )]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
#pragma warning disable CS0612 // 型またはメンバーが旧型式です
        DataPathPatterns = new[]{
            @".*\..*\..*\..*\.arp",
            @".*\..*\..*\.arp",
            @".*\..*\.arp",
            @".*\.arp"
        },
#pragma warning restore CS0612 // 型またはメンバーが旧型式です
        DataSchemes = new[] { "file", "http", "https", "content" }, DataHost = "*")]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
#pragma warning disable CS0612 // 型またはメンバーが旧型式です
        DataPathPatterns = new[]{
            @".*\..*\..*\..*\.arp",
            @".*\..*\..*\.arp",
            @".*\..*\.arp",
            @".*\.arp"
        },
#pragma warning restore CS0612 // 型またはメンバーが旧型式です
        DataSchemes = new[] { "file", "http", "https", "content" }, DataHost = "*", DataMimeType = "*/*")]
    [IntentFilter(
        new[] { Intent.ActionSend },
        Categories = new[] { Intent.CategoryDefault },
        DataMimeType = "*/*")]
    [Activity(Label = "@string/action_import",
              Theme = "@style/AlphaTheme.Launcher",
              ScreenOrientation = ScreenOrientation.Portrait,
              LaunchMode = LaunchMode.SingleTask,
              NoHistory = true,
              Icon = "@mipmap/ic_launcher",
              WindowSoftInputMode = SoftInput.AdjustNothing)]
    public class ImportActivity : ActivityBase,
        IView<ImportProjectViewModel>
    {
        // Taken from the shared object provider, not created per activity.
        public ImportProjectViewModel ViewModel { get; private set; }

        // Built in OnCreate from the launching intent's URIs and read right after to fill the view
        // model.
        protected ImportEnumerator Importer { get; private set; }

        //
        //Activity Methods
        //

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ViewModel = App.ObjectProvider.ImportProjectViewModel.Value;

            base.OnCreate(savedInstanceState);

            Importer = PrepareImportUris();

            SetContentView(Resource.Layout.ImportActivity);
            SetupToolbar();

            // A null bundle means a first creation. After recreation the system restores the
            // fragment itself, so navigating again would stack a second copy.
            if (savedInstanceState is null)
            {
                NavigationService.NavigateTo<ImportProjectFragment>(NavigationId.Init, view =>
                {
                    view.ViewModel.NavigationUid = Uid;
                    // Accepting the import leaves this screen and hands control to MainActivity.
                    view.ViewModel.WhenAccepted = () =>
                    {
                        InvokeMainActivity();
                        return true;
                    };
                });
            }

            // Reset followed by one MoveNext positions the enumerator on the first URI. MoveNext's
            // result is not checked, so with no URIs the fallbacks on the next line apply.
            Importer.Reset();
            Importer.MoveNext();

            // A missing name becomes the unknown_project_name string and a missing model becomes
            // an empty DranebexModel.
            ViewModel.Update(Importer.CurrentName ?? this.GetFormat(Resource.String.unknown_project_name), Importer.CurrentModel ?? new DranebexModel(), true);

            ViewModel.OnViewCreated();
        }

        protected override void OnDestroy()
        {
            ViewModel.OnViewDestroyed();
            base.OnDestroy();
        }

        // The activity is already finishing after Abort, and false is returned to the framework.
        public override bool OnSupportNavigateUp()
        {
            NavigationService.OnLeave();

            Abort();

            return false;
        }

        // base.OnBackPressed is not called. Abort does the leaving instead.
        public override void OnBackPressed()
        {
            NavigationService.OnLeave();

            Abort();
        }

        // Send reads one URI from EXTRA_STREAM, and send-multiple keeps only the list entries that
        // are URIs. View, edit and any other action use Intent.Data. If nothing is found, uris
        // stays null and is passed to ImportEnumerator as null.
        private ImportEnumerator PrepareImportUris()
        {
            IList<Android.Net.Uri> uris = null;
            var action = Intent?.Action;
            switch (action)
            {
                case Intent.ActionSend:
                    object stream = Intent?.GetParcelableExtra(Intent.ExtraStream);
                    if (stream is Android.Net.Uri uri)
                        uris = new List<Android.Net.Uri>(1) { uri };
                    break;

                case Intent.ActionSendMultiple:
                    var uriList = Intent?.GetParcelableArrayListExtra(Intent.ExtraStream);
                    if (uriList is not null)
                    {
                        uris = new List<Android.Net.Uri>(uriList.Count);
                        foreach (var item in uriList)
                        {
                            if (item is Android.Net.Uri uri2)
                            {
                                uris.Add(uri2);
                            }
                        }
                    }
                    break;

                case Intent.ActionView:
                case Intent.ActionEdit:
                default:
                    Android.Net.Uri nativeUri = Intent?.Data;
                    if (nativeUri is not null)
                        uris = new List<Android.Net.Uri>(1) { nativeUri };
                    break;
            }

            return new ImportEnumerator(uris, ApplicationContext, App.ObjectProvider.ProjectManager.Value);
        }

        // MoveTaskToBack(true) sends the whole task behind other apps even if this activity is not
        // its root, then the activity finishes.
        private void Abort()
        {
            MoveTaskToBack(true);
            Finish();
        }

        // ReorderToFront reuses an existing MainActivity instead of stacking a new one. The
        // NavigationId extra tells it to start at MainStart.
        private void InvokeMainActivity()
        {
            Finish();
            Intent intent = new Intent(ApplicationContext, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ReorderToFront);
            intent.PutExtra("NavigationId", (int)NavigationId.MainStart);
            StartActivityIfNeeded(intent, 0);
        }
    }
}
