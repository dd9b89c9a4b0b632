/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPageTeacher : ContentPage
    {
        public LibraryPageTeacher()
        {
            // Loads the XAML-defined elements into this page.
            InitializeComponent();
        }
    }
}
