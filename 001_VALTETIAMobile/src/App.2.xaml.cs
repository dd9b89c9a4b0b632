using AppConfig;
using VALTETIA.Mobile.Services.Interfaces;
using VALTETIA.Mobile.Services.Providers;
using VALTETIA.Mobile.Strings;
using VALTETIA.Mobile.Themes;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary;
using MonkeyCache.FileStore;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Public accessor to the sender service
        /// </summary>
        public static SenderServiceProvider SenderService => GetIsAppInitialized() ? Instance.senderService
            : throw new DCException(Localization.SenderServiceNotInitializedMessage);

        /// <summary>
        /// Like SenderService, throws DCException instead of returning null while no App instance
        /// is set.
        /// </summary>
        public static FileProvider LocalFileService => GetIsAppInitialized() ? Instance.localFileService
            : throw new DCException(Localization.FileServiceNotInitializedMessage);

        /// <summary>
        /// Same guard: callers must check GetIsAppInitialized first or be ready for DCException.
        /// </summary>
        public static IPlatformServices PlatformServices => GetIsAppInitialized() ? Instance.platformServices
            : throw new DCException(Localization.PlatformServicesNotInitializedMessage);

        public App()
        {
            // Loads App.xaml first, so application-level resources exist before any page looks
            // them up.
            InitializeComponent();

            // The login page is the first page shown.
            MainPage = new ProcessLoginDetailsPage();

            // Points the persistent cache at the shared local cache directory.
            Cache.DefaultPersistentCacheDirectoryAndSubdirectory = COMMON_SETTINGS.LOCAL_CACHE_DIR;
        }

        /// <summary>
        /// Private app variable.
        /// </summary>
        static App? _instance;

        /// <summary>
        /// Private system variable to capture sender port
        /// </summary>
        readonly SenderServiceProvider senderService;

        /// <summary>
        /// Private system variable to capture local file retriever
        /// </summary>
        readonly FileProvider localFileService;

        /// <summary>
        /// Private system variable to capture platform services
        /// </summary>
        readonly IPlatformServices platformServices;

        /// <summary>
        /// public app variable.
        /// </summary>
        public static App Instance 
            => (_instance is not null)
                ? _instance
                : throw new DCException(Localization.AppNotInitializedMessage);

        /// <summary>
        /// Theme colours can only be assigned from inside App.
        /// </summary>
        public static Color SystemTeal { get; private set; }

        public static Color SystemPink { get; private set; }

        public static Color SystemWhite { get; private set; }

        public static Color SystemDark { get; private set; }


        /// <summary>
        /// Public method to check if app is initialized
        /// </summary>
        public static bool GetIsAppInitialized() => _instance is not null;
    }
}
