/*
 * Supplies Entity Framework data stores backed by a SQL Server Compact file in the local app
 * folder. Init must run first: it copies the bundled template database there if no local copy
 * exists and sets the flag that GetDataStore checks. Each GetDataStore call builds a fresh
 * connection string and returns a new store, which the caller must dispose.
 */
using System.Data.EntityClient;
using System;
using NorlaNor.Windows.App.Data;
using LogManager = NLog.LogManager;

namespace NorlaNor.Windows.App
{
    public class LocalDatabaseManager : ILocalDatabaseManager
    {
        protected const string LocalDbFileName = "localdata.sdf";
        protected const string OriginalDbFileLocation = @"Files\localdata.sdf";

        protected readonly ILocalFilesManager LocalFilesManager;
        protected bool isInitialized;

        protected readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public LocalDatabaseManager(ILocalFilesManager localFilesManager)
        {
            this.LocalFilesManager = localFilesManager;
        }

        public void Init()
        {
            // An existing local file is never overwritten, so stored translations survive
            // restarts.
            if (!this.LocalFilesManager.IsLocalFileExists(LocalDbFileName))
            {
                this.Logger.Debug("DB manager is copying db file from [{0}]  to [{1}].", OriginalDbFileLocation, LocalDbFileName);
                this.LocalFilesManager.CopyToLocal(OriginalDbFileLocation, LocalDbFileName);
            }

            this.isInitialized = true;

            this.Logger.Debug("Initialized");
        }

        public LocalDataStore GetDataStore()
        {
            if (!this.isInitialized)
            {
                throw new Exception("Local DB manager was not initialized");
            }

            // The path is quoted inside the provider string so folder names with spaces still
            // parse.
            var fullFileLocation = String.Format(@"data source=""{0}""", LocalFilesManager.GetFullFileLocation(LocalDbFileName));
            // Metadata points at the model resources embedded in the assembly, and the provider
            // selects SQL Server Compact 4.0.
            var entityConnection = new EntityConnectionStringBuilder
            {
                Metadata = "res://*/App.Data.LocalDataStore.csdl|res://*/App.Data.LocalDataStore.ssdl|res://*/App.Data.LocalDataStore.msl",
                Provider = "System.Data.SqlServerCe.4.0",
                ProviderConnectionString = fullFileLocation
            };
            
            var localDataStore = new LocalDataStore(entityConnection.ConnectionString);
            return localDataStore;
        }
    }
}
