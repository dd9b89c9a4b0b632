using System;
using VALTETIA.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the PrefaceTitle and Preface of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrefacePage : ContentPage
    {
        public PrefacePage()
        {
            InitializeComponent();
            LoadAccessory();
        }

        async void LoadAccessory()
        {
            BindingContext = await GlobalModule.GetCurrentCultureAccessory();
        }
    }
}
