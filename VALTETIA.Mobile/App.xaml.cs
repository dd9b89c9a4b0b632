/*
 * Sets up localization from stored preferences, configures the cache and dependency services, and
 * shows the shell, then starts a background sequence that registers the device and caches
 * accessory content. RegisterDevice runs first and LoadAccessory second, and each makes its
 * network call only when the device reports internet access. Exceptions from either step are
 * caught and sent to App Center crash reporting instead of propagating. The IsBusy and
 * IsRegistering flags keep each step from running twice at once and are cleared in finally blocks.
 */
using System;
using VALTETIA.Mobile.Services;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using Refit;
using System.Threading.Tasks;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using VALTETIA.Mobile.Resources.Culture;
using Xamarin.CommunityToolkit.Helpers;
using System.Globalization;

namespace VALTETIA.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Created by the Database getter on first access and then shared by every caller.
        /// </summary>
        private static DatabaseHandler database;

        public static DatabaseHandler Database
        {
            get
            {
                if (database == null)
                {
                    database = new DatabaseHandler();
                }

                return database;
            }
        }

        public bool IsBusy { get; set; }

        /// <summary>
        /// Refit client built from IEndPointService against GlobalModule.BaseUri, used for both
        /// device registration and accessory download.
        /// </summary>
        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
        /// <summary>
        /// Cache key under which accessory data is stored in the Barrel.
        /// </summary>
        private string CachedAccessories = GlobalModule.CachedAccessories;

        /// <summary>
        /// Culture name read from preferences, "en" by default, used to pick resource strings.
        /// </summary>
        private string culture;
        /// <summary>
        /// Language code sent to the accessory endpoint, "ENG" by default.
        /// </summary>
        private string cultureCode;

        public App()
        {
            InitializeComponent();
            LocalizationResourceManager.Current.Init(AppResource.ResourceManager);

            culture = Preferences.Get(GlobalModule.Culture, "en");
            cultureCode = Preferences.Get(GlobalModule.AppLanguage, "ENG");
            LocalizationResourceManager.Current.CurrentCulture =
            CultureInfo.GetCultureInfo(culture);
            // Keeps AppResource's static lookups on the same culture as the bound UI text.
            AppResource.Culture = LocalizationResourceManager.Current.CurrentCulture;

            VersionTracking.Track();
            // Sets the cache's application id before GetAccessory uses Barrel.Current.
            Barrel.ApplicationId = "RCCGDCECache";
            GlobalModule.GetDeviceID();
            DependencyService.Register<MockDataStore>();
            DependencyService.Register<UserCookie>();
            MainPage = new AppShell();
            // Not awaited, so the constructor returns while registration and loading continue.
            OnLoad();
        }

        protected async Task OnLoad()
        {
            // Awaited before LoadAccessory, so the two network calls run one after the other.
            await RegisterDevice();
            await LoadAccessory();
        }

        private async Task LoadAccessory()
        {
            // Returns early if a load is already running; the finally block clears the flag
            // whether the call succeeds, is skipped offline or throws.
            if (IsBusy) { return; }
            try
            {
				if (!IsBusy)
				{
					IsBusy = true;
				}
				// With no internet access nothing is fetched and the cache keeps its earlier
				// contents.
				if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
				{
					await GetAccessory();
				}

			}
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "LoadAccessory", "App.xaml.cs" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetAccessory()
        {
            // Requests content in the stored app language.
            MultipleContentsData result = await _endPointService.GetAccessory2(cultureCode);
            if (result != null)
            {
                // A null result is not cached, which leaves any earlier entry; stored entries
                // expire after GlobalModule.ExpiryDays days.
                Barrel.Current.Add(CachedAccessories, result, TimeSpan.FromDays(GlobalModule.ExpiryDays));
            }
        }
        public bool IsRegistering { get; set; } 

        private async Task RegisterDevice()
        {
            // After one successful registration the stored flag skips this step on every later
            // launch.
            if (Preferences.Get(GlobalModule.DeviceRegistered, false))
            {
                return;
            }

            // Registration waits until an email is stored in preferences.
            if (string.IsNullOrWhiteSpace(Preferences.Get("Email", string.Empty)))
            {
                return;
            }
            if (IsRegistering)
            {
                return;
            }
            try
            {
				if (!IsRegistering)
				{
					IsRegistering = true;
				}
				if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
				{
					DeviceInfoData devices = GlobalModule.GetDeviceInfo();
					Response response = await _endPointService.RegisterDevice(devices);
                    // Either a 200 Id or an "Ok" status counts as success; otherwise the flag
                    // stays false and registration is tried again on the next launch.
                    if (response.Id == 200 || response.Status == "Ok")
                    {
                        Preferences.Set(GlobalModule.DeviceRegistered, true);
                    }
				}

			}
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "RegisterDevice", "App.xaml.cs" } });
            }
            finally
            {
                IsRegistering = false;
            }
        }
        protected void OnStartInit()
        {
            // Enables analytics and the crash reporting that Crashes.TrackError in the load steps
            // sends to.
            AppCenter.Start("android={android-app-secret};ios={ios-app-secret}", typeof(Analytics), typeof(Crashes));
        }
        protected override void OnStart()
        {
            OnStartInit();
        }

        protected override void OnSleep()
        {
            
        }

        protected override void OnResume()
        {
            
        }
    }
}
