using System;
using VALTETIA.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the PrefaceTitle and PrefaceTeacher of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrefacePageTeacher : ContentPage
    {
        public PrefacePageTeacher()
        {
            InitializeComponent();
            LoadAccessory();
        }

        async void LoadAccessory()
        {
            BindingContext = await GlobalModule.GetCurrentCultureAccessory();
        }

        async void Close_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
