/*
 * Backs a landing screen whose toolkit-generated commands push pages onto the main page's
 * navigation stack (as modals for the hymn and contact pages), open a website, or open Telegram.
 * The constructor starts OnInitAsync without awaiting it, so Telegram is filled from
 * GlobalModule's cached code table only after construction has returned. ShowManualPage and
 * ShowTOCPage share an IsBusy guard and hide the content while they push.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class LandingViewModel : BaseViewModel
    {
        /// <summary>
        /// The toolkit generates a public Telegram property with change notification from this
        /// field.
        /// </summary>
        [ObservableProperty]
        private string telegram;
        [ObservableProperty]
        private bool showContent = true;
        public LandingViewModel()
        {
            // This is not awaited, so commands can run before the cache is parsed, while Telegram
            // is still null.
            OnInitAsync();
        }
        [RelayCommand]
        async void ShowHYMNPage()
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new HYMNPage());
        }

        [RelayCommand]
        async void ShowLanguageSelectionPage()
        {
            var languageVM = new LanguageSelectionViewModel();

            await Application.Current.MainPage.Navigation.PushAsync(new LanguagePickPage());
        }

        [RelayCommand]
        async void ShowProgrammePage()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProgrammesPage());
        }

        [RelayCommand]
        async void ShowPrefacePage()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new PrefacePage());
        }

        [RelayCommand]
        async void ShowVALTETIASite()
        {
            await Browser.OpenAsync("https://church.example/", BrowserLaunchMode.SystemPreferred);
        }

        [RelayCommand]
        async void ShowManualPage()
        {
            // Returning early while a guarded navigation is in progress keeps a double tap from
            // pushing two pages.
            if (IsBusy)
                return;

            try
            {
                if (!IsBusy)
                    IsBusy = true;

                ShowContent = false;

                await Application.Current.MainPage.Navigation.PushAsync(new ManualPage());
            }
            finally
            {
                // The finally block runs once PushAsync has finished or thrown, so busy state and
                // content visibility are restored in either case.
                IsBusy = false;
                ShowContent = true;
            }
        }

        [RelayCommand]
        async void ShowTOCPage()
        {
            // This uses the same guard as ShowManualPage, and the two commands share IsBusy, so
            // one command blocks the other while it runs.
            if (IsBusy)
                return;

            try
            {
                if (!IsBusy)
                    IsBusy = true;

                ShowContent = false;
             
                await Application.Current.MainPage.Navigation.PushAsync(new TOCPage());
            }
            finally
            {
                IsBusy = false;
                ShowContent = true;
            }
        }

        [RelayCommand]
        async void ShowAboutPage()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new AboutPage());
        }

        [RelayCommand]
        async void ShowYouthPage()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new YouthPage());
        }

        async Task OnInitAsync()
        {
            await GlobalModule.ParseCodeTableFromCache();
            // The value is copied once after parsing, so later changes to GlobalModule.Telegram
            // are not seen here.
            Telegram = GlobalModule.Telegram;
        }
        [RelayCommand]
        async void ShowContactPage()
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new ContactPage());
        }

        [RelayCommand]
        async void ShowTelegram()
        {
            // If some app handles the tg scheme, this opens the stored Telegram link, or falls
            // back to the fixed support link when the stored link is null or blank.
            if (await Launcher.CanOpenAsync("tg://"))
            {
                await Launcher.OpenAsync(String.IsNullOrWhiteSpace(Telegram) ? "https://t.me/examplesupport" : Telegram);
            }
            else
            {
                // Without a handler, iOS and Android users are sent to their store's Telegram
                // listing, and any other platform gets an unsupported-feature alert.
                if(DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await Browser.OpenAsync("https://apps.apple.com/app/telegram-messenger/id686449807");
                }else if(DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await Browser.OpenAsync("https://play.google.com/store/apps/details?id=org.telegram.messenger");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.FEATURE_UNSUPPORTED, "OK");
                }
            }
        }


    }
}
