using System;
using VALTETIA.Mobile.Services;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// A page of the saved language's own texts from the cached catalogue: the hymn, the prefaces
    /// and the note to teachers. Those shown modally close with their X button.
    /// </summary>
    public class LanguageAccessoryPage : ContentPage
    {
        public LanguageAccessoryPage()
        {
            LoadAccessory();
        }

        async void LoadAccessory()
        {
            BindingContext = await GlobalModule.GetCurrentCultureAccessory();
        }

        protected async void Close_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
