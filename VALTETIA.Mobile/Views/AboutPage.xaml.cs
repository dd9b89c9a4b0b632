/*
 * Xamarin.Forms page whose content comes from its XAML markup.
 */
using Xamarin.Forms;

namespace VALTETIA.Mobile.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Builds the XAML content, so it must run before anything uses named elements.
            InitializeComponent();
        }
    }
}
