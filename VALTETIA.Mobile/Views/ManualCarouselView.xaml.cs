/*
 * Builds a compiled-XAML page; one constructor leaves its binding context unset, the other binds
 * it to a ManualCarouselViewModel built from the given CartsData list.
 */
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualCarouselView : ContentPage
    {

        public ManualCarouselView()
        {
            // No view model is set here, so the page's bindings stay empty until a caller sets
            // BindingContext.
            InitializeComponent();
        }

        public ManualCarouselView(ObservableCollection<CartsData> manualList)
        {
            InitializeComponent();
            this.BindingContext = new ManualCarouselViewModel(manualList);
        }

    }
}
