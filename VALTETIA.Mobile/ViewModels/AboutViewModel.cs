/*
 * Loads the localized about-page text into bindable properties. The constructor starts one
 * asynchronous load that reads the current culture's accessory data. If that data has a blank
 * brief history, the load swaps in the default culture's data, then copies the title and history
 * out.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using VALTETIA.SharedLibrary;
using System.Net.Http;
using Newtonsoft.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using VALTETIA.SharedLibrary.Data;
using VALTETIA.Mobile.Resources.Culture;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class AboutViewModel : BaseViewModel
    {
        [ObservableProperty]
        LanguagesData accessoryData;
        [ObservableProperty]
        string dOCTitle, briefHistory;


        public AboutViewModel()
        {
            // Not awaited, so the constructor returns before the data arrives; the generated
            // setters raise change notifications once the load assigns them.
            OnInitAsync();
        }

        private async Task OnInitAsync()
        {
            if (IsBusy)
                return;

            try
            {
                if (!IsBusy)
                    IsBusy = true;

                AccessoryData = await Services.GlobalModule.GetCurrentCultureAccessory();

                // A blank brief history replaces the whole record, title included, with the
                // default culture's record.
                if (string.IsNullOrWhiteSpace(AccessoryData.BriefHistory))
                {
                    AccessoryData = await Services.GlobalModule.GetDefaultCultureAccessory();
                }

                DOCTitle = AccessoryData.DOC;
                BriefHistory = AccessoryData.BriefHistory;
            }
            catch (Exception ex)
            {
                // The method name and file are attached to the tracked error before the user sees
                // an alert.
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(OnInitAsync), "AboutViewModel.cs" } });
                await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "OK");
            }
            finally
            {
                IsBusy = false;
            }

        }
    }
}
