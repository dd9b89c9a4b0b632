using VALTETIA.Mobile.ViewModels;
using VALTETIA.Mobile.Views.Common;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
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

            if(Device.RuntimePlatform == Device.iOS)
            {
                // An empty back-button title makes iOS show only the arrow on the page pushed
                // after this one, instead of repeating this page's title.
                NavigationPage.SetBackButtonTitle(this, "");
            }
        }

        #region overrides
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            (BindingContext as TOCViewModel)?.OnAppearingCommand.Execute(null);
        }
        #endregion
    }
}
