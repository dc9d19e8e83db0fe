/*
 * Manages project files stored beside the database. Each project has a database record and a
 * serialized model file in the database location, and the two are created, saved, duplicated and
 * removed together. Save is the central path: it normalizes the model, writes the file, stamps and
 * stores the record, then copies the file to the export folder. Import moves .arp files from an
 * import folder into the database location, and the export folder mirrors every project under its
 * display name. Both folders are remembered once set and retried lazily before use, and import and
 * sync ask for filesystem permission first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Logging;
using AlnoNo.Database;
using AlnoNo.Database.Entities;
using AlnoNo.Services;

namespace AlnoNo.Components
{
    public class ProjectManager
    {
        private const string FileExtension = ".arp";
        private const string FilePattern = "*" + FileExtension;
        public enum ProjectImportErrorType
        {
            Success,
            Conflict,
            Failed
        }
        /// <summary>
        /// Outcome of importing one file. Source holds the import-folder path for conflicts and
        /// failures but the new database-location path on success; Project is set only on success
        /// and Message only on failure.
        /// </summary>
        public class ProjectImportResult
        {
            public string? Source { get; set; }
            public string? Name { get; set; }
            public ProjectImportErrorType ErrorType { get; set; }
            public string? Message { get; set; }
            public ProjectEntity? Project { get; set; }

        }

        private readonly ArpXmlSerializer _arpXmlSerializer;
        private readonly NameManager _nameManager;
        private readonly IFileSystemService _fileSystemService;
        private readonly IFileSystemPermissions _fileSystemPermissions;
        private readonly IFileShareService _fileShareService;
        private readonly IDatabaseEngine _databaseEngine;
        private readonly ISettingsService _settingsService;
        private readonly ILogger _logger;
        /// <summary>
        /// Last folder passed to SetImportFolder, kept even when creating it failed so later checks
        /// can retry it.
        /// </summary>
        private string? _importFolder;
        private string? _exportFolder;
        /// <summary>
        /// True only after CreateDirectory succeeded for the stored folder; cleared when it fails.
        /// </summary>
        private bool _importFolderValid;
        private bool _exportFolderValid;


        public ProjectManager(ArpXmlSerializer arpXmlSerializer, NameManager nameManager, ILogManager logManager, IFileSystemService fileSystemService, IFileSystemPermissions fileSystemPermissions, IFileShareService fileShareService, IDatabaseEngine databaseEngine, ISettingsService settingsService)
        {
            _arpXmlSerializer = arpXmlSerializer;
            _nameManager = nameManager;
            _fileShareService = fileShareService;
            _fileSystemService = fileSystemService;
            _fileSystemPermissions = fileSystemPermissions;
            _databaseEngine = databaseEngine;
            _settingsService = settingsService;
            _logger = logManager.GetLog();
        }

        /// <summary>
        /// A null or empty argument falls back to the remembered folder, which lets
        /// CheckImportFolder retry without knowing the path; with neither set it returns and leaves
        /// the validity flag as it was.
        /// </summary>
        public void SetImportFolder(string? importFolder = null)
        {
            if (string.IsNullOrEmpty(importFolder))
                importFolder = _importFolder;
            if (string.IsNullOrEmpty(importFolder))
                return;
            if (_fileSystemService.CreateDirectory(importFolder))
            {
                _logger.Info("Set import folder to '{0}'.", importFolder);
                _importFolderValid = true;
            }
            else
            {
                _logger.Warn("Unable to create import folder. Import disabled.");
                _importFolderValid = false;
            }
            // Stored even on failure so the next check retries the same path.
            _importFolder = importFolder;
        }

        /// <summary>
        /// Same fallback and retry behavior as SetImportFolder, for the export side.
        /// </summary>
        public void SetExportFolder(string? exportFolder = null)
        {
            if (string.IsNullOrEmpty(exportFolder))
                exportFolder = _exportFolder;
            if (string.IsNullOrEmpty(exportFolder))
                return;
            if (_fileSystemService.CreateDirectory(exportFolder))
            {
                _logger.Info("Set export folder to '{0}'.", exportFolder);
                _exportFolderValid = true;
            }
            else
            {
                _logger.Warn("Unable to create export folder. Export disabled.");
                _exportFolderValid = false;
            }
            _exportFolder = exportFolder;
        }

        /// <summary>
        /// Rebuilds the export folder as a mirror by deleting every .arp file there and then
        /// exporting each project in the database. Returns false when permission is refused or the
        /// export folder cannot be created.
        /// </summary>
        public async Task<bool> SyncExportFolderAsync()
        {
            if (!await CheckOrRequestPermissionAsync())
                return false;

            if (!CheckExportFolder())
                return false;
            using (new Timing(_logger))
            {
                if (string.IsNullOrEmpty(_exportFolder))
                    return false;
                // Deleting first drops copies of removed or renamed projects, which Export alone
                // would leave behind.
                foreach (var file in Directory.GetFiles(_exportFolder, FilePattern))
                {
                    _fileSystemService.DeleteFile(file);

                }

                foreach (var project in _databaseEngine.Projects.GetAll())
                {
                    Export(project);
                }

                return true;
            }
        }

        /// <summary>
        /// Lists the .arp files already in the database location, lets the name manager pick a
        /// unique file name from the requested one, then turns that back into a project name.
        /// </summary>
        public string GetNewProjectName(string? projectName)
        {
            var existingFiles = Directory.GetFiles(_databaseEngine.DatabaseSystem.Location, FilePattern);
            var fileName = _nameManager.GetUniqueFileName(projectName, existingFiles, true);
            return _nameManager.GetName(fileName);
        }


        public bool ExistsProjectName(string? projectName)
        {
            return ExistsProjectName(projectName, _databaseEngine.Projects.GetAll());
        }

        /// <summary>
        /// The name is trimmed and compared case-insensitively, so "  Garden " matches an existing
        /// "garden"; a null name is treated as empty.
        /// </summary>
        public bool ExistsProjectName(string? projectName, IList<ProjectEntity> projects)
        {
            projectName = (projectName ?? "").Trim();
            return projects.Any(p => p.Name.Equals(projectName, StringComparison.OrdinalIgnoreCase));
        }


        /// <summary>
        /// Returns null when the record has no file name; otherwise reads the model from the
        /// database location.
        /// </summary>
        public DranebexModel? Load(ProjectEntity project)
        {
            using (new Timing(_logger))
            {
                if (string.IsNullOrEmpty(project.FileName))
                    return null;
                return LoadFromFile(project.FileName);
            }
        }

        /// <summary>
        /// Order matters: the file is written before the record is saved, and Export copies that
        /// freshly written file. A null updated stamps the current UTC time; Rename passes the old
        /// time to keep it.
        /// </summary>
        public void Save(ProjectEntity project, DranebexModel dranebexModel, DateTime? updated = null)
        {
            using (new Timing(_logger))
            {
                dranebexModel.Normalize();
                SaveToFile(project.FileName, dranebexModel);
                project.Updated = updated ?? DateTime.UtcNow;
                _databaseEngine.Projects.Save(project);
                Export(project);
            }
        }

        /// <summary>
        /// The record is deleted before the file; only the file-name part of FileName is used, so
        /// any directory stored with it is ignored.
        /// </summary>
        public void Remove(ProjectEntity project)
        {
            using (new Timing(_logger))
            {
                _databaseEngine.Projects.Delete(project);
                var filenamePath = Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(project.FileName));
                _fileSystemService.DeleteFile(filenamePath);
            }
        }

        /// <summary>
        /// Returns an empty list when permission is refused or the import folder is unusable;
        /// otherwise one result per .arp file found.
        /// </summary>
        public async Task<List<ProjectImportResult>> ImportAsync()
        {
            var results = new List<ProjectImportResult>();
            if (!await CheckOrRequestPermissionAsync())
                return results;
            
            if (!CheckImportFolder())
                return results;

            foreach (var filePath in Directory.EnumerateFiles(_importFolder!, FilePattern))
            {
                results.Add(Import(filePath));
            }

            return results;
        }


        /// <summary>
        /// Copies the file into the database location, loads it, applies its settings to the app,
        /// saves it as a new project and finally deletes the source. The project name is derived by
        /// the name manager from the destination path.
        /// </summary>
        private ProjectImportResult Import(string filePath)
        {
            using (new Timing(_logger))
            {
                _logger.Info("Trying to import new arp file '{0}'", filePath);
                var fileName = Path.GetFileName(filePath);
                var filenamePath = Path.Combine(_databaseEngine.DatabaseSystem.Location, fileName);
                var projectName = _nameManager.GetName(filenamePath);
                try
                {
                    // check existing file
                    if (_databaseEngine.Projects.Query(p => p.Name == projectName).Any())
                    {
                        _logger.Info("Conflict for file '{0}' detected.", filePath);
                        return new ProjectImportResult
                        {
                            ErrorType = ProjectImportErrorType.Conflict,
                            Name = projectName,
                            Source = filePath,
                        };
                    }

                    _fileSystemService.CopyFile(filePath, filenamePath);
                    var alpha = LoadFromFile(filenamePath);
                    var project = new ProjectEntity
                    {
                        FileName = fileName,
                        Name = projectName,
                        ClockType = (int)alpha!.File.ClockType
                    };
                    // Settings are applied before saving; failures there are logged and do not
                    // stop the import.
                    UpdateSettings(alpha);
                    Save(project, alpha);
                    _fileSystemService.DeleteFile(filePath);
                    return new ProjectImportResult
                    {
                        ErrorType = ProjectImportErrorType.Success,
                        Name = projectName,
                        Source = filenamePath,
                        Project = project
                    };
                }
                catch (Exception e)
                {
                    // Removes the copy from the database location; the source stays in the import
                    // folder.
                    _fileSystemService.DeleteFile(filenamePath);
                    _logger.Info("Failed to import new arp file '{0}': {1}, {2}", filePath, e.Message, e.StackTrace);
                    return new ProjectImportResult
                    {
                        ErrorType = ProjectImportErrorType.Failed,
                        Name = projectName,
                        Source = filePath,
                        Message = e.Message,
                    };
                }
            }
        }

        /// <summary>
        /// Does nothing when the export folder is unusable, the project is null or it has no file
        /// name. The copy is named after the display name: a record with Name "Garden" and FileName
        /// "old.arp" copies old.arp from the database location to Garden.arp in the export folder.
        /// </summary>
        public void Export(ProjectEntity? project)
        {
            using (new Timing(_logger))
            {
                if (!CheckExportFolder())
                    return;
            
                if (project == null || string.IsNullOrEmpty(project.FileName))
                    return;

                var filenamePath = Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(project.FileName));
                var filenameExportPath = Path.Combine(_exportFolder!, project.Name + FileExtension);
                _fileSystemService.CopyFile(filenamePath, filenameExportPath);
            }
        }

        /// <summary>
        /// Builds a model with the default file version, the given clock type and default settings
        /// for it, then saves it at once. The name is trimmed and the file name follows it: "  Home
        /// " gives Name "Home" and FileName "Home.arp".
        /// </summary>
        public ProjectEntity Create(string? projectName, ClockType clockType)
        {
            var alpha = new DranebexModel();
            alpha.File.Version = FileModel.DefaultVersion;
            alpha.File.ClockType = clockType;
            alpha.File.Settings = CreateDefaultSettings(clockType);
            projectName = (projectName ?? "").Trim();
            var project = new ProjectEntity
            {
                FileName = $"{projectName}{FileExtension}", 
                Name = projectName, 
                ClockType = (int)clockType
            };
            Save(project, alpha);
            return project;
        }

        /// <summary>
        /// Wraps an existing model as a new project; with updateSettings the model's settings are
        /// first applied to the app settings.
        /// </summary>
        public ProjectEntity Create(string? projectName, DranebexModel alpha, bool updateSettings)
        {
            projectName = (projectName ?? "").Trim();
            var project = new ProjectEntity
            {
                FileName = $"{projectName}{FileExtension}",
                Name = projectName,
                ClockType = (int)alpha.File.ClockType
            };
            if (updateSettings)
            {
                UpdateSettings(alpha);
            }
            Save(project, alpha);
            return project;
        }

        public ProjectEntity Duplicate(ProjectEntity project, string? projectName)
        {
            return Duplicate(project, projectName, null);
        }

        /// <summary>
        /// Loads the source model and saves it under the new trimmed name with the same clock type;
        /// the original file and record are left untouched.
        /// </summary>
        public ProjectEntity Duplicate(ProjectEntity project, string? projectName, DateTime? updated)
        {
            var alpha = Load(project);
            projectName = (projectName ?? "").Trim();
            var copy = new ProjectEntity
            {
                FileName = $"{projectName}{FileExtension}",
                Name = projectName,
                ClockType = project.ClockType,
            };
            Save(copy, alpha!, updated);
            return copy;
        }

        /// <summary>
        /// Works as duplicate then remove, keeping the original Updated time; the new record and
        /// file exist before the old ones are deleted.
        /// </summary>
        public ProjectEntity Rename(ProjectEntity project, string? projectName)
        {
            var renamed = Duplicate(project, projectName, project.Updated);
            Remove(project);
            return renamed;
        }

        /// <summary>
        /// Shares the project files from the database location; the optional title callback
        /// receives those full paths, and without it the share text is empty.
        /// </summary>
        public void Share(IList<ProjectEntity> projects, Func<IList<string>, string>? title, object? view)
        {
            var paths = projects.Select(p => Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(p.FileName))).ToList();
            var text = title == null ? "" : title(paths);
            _fileShareService.ShareLocalFiles(paths, text, view);
        }




        /// <summary>
        /// Conditional("DEBUG") drops every call to this method from builds compiled without the
        /// DEBUG symbol. Writes the raw bytes into the export folder, replacing a file of the same
        /// name.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void SaveBinaryFile(string fileName, byte[] data)
        {
            if (!CheckExportFolder())
                return;

            if (data == null || string.IsNullOrEmpty(fileName))
                return;

            using (var writer = new BinaryWriter(File.Open(Path.Combine(_exportFolder!, fileName), FileMode.Create)))
            {
                writer.Write(data);
            }
        }

        /// <summary>
        /// Also DEBUG-only; serializes the model into the export folder under the given name.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void SaveArpFile(string fileName, DranebexModel? dranebexModel)
        {
            if (!CheckExportFolder())
                return;
            
            if (dranebexModel == null || string.IsNullOrEmpty(fileName))
                return;

            var filePath = Path.Combine(_exportFolder!, fileName);
            _arpXmlSerializer.SerializeToFile(dranebexModel, filePath);
        }

        public DranebexModel? LoadFromReader(TextReader reader)
        {
            return _arpXmlSerializer.DeserializeFromReader(reader);
        }

        /// <summary>
        /// Both file helpers combine the database location with only the file-name part, so model
        /// files sit directly in that folder.
        /// </summary>
        private DranebexModel? LoadFromFile(string fileName)
        {
            var filePath = Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(fileName));
            return _arpXmlSerializer.DeserializeFromFile(filePath);
        }

        private void SaveToFile(string fileName, DranebexModel dranebexModel)
        {
            var filePath = Path.Combine(_databaseEngine.DatabaseSystem.Location, Path.GetFileName(fileName));
            _arpXmlSerializer.SerializeToFile(dranebexModel, filePath);
        }


        /// <summary>
        /// Requests permission only when the current check fails, and returns false only if the
        /// request is also refused.
        /// </summary>
        private async Task<bool> CheckOrRequestPermissionAsync()
        {
            if (!await _fileSystemPermissions.CheckPermissionStatusAsync())
            {
                _logger.Info("No filesystem permissions. Trying to request them.");
                if (!await _fileSystemPermissions.RequestPermissionAsync())
                {
                    _logger.Error("No filesystem permissions.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// While the folder is marked invalid, each check retries creating the remembered path.
        /// </summary>
        private bool CheckExportFolder()
        {
            if (!_exportFolderValid)
                SetExportFolder(null);
            return _exportFolderValid;
        }

        private bool CheckImportFolder()
        {
            if (!_importFolderValid)
                SetImportFolder(null);
            return _importFolderValid;
        }


        /// <summary>
        /// Starts from settings carrying only the clock type and lets the settings service fill
        /// them, passing its current City.
        /// </summary>
        public SettingsModel CreateDefaultSettings(ClockType clockType)
        {
            var settings = new SettingsModel {ClockType = clockType};
            return _settingsService.UpdateSettings(settings, _settingsService.City);
        }

        /// <summary>
        /// Pushes settings stored in a model into the settings service; a missing File or Settings
        /// is skipped and any exception is logged rather than thrown.
        /// </summary>
        private void UpdateSettings(DranebexModel alpha)
        {
            try
            {
                var settings = alpha.File?.Settings;
                if (settings != null)
                {
                    _settingsService.UpdateSettings(settings);
                }
            }
            catch (Exception e)
            {
                _logger.Error("Failed to update settings: {0}", e);
            }
        }
    }
}
