/*
 * Performs file and directory operations through Java IO, logs each step and turns exceptions into
 * error logs instead of rethrowing them. After a file changes, PublishFileAsync asks the media
 * scanner to index its path, so new or removed files show up to other apps. It returns a task that
 * completes from the scanner callback, and the callers here do not await it.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using Java.IO;
using AlnoNo.Core.Logging;
using AlnoNo.Services;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Services
{
  public class NativeFileSystemService : IFileSystemService
  {
    private readonly ILogger _logger;

    public NativeFileSystemService(ILogManager logManager)
    {
      this._logger = logManager.GetLog();
    }

    /// <summary>
    /// Failures are only logged, so a caller cannot tell a failed copy from a successful one.
    /// </summary>
    public void CopyFile(string source, string target)
    {
      try
      {
        this._logger.Info("Copying file from '{0}' to '{1}'.", source, target);

        var input = new FileInputStream(source);
        try
        {
          var output = new FileOutputStream(target);
          try
          {
            var buffer = new byte[1024];
            int n;

            // Read returns -1 at the end of the stream, so the loop stops on any non-positive
            // count and writes n bytes each pass; for example, a 2500-byte file takes reads of
            // 1024, 1024 and 452.
            while ((n = input.Read(buffer)) > 0)
              output.Write(buffer, 0, n);
          }
          finally
          {
            output.Close();
          }

          // Runs only after the copy loop has finished and the output is closed, so the scanner
          // sees the complete file.
          PublishFileAsync(target);
        }
        finally
        {
          input.Close();
        }
      }
      catch (Exception e)
      {
        this._logger.Error("Failed to copy file from '{0}' to '{1}': {2}, {3}", source, target, e.Message, e.StackTrace);
      }
    }

    /// <summary>
    /// Returns true when the directory already existed or Mkdirs created it, and false when
    /// creation fails or throws.
    /// </summary>
    public bool CreateDirectory(string directory)
    {
      try
      {
        var fileHandle = new File(directory);
        var exists = fileHandle.Exists();
        if (!exists)
        {
          this._logger.Info("Creating directory '{0}'", directory);

          exists = fileHandle.Mkdirs();
          if (exists)
          {
            // Force sync by creating a tmp file in the directory and then removing it.
            var tmp = new File(fileHandle, "tmp.tmp");
            tmp.CreateNewFile();
            // The delete and the second scan run after the first scan completes, so the scanner
            // first records and then drops the temporary file; this method returns before that
            // chain ends.
            PublishFileAsync(tmp.AbsolutePath).ContinueWith(t =>
            {
              tmp.Delete();
              PublishFileAsync(tmp.AbsolutePath);
            });
          }
        }

        return exists;
      }
      catch (Exception e)
      {
        this._logger.Error("Failed to create '{0}': {1}, {2}", directory, e.Message, e.StackTrace);
        return false;
      }
    }

    public void DeleteDirectory(string directory)
    {
      try
      {
        var fileHandle = new File(directory);
        if (fileHandle.Exists())
        {
          this._logger.Info("Deleting directory '{0}'", directory);

          // Deletes recursively, and no scan is published for the removed contents.
          System.IO.Directory.Delete(directory, true);

          this._logger.Info("Directory '{0}' deleted successfully.", directory);
        }
        else
        {
          this._logger.Debug("Directory '{0}' not found.", directory);
        }
      }
      catch (Exception e)
      {
        this._logger.Error("Failed to delete '{0}': {1}, {2}", directory, e.Message, e.StackTrace);
      }
    }

    public void DeleteFile(string file)
    {
      try
      {
        var fileHandle = new File(file);
        if (fileHandle.Exists())
        {
          this._logger.Info("Deleting file '{0}'", file);

          fileHandle.Delete();

          this._logger.Info("File '{0}' deleted successfully.", file);
        }
        else
        {
          this._logger.Debug("File '{0}' not found.", file);
        }
      }
      catch (Exception e)
      {
        this._logger.Error("Failed to delete '{0}': {1}, {2}", file, e.Message, e.StackTrace);
      }
      finally
      {
        // Publishes even when the file was missing or the delete threw, so the scanner can drop a
        // stale entry.
        PublishFileAsync(file);
      }
    }

    public bool ExistsDirectory(string directory)
    {
      var fileHandle = new File(directory);
      return fileHandle.Exists() && fileHandle.IsDirectory;
    }

    public bool ExistsFile(string file)
    {
      var fileHandle = new File(file);
      return fileHandle.Exists() && fileHandle.IsFile;
    }

    private Task<string> PublishFileAsync(string file)
    {
      var tcs = new TaskCompletionSource<string>();

      var fileHandle = new File(file);
      // A deleted path is not a directory, so it is still scanned; only existing directories
      // complete at once with the path.
      if (!fileHandle.IsDirectory)
      {
        MediaScannerConnection.ScanFile(CrossCurrentActivity.Current.AppContext, new[]
        {
          fileHandle.AbsolutePath
        }, null, new ScanFileComplete(tcs));
      }
      else
      {
        tcs.SetResult(file);
      }

      return tcs.Task;
    }

    // ReSharper disable once InconsistentNaming
    private class ScanFileComplete : Java.Lang.Object, MediaScannerConnection.IOnScanCompletedListener
    {
      private readonly TaskCompletionSource<string> _tcs;

      public ScanFileComplete(TaskCompletionSource<string> tcs)
      {
        this._tcs = tcs;
      }

      public void OnScanCompleted(string path, Android.Net.Uri uri)
      {
        this._tcs.TrySetResult(path);
      }
    }
  }
}
