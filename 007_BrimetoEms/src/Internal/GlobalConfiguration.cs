/*
 * Builds the application's folder and file paths from the device's storage locations and publishes
 * each as a named MEF export, so other parts can import a single string by contract name. The
 * constructor takes AppStorageDirectory as the root, creates the fixed set of subfolders beneath
 * it, and places the database-related files under AppDataDirectory instead. Every folder property
 * is recomputed from AppDirPath on each read, so all of them depend on the constructor having
 * assigned it first. [Shared] makes the container hand the same instance to every importer.
 */
namespace Brimeto.Ems.Internal
{
    using Bsi;
    using Bsi.Device;
    using Bsi.Files;
    using Cross;
    using System;
    using System.Composition;
    using System.Globalization;
    using System.IO;

    [Shared]
    [Code(Developers.Peter)]
    [Export]
    internal class GlobalConfiguration
    {
        public static bool TestMode = false;

        [Export("DefaultCrudPath")]
        public string DefaultCrudPath { get; private set; }

        [Export("ApplicationDirectoryPath")]
        public string AppDirPath { get; private set; }

        private const string NameOfLogFile = "log.txt";
        /// <summary>
        /// Recomputed from the local clock on every read, so a process running past midnight starts
        /// writing to a newly named file; the invariant culture keeps the yyyyMMdd digits
        /// independent of the user's culture settings.
        /// </summary>
        private static string logName
        {
            get
            {
                return DateTime.Now.ToString("yyyyMMdd_", CultureInfo.InvariantCulture) + NameOfLogFile;
            }
        }

        [Export("LogFilePath")]
        public String LogFilePath
        {
            get
            {
                // Combines the Log subfolder with the date-prefixed name, giving
                // AppDir/Log/yyyyMMdd_log.txt; the folder is one of those the constructor creates.
                return Path.Combine(LogDirPath, logName);
            }
        }
        private const string NameOfConfigDirectory = "Config";
        [Export("ConfigDirectoryPath")]
        public String ConfigDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfConfigDirectory);
            }
        }
        private const string NameOfTempDirectory = "Temp";
        [Export("TempDirectoryPath")]
        public String TempDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfTempDirectory);
            }
        }
        private const string NameOfImportDirectory = "Import";
        [Export("ImportDirectoryPath")]
        public String ImportDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfImportDirectory);
            }
        }
        private const string NameOfExportDirectory = "Export";
        [Export("ExportDirectoryPath")]
        public String ExportDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfExportDirectory);
            }
        }
        private const string NameOfMapDirectory = "Map";
        [Export("MapDirectoryPath")]
        public String MapDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfMapDirectory);
            }
        }
        private const string NameOfLogDirectory = "Log";
        [Export("LogDirectoryPath")]
        public String LogDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfLogDirectory);
            }
        }
        private const string NameOfGeodataDirectory = "Geodata";
        [Export("GeodataDirectoryPath")]
        public String GeodataDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfGeodataDirectory);
            }
        }
        private const string NameOfDownloadDirectory = "Download";
        [Export("DownloadDirectoryPath")]
        public String DownloadDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfDownloadDirectory);
            }
        }
        private const string NameOfPicturesDirectory = "Pictures";
        [Export("PicturesDirectoryPath")]
        public String PicturesDirPath
        {
            get
            {
                return Path.Combine(AppDirPath, NameOfPicturesDirectory);
            }
        }
        internal const string NameOfDatabase = "plateau.db";
        internal const string NameOfDatabaseVer = "db_version";
        /// <summary>
        /// Set only by the constructor, as is TempDatabasePath, so unlike the folder properties
        /// these are stored values rather than recomputed on each read.
        /// </summary>
        internal String DatabaseVersionPath;
        private const string NameOfTempDatabase = "temp.db";
        internal String TempDatabasePath;

        [ImportingConstructor]
        public GlobalConfiguration(ICommonIOFile fileSystem, IDeviceInfo deviceInfo)
        {
            // Must be assigned before the DirCreate calls, because each folder property combines
            // with AppDirPath and Path.Combine throws on a null part.
            AppDirPath = deviceInfo.AppStorageDirectory;
            fileSystem.DirCreate(ImportDirPath);
            fileSystem.DirCreate(ExportDirPath);
            fileSystem.DirCreate(ConfigDirPath);
            fileSystem.DirCreate(TempDirPath);
            fileSystem.DirCreate(MapDirPath);
            fileSystem.DirCreate(LogDirPath);
            fileSystem.DirCreate(GeodataDirPath);
            fileSystem.DirCreate(DownloadDirPath);
            fileSystem.DirCreate(PicturesDirPath);

            // The database, its version file and the temporary database live under
            // AppDataDirectory, separate from the storage root, and no folder is created for them
            // here.
            DefaultCrudPath = Path.Combine(deviceInfo.AppDataDirectory, NameOfDatabase);
            DatabaseVersionPath = Path.Combine(deviceInfo.AppDataDirectory, NameOfDatabaseVer);
            TempDatabasePath = Path.Combine(deviceInfo.AppDataDirectory, NameOfTempDatabase);
        }
    }
}
