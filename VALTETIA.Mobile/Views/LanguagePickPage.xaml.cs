/*
 * Lets the user choose the app's display language. On load, the label shows the stored language
 * description; picking a list item saves its code, culture and description through UserCookie,
 * then switches the localization culture so resource strings follow. The button pops this page.
 */
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePickPage : ContentPage
    {
        UserCookie _cookies;
        ObservableCollection<SharedLibrary.Data.LanguagesData> LanguageList { get; set; }


        public LanguagePickPage()
        {
            InitializeComponent();
            InitLoad();
        }

        void InitLoad()
        {
            _cookies = DependencyService.Get<UserCookie>();
            LanguageList = new ObservableCollection<SharedLibrary.Data.LanguagesData>();
            lblAppLanguage.Text = _cookies.GetAppLanguageDescrip();
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        void CollectionView_SelectionChanged(System.Object sender, SelectionChangedEventArgs e)
        {

            var language = e.CurrentSelection.FirstOrDefault() as SharedLibrary.Data.LanguagesData;

            // Clearing SelectedItem at the end raises this event again with an empty selection, so
            // that pass returns here.
            if(language == null)
            { return; }

            _cookies.Set(GlobalModule.AppLanguage, language.Code);
            _cookies.Set(GlobalModule.Culture, language.Culture);
            _cookies.Set(GlobalModule.AppLanguageDescrip, language.Descrip);
            lblAppLanguage.Text = language.Descrip;


            LocalizationResourceManager.Current.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(language.Culture);
            // Set as well so strings read straight from AppResource use the same culture as the
            // toolkit manager.
            AppResource.Culture = LocalizationResourceManager.Current.CurrentCulture;
            ((CollectionView)sender).SelectedItem = null;
        }


    }
}
