using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        public TOCPage()
        {
            // Must run before setting BindingContext so bindings declared in the markup exist to
            // receive it.
            InitializeComponent();
            // Each page instance gets its own new view model, so state is not shared between
            // pages.
            BindingContext = new TOCViewModel();
        }

    }
}
