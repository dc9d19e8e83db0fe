/*
 * Builds the app's object graph as lazily created, shared instances. Each property holds a Lazy
 * whose factory pulls its dependencies through other properties' Value, so reading one object
 * creates only the chain it needs. Each object is built at most once per provider instance. The
 * constructor wires the platform-neutral factories. Several properties those factories read have
 * only protected setters and are assigned nowhere here (I18N, ViewService, NavigationService,
 * DatabaseSystem, BlePermissions, FileSystemPermissions, FileShareService, LocationService,
 * LicenceService, ApplicationInformationService), so a derived provider has to set them before any
 * dependent Value is first read.
 */
using System;
using AlnoNo.Ble;
using AlnoNo.Ble.Messaging;
using AlnoNo.Components;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Binary;
using AlnoNo.Core.Arp.Xml;
using AlnoNo.Core.Ble;
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.Components;
using AlnoNo.Core.Logging;
using AlnoNo.Database;
using AlnoNo.Logging;
using AlnoNo.Services;
using AlnoNo.ViewModels.DeviceSettings;
using AlnoNo.ViewModels.Devices;
using AlnoNo.ViewModels.External;
using AlnoNo.ViewModels.Home;
using AlnoNo.ViewModels.Other;
using AlnoNo.ViewModels.Projects;
using AlnoNo.ViewModels.Settings;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

namespace AlnoNo
{
    /// <summary>
    /// Abstract so that a platform-specific subclass can fill in the services it leaves unassigned.
    /// Callers reach every dependency through Property.Value rather than constructing objects
    /// themselves.
    /// </summary>
    public abstract class ObjectProviderBase
    {
        /// <summary>
        /// Wraps the Plugin.BLE cross-platform adapter so that the static CrossBluetoothLE.Current
        /// is only touched when Bluetooth is first needed.
        /// </summary>
        public Lazy<IBluetoothLE> Ble { get; protected set; }

        public Lazy<AmberProjectDownloader> AmberProjectDownloader { get; protected set; }
        public Lazy<AmberBleServer> AmberBleServer { get; protected set; }
        public Lazy<AmberProjectUploader> AmberProjectUploader { get; protected set; }
        public Lazy<AmberSettingsHandler> AmberSettingsHandler { get; protected set; }

        public Lazy<IApplicationInformationService> ApplicationInformationService { get; protected set; }

        public Lazy<ArpBinarySerializer> ArpBinarySerializer { get; protected set; }
        public Lazy<ArpBinaryToXmlConverter> ArpBinaryToXmlConverter { get; protected set; }
        public Lazy<ArpXmlSerializer> ArpXmlSerializer { get; protected set; }
        public Lazy<ArpXmlToBinaryConverter> ArpXmlToBinaryConverter { get; protected set; }

        public Lazy<IBleMessageFactory> BleMessageFactory { get; protected set; }
        public Lazy<BleMessageSerializer> BleMessageSerializer { get; protected set; }
        public Lazy<IBlePermissions> BlePermissions { get; protected set; }
        public Lazy<IBleService> BleService { get; protected set; }

        public Lazy<ICityAndCountryService> CityAndCountryService { get; protected set; }
        public Lazy<IDatabaseEngine> DatabaseEngine { get; protected set; }
        public Lazy<IDatabaseSystem> DatabaseSystem { get; protected set; }
        public Lazy<IDeviceExceptionHandlerService> DeviceExceptionHandlerService { get; protected set; }

        public Lazy<IEmbeddedResourceProvider> EmbeddedResourceProvider { get; protected set; }

        public Lazy<IFileShareService> FileShareService { get; protected set; }
        public Lazy<IFileSystemPermissions> FileSystemPermissions { get; protected set; }
        public Lazy<IFileSystemService> FileSystemService { get; protected set; }

        public Lazy<II18NService> I18N { get; protected set; }

        public Lazy<ILicenceService> LicenceService { get; protected set; }

        public Lazy<ILogManager> LogManager { get; protected set; }
        public Lazy<ILocationService> LocationService { get; protected set; }

        public Lazy<NameManager> NameManager { get; protected set; }
        public Lazy<INavigationService> NavigationService { get; protected set; }

        public Lazy<IProgramsClipboardService> ProgramsClipboardService { get; protected set; }

        public Lazy<ProgramValidator> ProgramValidator { get; protected set; }
        public Lazy<ProjectManager> ProjectManager { get; protected set; }

        public Lazy<SettingsBuilder> SettingsBuilder { get; protected set; }
        public Lazy<ISettingsService> SettingsService { get; protected set; }

        public Lazy<ChainValidator> ChainValidator { get; protected set; }
        public Lazy<IViewService> ViewService { get; protected set; }

        public Lazy<AboutViewModel> AboutViewModel { get; protected set; }
        public Lazy<AppSettingsViewModel> AppSettingsViewModel { get; protected set; }
        public Lazy<DeviceSettingsViewModel> DeviceSettingsViewModel { get; protected set; }
        public Lazy<DeviceSettingsDeviceViewModel> DeviceSettingsDeviceViewModel { get; protected set; }
        public Lazy<DirectControlDeviceViewModel> DirectControlDeviceViewModel { get; protected set; }
        public Lazy<DownloadViewModel> DownloadViewModel { get; protected set; }
        public Lazy<DuplicateProjectViewModel> DuplicateProjectViewModel { get; protected set; }
        public Lazy<ExternalImportResultViewModel> ExternalImportResultViewModel { get; protected set; }
        public Lazy<HelpViewModel> HelpViewModel { get; protected set; }
        public Lazy<HomeViewModel> HomeViewModel { get; protected set; }
        public Lazy<ImprintViewModel> ImprintViewModel { get; protected set; }
        public Lazy<ImportProjectViewModel> ImportProjectViewModel { get; protected set; }
        public Lazy<LicenceAgreementViewModel> LicenceAgreementViewModel { get; protected set; }
        public Lazy<NewProjectViewModel> NewProjectViewModel { get; protected set; }
        public Lazy<OpenSourceLicencesViewModel> OpenSourceLicencesViewModel { get; protected set; }
        public Lazy<PrivacyPolicyViewModel> PrivacyPolicyViewModel { get; protected set; }
        public Lazy<ProjectViewModel> ProjectViewModel { get; protected set; }
        public Lazy<ProjectsViewModel> ProjectsViewModel { get; protected set; }
        public Lazy<RenameProjectViewModel> RenameProjectViewModel { get; protected set; }
        public Lazy<SettingsFindLocationViewModel> SettingsFindLocationViewModel { get; protected set; }
        public Lazy<UploadViewModel> UploadViewModel { get; protected set; }

        /// <summary>
        /// The assignments can come in any order because the lambdas capture this and read sibling
        /// properties only when a Value is first requested, not while this constructor runs. The
        /// derived constructor runs after this one, so its assignments are in place before any
        /// consumer can call Value. A property still null at that moment makes the dependent
        /// factory throw a NullReferenceException.
        /// </summary>
        protected ObjectProviderBase()
        {
            // Worked chain: the first AmberProjectDownloader.Value builds AmberBleServer, which
            // builds BleMessageSerializer. That builds LogManager and then BleMessageFactory,
            // which reuses the LogManager already created. Next ArpBinaryToXmlConverter and
            // ArpBinarySerializer are built, giving five new objects plus the downloader.
            AmberProjectDownloader = new Lazy<AmberProjectDownloader>(() => new AmberProjectDownloader(AmberBleServer.Value, ArpBinaryToXmlConverter.Value, ArpBinarySerializer.Value));
            // One AmberBleServer instance is shared by the downloader, uploader and settings
            // handler, so all three talk through the same server object.
            AmberBleServer = new Lazy<AmberBleServer>(() => new AmberBleServer(BleMessageSerializer.Value, LogManager.Value));
            AmberProjectUploader = new Lazy<AmberProjectUploader>(() => new AmberProjectUploader(AmberBleServer.Value, ArpXmlToBinaryConverter.Value, ArpBinarySerializer.Value, ArpXmlSerializer.Value, DatabaseEngine.Value));
            AmberSettingsHandler = new Lazy<AmberSettingsHandler>(() => new AmberSettingsHandler(AmberBleServer.Value, LogManager.Value));

            // No dependencies, so forcing this Value never cascades into other creations.
            ArpBinarySerializer = new Lazy<ArpBinarySerializer>(() => new ArpBinarySerializer());
            ArpBinaryToXmlConverter = new Lazy<ArpBinaryToXmlConverter>(() => new ArpBinaryToXmlConverter(LogManager.Value));
            ArpXmlSerializer = new Lazy<ArpXmlSerializer>(() => new ArpXmlSerializer());
            ArpXmlToBinaryConverter = new Lazy<ArpXmlToBinaryConverter>(() => new ArpXmlToBinaryConverter(LogManager.Value));

            // The adapter comes from the plugin's own static accessor rather than being
            // constructed here, so every BleService built by this provider uses that same adapter.
            Ble = new Lazy<IBluetoothLE>(() => CrossBluetoothLE.Current);
            // Needs BlePermissions, which this base never assigns.
            BleService = new Lazy<IBleService>(() => new BleService(Ble.Value, BlePermissions.Value, LogManager.Value));
            BleMessageFactory = new Lazy<IBleMessageFactory>(() => new BleMessageFactory(LogManager.Value));
            // The factory is created before the serializer, through BleMessageFactory.Value, and
            // the same factory instance is the one exposed by the BleMessageFactory property.
            BleMessageSerializer = new Lazy<BleMessageSerializer>(() => new BleMessageSerializer(LogManager.Value, BleMessageFactory.Value));

            CityAndCountryService = new Lazy<ICityAndCountryService>(() => new CityAndCountryService(DatabaseEngine.Value, LogManager.Value));
            // Every database user (city lookup, settings, project manager, uploader, projects
            // list) ends up on this single engine, which in turn depends on the derived provider's
            // DatabaseSystem.
            DatabaseEngine = new Lazy<IDatabaseEngine>(() => new DatabaseEngine(DatabaseSystem.Value));
            DeviceExceptionHandlerService = new Lazy<IDeviceExceptionHandlerService>(() => new DeviceExceptionHandlerService(I18N.Value));

            EmbeddedResourceProvider = new Lazy<IEmbeddedResourceProvider>(() => new EmbeddedResourceProvider(I18N.Value));

            FileSystemService = new Lazy<IFileSystemService>(() => new FileSystemService(LogManager.Value));

            // With a factory argument, Lazy uses ExecutionAndPublication mode, so concurrent first
            // reads still create one LogManager. If a factory throws, that exception is cached and
            // rethrown on every later Value read.
            LogManager = new Lazy<ILogManager>(() => new LogManager());
            NameManager = new Lazy<NameManager>(() => new NameManager());

            ProgramsClipboardService = new Lazy<IProgramsClipboardService>(() => new ProgramsClipboardService());
            ProgramValidator = new Lazy<ProgramValidator>(() => new ProgramValidator());
            // Has the widest dependency set here. Its first Value can cascade into the database
            // engine, settings service and city lookup, and it also needs the derived provider's
            // FileSystemPermissions, FileShareService and ViewService.
            ProjectManager = new Lazy<ProjectManager>(() => new ProjectManager(ArpXmlSerializer.Value, NameManager.Value, LogManager.Value, FileSystemService.Value, FileSystemPermissions.Value, FileShareService.Value,
                DatabaseEngine.Value, SettingsService.Value));

            SettingsBuilder = new Lazy<SettingsBuilder>(() => new SettingsBuilder(I18N.Value, CityAndCountryService.Value, SettingsService.Value));
            // Both SettingsBuilder and ChainValidator receive this same SettingsService instance.
            // Building it forces CityAndCountryService and DatabaseEngine first.
            SettingsService = new Lazy<ISettingsService>(() => new SettingsService(CityAndCountryService.Value, DatabaseEngine.Value, ViewService.Value));

            ChainValidator = new Lazy<ChainValidator>(() => new ChainValidator(EmbeddedResourceProvider.Value, ViewService.Value, I18N.Value, SettingsService.Value));

            // View models are cached like services: each navigation to a page reads the same
            // instance, so state left in a view model persists until the provider is discarded.
            AboutViewModel = new Lazy<AboutViewModel>(() => new AboutViewModel(ApplicationInformationService.Value, I18N.Value, NavigationService.Value));
            AppSettingsViewModel = new Lazy<AppSettingsViewModel>(() => new AppSettingsViewModel(CityAndCountryService.Value, I18N.Value, SettingsService.Value, SettingsBuilder.Value));
            DeviceSettingsViewModel = new Lazy<DeviceSettingsViewModel>(() => new DeviceSettingsViewModel(NavigationService.Value, BleService.Value, DeviceExceptionHandlerService.Value, ChainValidator.Value));
            DeviceSettingsDeviceViewModel = new Lazy<DeviceSettingsDeviceViewModel>(() => new DeviceSettingsDeviceViewModel(AmberSettingsHandler.Value, ChainValidator.Value, BleService.Value, NavigationService.Value,
                    I18N.Value, DeviceExceptionHandlerService.Value, ViewService.Value));
            DirectControlDeviceViewModel =
                new Lazy<DirectControlDeviceViewModel>(() =>
                    new DirectControlDeviceViewModel(AmberSettingsHandler.Value, I18N.Value, DeviceExceptionHandlerService.Value, ViewService.Value));
            DownloadViewModel = new Lazy<DownloadViewModel>(() => new DownloadViewModel(NavigationService.Value, BleService.Value, DeviceExceptionHandlerService.Value, ChainValidator.Value));
            DuplicateProjectViewModel = new Lazy<DuplicateProjectViewModel>(() => new DuplicateProjectViewModel(NavigationService.Value, I18N.Value, ProjectManager.Value));
            ExternalImportResultViewModel = new Lazy<ExternalImportResultViewModel>(() => new ExternalImportResultViewModel(FileSystemService.Value));
            HelpViewModel = new Lazy<HelpViewModel>(() => new HelpViewModel());
            HomeViewModel = new Lazy<HomeViewModel>(() => new HomeViewModel(NavigationService.Value));
            ImportProjectViewModel = new Lazy<ImportProjectViewModel>(() => new ImportProjectViewModel(NavigationService.Value, ProjectManager.Value, ViewService.Value));
            ImprintViewModel = new Lazy<ImprintViewModel>(() => new ImprintViewModel());
            LicenceAgreementViewModel = new Lazy<LicenceAgreementViewModel>(() => new LicenceAgreementViewModel());
            NewProjectViewModel = new Lazy<NewProjectViewModel>(() => new NewProjectViewModel(NavigationService.Value, ProjectManager.Value));
            OpenSourceLicencesViewModel = new Lazy<OpenSourceLicencesViewModel>(() => new OpenSourceLicencesViewModel(LicenceService.Value));
            PrivacyPolicyViewModel = new Lazy<PrivacyPolicyViewModel>(() => new PrivacyPolicyViewModel());
            // The ExternalImportResultViewModel passed in is the same instance the
            // ExternalImportResultViewModel property returns, so both sides share its state.
            ProjectsViewModel = new Lazy<ProjectsViewModel>(() => new ProjectsViewModel(DatabaseEngine.Value, NavigationService.Value, ProjectManager.Value, ExternalImportResultViewModel.Value));
            RenameProjectViewModel = new Lazy<RenameProjectViewModel>(() => new RenameProjectViewModel(NavigationService.Value, I18N.Value, ProjectManager.Value));
            SettingsFindLocationViewModel = new Lazy<SettingsFindLocationViewModel>(() => new SettingsFindLocationViewModel(LocationService.Value, CityAndCountryService.Value, NavigationService.Value, LogManager.Value));
            // Upload and download both take the shared ChainValidator, so they validate against
            // the same SettingsService and ViewService.
            UploadViewModel = new Lazy<UploadViewModel>(() => new UploadViewModel(BleService.Value, DeviceExceptionHandlerService.Value, ChainValidator.Value));
        }
    }
}
