using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Resolves a payment the app could not record, by its reference.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResolvePaymentPage : ContentPage
    {
        public ResolvePaymentPage()
        {
            InitializeComponent();
        }
    }
}
