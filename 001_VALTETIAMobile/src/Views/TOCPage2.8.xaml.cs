using VALTETIA.Mobile.Modal;
using VALTETIA.SharedLibrary.Note;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TOCPage2 : ContentPage
	{
	}
}
