using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
	/// <summary>
	/// Landing Page class
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LandingPage : ContentPage
	{
		/// <summary>
		/// Initializes the Landing Page class
		/// </summary>
		public LandingPage()
		{
			// Builds the XAML layout; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
