using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YouthPage : ContentPage {
    }
}
