/*
 * Backs the contact page with social and support links read from the app's cached code table.
 * Construction starts a load that parses the cache and then copies each link into an observable
 * property. Each relay command reads one of those properties and opens it in an in-app page, an
 * external app or the browser. A blank value falls back to a fixed address.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class ContactPageModelView : BaseViewModel
    {
        /// <summary>
        /// Each field generates a public bindable property that the commands read; the properties
        /// stay null until OnInitAsync assigns them.
        /// </summary>
        [ObservableProperty]
        string facebook, twitter, valteTiaSite, whatsApp, telegram, supportEmail;

        public ContactPageModelView()
        {
            // Not awaited, so a command run before the load finishes sees null values and uses its
            // fallback address.
            OnInitAsync();
        }

        private async Task OnInitAsync()
        {
            // Awaited first, so the GlobalModule values below are read only after the cached code
            // table has been parsed.
            await GlobalModule.ParseCodeTableFromCache();
            Facebook = GlobalModule.Facebook;
            Twitter = GlobalModule.Twitter;
            ValteTiaSite = GlobalModule.VALTETIASite;
            WhatsApp = GlobalModule.WhatsApp;
            Telegram = GlobalModule.Telegram;
            SupportEmail = GlobalModule.SupportEmail;
        }

        /// <summary>
        /// Generates ShowVALTETIASiteCommand for binding; the address opens inside a
        /// SocialMediaPage pushed onto the main page's navigation stack.
        /// </summary>
        [RelayCommand]
        async void ShowVALTETIASite()
        {
            var result = string.IsNullOrWhiteSpace(ValteTiaSite) ? "https://organisation.example" : ValteTiaSite;
            await Application.Current.MainPage.Navigation.PushAsync(new SocialMediaPage(result));
        }

        [RelayCommand]
        async void ShowTwitter()
        {

            var result = string.IsNullOrWhiteSpace(Twitter) ? "https://twitter.com" : Twitter;
            await Application.Current.MainPage.Navigation.PushAsync(new SocialMediaPage(result));
        }

        [RelayCommand]
        async void ShowFacebook()
        {
            var result = string.IsNullOrWhiteSpace(Facebook) ? "https://facebook.com" : Facebook;
            await Application.Current.MainPage.Navigation.PushAsync(new SocialMediaPage(result));
        }

        [RelayCommand]
        async void ShowTelegram()
        {

            if (await Launcher.CanOpenAsync("tg://"))
                await Launcher.OpenAsync(string.IsNullOrWhiteSpace(Telegram) ? "https://t.me/examplesupport" : Telegram); // Open Telegram App
            else if (DeviceInfo.Platform == DevicePlatform.iOS)
                await Browser.OpenAsync("https://apps.apple.com/app/telegram-messenger/id686449807"); // Open web view to installing link. Apple Store
            else if (DeviceInfo.Platform == DevicePlatform.Android)
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=org.telegram.messenger"); // Open web view to installing link. Android
            else
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.FEATURE_UNSUPPORTED, "OK");
        }

        [RelayCommand]
        async void ShowWhatsApp()
        {
            try
            {
                var canOpen = await Launcher.CanOpenAsync("https://wa.me");

                if (canOpen)
                {
                    // Strips plus signs and spaces to build a digits-only wa.me path, e.g. "+234
                    // 801 234" becomes "234801234".
                    var number = WhatsApp?.ToString().Replace("+", null).Replace(" ", null);
                    var defaultNumber = "https://wa.me/2340000000000";

                    // Checks the raw WhatsApp value, so a blank or null number falls back to the
                    // fixed default link.
                    await Launcher.OpenAsync(string.IsNullOrWhiteSpace(WhatsApp) ? defaultNumber : "https://wa.me/" + number);
                }
                else
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.FEATURE_UNSUPPORTED, "OK");
            }
            catch (Exception ex)
            {
                // A launcher failure is tracked with the method name and file. The user then sees
                // the error and unsupported messages joined by a space.
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(ShowWhatsApp), "ContactPageModelView.cs" } });
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.WENT_WRONG + " " + AppResource.FEATURE_UNSUPPORTED, "OK");
            }
        }

        [RelayCommand]
        async void ShowEmail()
        {
            // Opens a fixed web address in the system browser.
            await Browser.OpenAsync("https://organisation-info.example/");
        }
    }
}
