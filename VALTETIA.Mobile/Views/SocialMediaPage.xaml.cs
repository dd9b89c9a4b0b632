using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Opens a site or social media address inside the app.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialMediaPage : ContentPage
    {
        public SocialMediaPage(string url)
        {
            InitializeComponent();
            BindingContext = new SocialMediaViewModel(url);
        }
    }
}
