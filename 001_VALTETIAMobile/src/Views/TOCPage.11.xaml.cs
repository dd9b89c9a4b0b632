using VALTETIA.Mobile.Utilities;
using VALTETIA.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VALTETIA.Mobile.Views;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TOCPage : ContentPage
{
    /// <summary>
    /// Code-behind only loads the XAML; Topics binding relies on an externally assigned
    /// BindingContext.
    /// </summary>
    public TOCPage()
    {
        InitializeComponent();
    }

}
