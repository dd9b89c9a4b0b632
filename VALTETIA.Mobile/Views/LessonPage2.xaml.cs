/*
 * Code-behind for a XAML page whose bindings draw on a LessonPageViewModel built from the supplied
 * contents data.
 */
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LessonPage2 : ContentPage
{
	/// <summary>
	/// Leaves BindingContext unset, so the page's bindings have no source until one is assigned.
	/// </summary>
	public LessonPage2()
	{
		InitializeComponent();
	}

	public LessonPage2(ContentsData contents)
	{
		InitializeComponent();
		BindingContext = new LessonPageViewModel(contents);
	}
}
