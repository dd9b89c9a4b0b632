using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage2 : ContentPage
    {
        /// <summary>
        /// Each page instance gets its own view model.
        /// </summary>
        public TOCPage2()
        {
            InitializeComponent();
            // Set after InitializeComponent so XAML bindings resolve against this new view model.
            BindingContext = new TOCViewModel();
        }
    }
}
