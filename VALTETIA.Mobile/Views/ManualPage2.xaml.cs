/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualPage2 : ContentPage
    {
        public ManualPage2()
        {
            // Builds the XAML-defined controls; anything touching them must come after this call.
            InitializeComponent();
        }
    }
}
