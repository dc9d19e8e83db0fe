/*
 * Shares local files through the Android share chooser. Each path becomes a content URI from
 * FileProvider. One file is sent with ActionSend and several with ActionSendMultiple, both typed
 * text/xml, and the chooser is started from the current activity. ShareLocalFiles is the entry
 * point, and it catches any exception from these steps.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using AlnoNo.Logging;
using AlnoNo.Services;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.IO;
using ILogger = AlnoNo.Core.Logging.ILogger;

namespace AlnoNo.Droid.Services
{
    public class FileShareService : IFileShareService
    {
        private readonly ILogger _logger;

        public FileShareService(Core.Logging.ILogManager logManager)
        {
            _logger = logManager.GetLog();
        }


        public void ShareLocalFiles(IList<string> localFilePaths, string title = "", object view = null)
        {
            try
            {
                // A null or empty list only logs a warning; no chooser is shown.
                if (localFilePaths == null || localFilePaths.Count == 0)
                {
                    _logger.Warn("ShareLocalFile Warning: localFilePaths null or empty");
                    return;
                }

                // One path uses the single-stream intent; two or more go into one multiple-stream
                // intent.
                if (localFilePaths.Count == 1)
                {
                    ShareSingleFile(localFilePaths[0], title);
                }
                else
                {
                    ShareMultipleFiles(localFilePaths, title);
                }

            }
            catch (Exception e)
            {
                // Only exceptions with a non-blank message are logged; all others end here without
                // a log entry.
                if (e != null && string.IsNullOrWhiteSpace(e.Message) == false)
                {
                    _logger.Error("ShareLocalFile Exception: {0}, {1}", e.Message, e.StackTrace);
                }
            }
        }

        private void ShareSingleFile(string localFilePath, string title)
        {
            Android.Net.Uri parsedUri = CreateFileUri(localFilePath);

            Intent sharingIntent = new Intent(Intent.ActionSend);
            sharingIntent.SetType("text/xml");
            sharingIntent.PutExtra(Intent.ExtraStream, parsedUri);

            // The chooser lets the user pick the receiving app, with title as its heading.
            Intent chooserIntent = Intent.CreateChooser(sharingIntent, title);
            var activity = CrossCurrentActivity.Current.Activity;
            activity.StartActivity(chooserIntent);

        }

        private void ShareMultipleFiles(IList<string> localFilePaths, string title)
        {
            // Each path's content URI is collected, in order, into one parcelable list for
            // ExtraStream.
            List<IParcelable> uris = new List<IParcelable>();
            foreach (string localFilePath in localFilePaths)
            {
            Android.Net.Uri parsedUri = CreateFileUri(localFilePath);
            // extra stream are always URIs
            uris.Add(parsedUri);
            }


            Intent sharingIntent = new Intent(Intent.ActionSendMultiple);
            sharingIntent.SetType("text/xml");
            sharingIntent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);

            Intent chooserIntent = Intent.CreateChooser(sharingIntent, title);
            var activity = CrossCurrentActivity.Current.Activity;
            activity.StartActivity(chooserIntent);
        }

        private static Android.Net.Uri CreateFileUri(string localFilePath)
        {
            Java.IO.File filePath = new Java.IO.File(localFilePath);
            // GetUriForFile maps the path through the FileProvider registered under this
            // authority; a path outside that provider's configured directories throws, which
            // ShareLocalFiles catches.
            return FileProvider.GetUriForFile(CrossCurrentActivity.Current.Activity, "com.calberix.timeswitch.FileProvider", filePath);
        }


    }
}
