/*
 * Builds the application's dependency-injection container once and caches it in a static field, so
 * later calls get the same container and therefore the same service objects. Each interface is
 * mapped to its concrete class with a ContainerControlledLifetimeManager, so the container creates
 * at most one instance per mapping and reuses it for every resolve. Classes whose constructors
 * take interfaces, such as CloudConnector taking IApiClient and ISynchronizationManager, get those
 * shared instances injected when they are resolved.
 */
using Unity;
using Unity.Lifetime;
using NorlaNor.Translation.MicrosoftTranslatorClient;
using NorlaNor.Windows.App.Client;
using NorlaNor.Windows.App.Helpers;

namespace NorlaNor.Windows.App
{
    public static class ConfiguredUnityContainer
    {
        /// <summary>
        /// Null until the first GetContainer call finishes; after that it holds the container every
        /// caller shares.
        /// </summary>
        private static UnityContainer Container;

        /// <summary>
        /// Returns the cached container when there is one; otherwise it registers all mappings and
        /// stores the new container before returning it. Registration runs only while the cache is
        /// empty, so mappings added here take effect only in a fresh process.
        /// </summary>
        public static UnityContainer GetContainer()
        {
            if (Container != null)
            {
                return Container;
            }

            // Unity builds objects only on their first resolve, so the order of registrations here
            // does not matter, as long as every dependency of a mapped class is registered before
            // that class is resolved.
            var unityContainer = new UnityContainer();
            unityContainer.RegisterType<IApiClient, ApiClient>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IMicrosoftTranslatorClient, MicrosoftTranslatorClient>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IProxyProvider, ProxyProvider>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IFormsManager, FormsManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IWebRequestManager, WebRequestManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILocalFilesManager, LocalFilesManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IWebCookiesManager, WebCookiesManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILocalFilesManager, LocalFilesManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILocalDatabaseManager, LocalDatabaseManager>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ITranslationManager, TranslationManager>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IKeyboardLayoutManager, KeyboardLayoutManager>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IHotKeysHandlerManager, HotKeysHandlerManager>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<INotificationManager, NotificationManager>(
                new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ISettingsManager, SettingsManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IOperatingSystemServices, OperatingSystemServices>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ISearchEngineManager, SearchEngineManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILearningManager, LearningManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ITranslationHistoryManager, TranslationHistoryManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ISynchronizationManager, SynchronizationManager>(new ContainerControlledLifetimeManager());
            // CloudConnector's constructor needs IApiClient and ISynchronizationManager, both
            // registered above as single instances, so the connector shares them with every other
            // consumer.
            unityContainer.RegisterType<ICloudConnector, CloudConnector>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ITranslationHistoryListener, TranslationHistoryListener>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILearningScheduler, LearningScheduler>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILoggingManager, LoggingManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IAppUpdateManager, WindowsAppUpdateManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IBackupSourceUpdateManager, BackupSourceUpdateManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<ILocalSettingsManager, LocalSettingsManager>(new ContainerControlledLifetimeManager());
            unityContainer.RegisterType<IFreshnessManager, FreshnessManager>(new ContainerControlledLifetimeManager());

            // Stored only after every registration has succeeded, so an exception during
            // registration leaves the cache empty and the next call starts over.
            Container = unityContainer;

            return unityContainer;
        }
    }
}
