using VALTETIA.Mobile.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        public TOCPage()
        {
            InitializeComponent();

            // The leading "//" makes each route absolute, replacing the navigation stack, so back
            // does not return here.
            btnGetStarted.Clicked += async (sender, args) =>
            {
                // A non-empty stored user name counts as signed in; a null or empty name sends the
                // user to sign-in.
                if(!string.IsNullOrEmpty(UserSettingsService.UserName))
                {
                    if (!string.IsNullOrEmpty(UserSettingsService.UserName))
                        await Shell.Current.GoToAsync($"//exam-home");

                }
                else
                    await Shell.Current.GoToAsync("//sign-in");

            };
        }
    }
}
