using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    /// <summary>
    /// Shows the HYMN and HYMNBody of the saved language from the cached catalogue.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HYMNPage : LanguageAccessoryPage
    {
        public HYMNPage()
        {
            InitializeComponent();
        }
    }
}
