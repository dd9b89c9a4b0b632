/*
 * Loads the programme list for display, choosing between a download and the copy stored in the
 * MonkeyCache Barrel, then keeps only the programmes in the current culture's language. The
 * generated command and the constructor both enter ShowProgrames, which asks GetProgramme for
 * data. GetProgramme decides by network state and cache age, and calls DownloadPrograme, which
 * also refreshes the cache entry. IsBusy from the base class is shared state that lets only one
 * load run at a time.
 */
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Data;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using LanguageData = VALTETIA.Mobile.Resources.Culture.AppResource;


namespace VALTETIA.Mobile.ViewModels
{
    public partial class ProgrammesPageViewModel : BaseViewModel
    {


        /// <summary>
        /// Refit client built from the shared base address; every download goes through it.
        /// </summary>
        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
        public ObservableCollection<ProgrammeData> ProgrammeList { get; private set; }

        /// <summary>
        /// Key under which the programme array is stored in and read from the Barrel.
        /// </summary>
        string CachedProgrammes = GlobalModule.CachedProgramme;

        public ProgrammesPageViewModel()
        {
            ProgrammeList = new ObservableCollection<ProgrammeData>();
            // Starts the first load with "0", so the cache is preferred. The call is not awaited,
            // so the list fills after the constructor returns.
            ShowProgrames("0");

        }

        /// <summary>
        /// The [RelayCommand] attribute generates a command for this method; passing "1" as the
        /// parameter forces a download when there is full internet access.
        /// </summary>
        [RelayCommand]
        async Task ShowProgrames(string fr)
        {

            // If a load is already running, this call returns at once instead of running a second
            // load.
            if (IsBusy)
                return;

            try
            {
               
               IEnumerable<ProgrammeData> data, filtered;

                if (!IsBusy)
                {
                    IsBusy = true;
                }

                var forceRefresh = fr == "1";


                // The list is cleared before fetching, so if the data comes back null the page
                // shows an empty list.
                ProgrammeList.Clear();


                LanguagesData languages = await GlobalModule.GetCurrentCultureAccessory();
                
                data = await GetProgramme(forceRefresh);

                if (data == null)
                    return;

                filtered = data.Where(l => l.Language == languages.Code);

                // When no programme matches the culture code, the "ENG" programmes are shown
                // instead.
                if (filtered.Count() == 0)
                {
                    filtered = data.Where(l => l.Language == "ENG");

                }

                Title = LanguageData.HOME_MENU_PROGRAMMES;
                foreach (ProgrammeData item in filtered)
                {
                    ProgrammeList.Add(item);
                }


            }
            catch (Exception ex)
            {

                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "ShowProgrames", "PaymentHistoryViewModel.cs" } });

                await Application.Current.MainPage.DisplayAlert(LanguageData.ERROR, LanguageData.WENT_WRONG, "OK");
            }
            finally
            {


                // This also runs after the early return on null data and after errors, so the next
                // command is not blocked.
                IsBusy = false;


            }
        }

        private async Task<IEnumerable<ProgrammeData>> GetProgramme(bool forceRefresh)
        {

            // Constrained access always downloads, whether or not a refresh was asked for; full
            // access downloads only when forced.
            if ((forceRefresh && Connectivity.NetworkAccess == NetworkAccess.Internet) || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {

                return await DownloadPrograme();

            }
            // There is no cached copy yet, so a download is the only source.
            if (!Barrel.Current.Exists(CachedProgrammes))
            {

                return await DownloadPrograme();

            }
            if (!Barrel.Current.IsExpired(CachedProgrammes))
            {
                // if not expired return the cached progrmmes
                return Barrel.Current.Get<ProgrammeData[]>(CachedProgrammes);
            }
            // This is reached only when a cached copy exists but has expired: the stale copy is
            // not used; online it is downloaded again, offline null tells the caller to stop.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await DownloadPrograme();
            }
            await Application.Current.MainPage.DisplayAlert(LanguageData.ERROR, LanguageData.NO_INTERNET, "OK");
            return null;
        }

        protected async Task<IEnumerable<ProgrammeData>> DownloadPrograme()
        {
            ProgrammeData[] programmes = await _endPointService.GetProgramme();
            if (programmes != null)
            {
                // Only a non-null result is cached, for GlobalModule.ExpiryDays days; a null
                // result is passed back and the caller stops.
                Barrel.Current.Add(key: CachedProgrammes, data: programmes, expireIn: TimeSpan.FromDays(value: GlobalModule.ExpiryDays));
            }
            return programmes;
        }
    }
}
