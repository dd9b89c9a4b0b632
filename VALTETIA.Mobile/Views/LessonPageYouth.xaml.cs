/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML and, when given lesson
 * contents, binds to a LessonPageViewModelYouth built from them.
 */
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LessonPageYouth : ContentPage
{

	/// <summary>
	/// This constructor sets no BindingContext of its own.
	/// </summary>
	public LessonPageYouth()
	{
		InitializeComponent();
    }

	public LessonPageYouth(ContentsData contents, bool studentMode,
        ObservableCollection<ContentsData> contentsCollection, LanguagesData languageData)
	{
		InitializeComponent();
        // The page keeps no reference to these four arguments and only passes them to the view
        // model.
        BindingContext = new LessonPageViewModelYouth(contents, studentMode, contentsCollection, languageData);
    }

}
}
