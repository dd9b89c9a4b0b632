using VALTETIA.Mobile.ViewModels;
using MonkeyCache.FileStore;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        /// <summary>
        /// Restores the default read-aloud settings on every page construction, before the layout
        /// is built.
        /// </summary>
        public TOCPage()
        {
            // Runs before InitializeComponent so bindings created by the XAML read the restored
            // defaults.
            ReadAloudSettingsViewModel.LoadDefaults();
            InitializeComponent();
        }
    }
}
