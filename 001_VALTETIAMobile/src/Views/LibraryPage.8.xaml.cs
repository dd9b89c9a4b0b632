using VALTETIA.Mobile.Collections;
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        public LibraryPage()
        {
            // Builds the layout from the compiled page definition; call it before touching named
            // elements.
            InitializeComponent();
        }
    }
}
