/*
 * Shows the lesson screen from compiled XAML and, when given lesson contents, binds it to a view
 * model built from them and an optional teacher flag.
 */
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LessonPage : ContentPage
    {
        /// <summary>
        /// Leaves BindingContext unset, so the page's bindings have no source until one is
        /// assigned.
        /// </summary>
        public LessonPage()
        {
            InitializeComponent();
        }

        public LessonPage(ContentsData contents)
        {
            InitializeComponent();

            BindingContext = new LessonPageViewModel(contents);
        }

        public LessonPage(ContentsData contents, bool isTeacher)
        {
            InitializeComponent();

            // Passes the teacher flag through to the view model.
            BindingContext = new LessonPageViewModel(contents, isTeacher);
        }
    }
}
