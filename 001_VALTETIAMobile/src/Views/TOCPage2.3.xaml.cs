using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage2 : ContentPage
    {
        public TOCPage2()
        {
            // Builds the page's controls from its XAML; must run before touching any named
            // element.
            InitializeComponent();
        }
    }
}
