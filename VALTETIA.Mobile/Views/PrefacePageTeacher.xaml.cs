using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the PrefaceTitle and PrefaceTeacher of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrefacePageTeacher : LanguageAccessoryPage
    {
        public PrefacePageTeacher()
        {
            InitializeComponent();
        }
    }
}
