/*
 * Shows a compiled-XAML page whose bindings resolve against a ManualDetailsViewModel built from
 * the Manual it receives.
 */
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualDetailsPage : ContentPage
    {
        /// <summary>
        /// Leaves BindingContext unset, so bindings have no source until a caller assigns one.
        /// </summary>
        public ManualDetailsPage()
        {
            InitializeComponent();
        }
        public ManualDetailsPage(Manual manual)
        {
            InitializeComponent();
            this.BindingContext = new ManualDetailsViewModel(manual);
        }
    }
}
