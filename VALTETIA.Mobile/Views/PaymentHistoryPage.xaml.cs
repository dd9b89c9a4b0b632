/*
 * Builds a Xamarin.Forms page from its compiled XAML, and the constructor does nothing beyond
 * creating its controls.
 */
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentHistoryPage : ContentPage
    {
        public PaymentHistoryPage()
        {          
            // Creates the controls declared in the XAML, so named elements can be used only after
            // this call.
            InitializeComponent();

        }


        private  void LoadPaymentHistory() 
        {

        }
    }
}
