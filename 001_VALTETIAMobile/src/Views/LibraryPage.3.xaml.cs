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
            // Builds the compiled layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
