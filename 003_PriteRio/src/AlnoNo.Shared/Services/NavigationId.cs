/*
 * Members without a value count up from MainStart = 0; each alias takes its target's number, so
 * Devices, DownloadProject and DevicesDownload are all 3 and compare equal.
 */
namespace AlnoNo.Services
{
    /// <summary>
    /// Identifies the screens of the app. Names for the same screen are aliases.
    /// </summary>
    public enum NavigationId
    {
        MainStart,
        Home,
        Projects,
        DevicesDownload,
        UploadDevice,
        DeviceSettings,
        DeviceSettingsDevice,
        DirectControlDevice,
        NewProjectCountry,
        NewProject,
        EditProject,
        RenameProject,
        DuplicateProject,
        ImportProject,
        ExternalImportResult,
        ExternalImportInfo,
        NewProgram,
        EditProgram,
        ProjectSettings,
        SubSettings,
        SettingsFindLocation,
        AppSettings,
        Help,
        About,
        Imprint,
        LicenceAgreement,
        PrivacyPolicy,
        OpenSourceLicences,
        Commands,
        ProgramUnits,
        RemoteControl,
        WeekSimulation,
        /// <summary>
        /// NewProjectEnterName (32) is the last distinct value; a screen added after it gets 33,
        /// but one inserted above shifts every later number.
        /// </summary>
        NewProjectEnterName,

        /// <summary>
        /// A switch cannot list an alias and its target as separate cases, since both are the same
        /// constant.
        /// </summary>
        Devices = DevicesDownload,
        DownloadProject = DevicesDownload,
        UploadProject = UploadDevice,
        NewProjectChooseClockType = NewProjectCountry,
        Settings = SubSettings,
        Init = ImportProject,
        FindLocation = SettingsFindLocation
    }
}
