/*
 * Code-behind for a XAML-compiled support page whose constructor only loads its markup and adds no
 * behavior or state.
 */
using CommunityToolkit.Mvvm.Messaging;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using VALTETIA.SharedLibrary;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage
    {
        /// <summary>
        /// public constructor to create a new SupportPage
        /// </summary>
        public SupportPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }
    }
}
