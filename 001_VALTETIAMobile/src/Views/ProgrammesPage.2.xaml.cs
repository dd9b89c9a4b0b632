using VALTETIA.Mobile.Classes;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class ProgrammesPage : ContentPage
    {
        public ProgrammesPage()
        {
            InitializeComponent();
            // Hides the Shell top navigation bar for this page only.
            Shell.SetNavBarIsVisible(this, false);
            // Registration makes the route name usable with Shell navigation to open
            // InternalBrowser.
            Routing.RegisterRoute(nameof(InternalBrowser), typeof(InternalBrowser));
        }
    }
}
