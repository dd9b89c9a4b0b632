using VALTETIA.Mobile.Models.DocumentationArchive;
using VALTETIA.Mobile.Services.App;
using VALTETIA.Mobile.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Point = System.Drawing.Point;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
    }
}
