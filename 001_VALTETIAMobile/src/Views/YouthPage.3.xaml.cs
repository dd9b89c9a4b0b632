using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using VALTETIA.Models;
using Xamarin.Forms.Xaml.Diagnostics;

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class YouthPage : ContentPage
	{
		/// <summary>
		/// Each lesson's swipe buttons pass its Id to commands on the collection view's
		/// BindingContext.
		/// </summary>
		public YouthPage ()
		{
			
		}
	}
}
