/*
 * Wraps directory creation, file deletion and file copying so that errors are logged instead of
 * thrown. Only CreateDirectory reports success, as a boolean; failures in the other two are
 * visible only in the log.
 */
using System;
using System.IO;
using AlnoNo.Core.Logging;

namespace AlnoNo.Services
{
    /// <summary>
    /// Default <see cref="IFileSystemService"/> on the .NET file system.
    /// </summary>
    public class FileSystemService : IFileSystemService
    {
        private readonly ILogger _logger;

        public FileSystemService(ILogManager logManager)
        {
            _logger = logManager.GetLog();
        }

        public bool CreateDirectory(string directory)
        {
            try
            {
                // Also true when the directory already existed.
                return Directory.CreateDirectory(directory).Exists;
            }
            catch (Exception e)
            {
                _logger.Error("Failed to create directory '{0}': {1}", directory, e.Message);
                return false;
            }
        }

        public void DeleteFile(string fileName)
        {
            try
            {
                // File.Delete does not throw for an absent file, so a missing file passes
                // silently.
                File.Delete(fileName);
            }
            catch (Exception e)
            {
                _logger.Error("Failed to delete file '{0}': {1}", fileName, e.Message);
            }
        }

        public void CopyFile(string source, string target)
        {
            try
            {
                // Overwrite is enabled, so an existing target file is replaced.
                File.Copy(source, target, true);
            }
            catch (Exception e)
            {
                _logger.Error("Failed to copy file from '{0}' to '{1}': {2}", source, target, e.Message);
            }
        }
    }
}
