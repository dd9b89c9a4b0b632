using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the PrefaceTitle and Preface of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrefacePage : LanguageAccessoryPage
    {
        public PrefacePage()
        {
            InitializeComponent();
        }
    }
}
