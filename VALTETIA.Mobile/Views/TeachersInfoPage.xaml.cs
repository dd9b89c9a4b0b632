using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the Descrip and NoteToTeacher of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeachersInfoPage : LanguageAccessoryPage
    {
        public TeachersInfoPage()
        {
            InitializeComponent();
        }
    }
}
