using VALTETIA.Mobile.ViewModels;
using VALTETIA.Mobile.ViewModels.Enhanced;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Lottie.Forms;

namespace VALTETIA.Mobile.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage3 : ContentPage
    {
    }
}
