/*
 * Opens a details page for whichever manual the user taps in the page's collection view.
 */
using System.Linq;
using VALTETIA.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualPage : ContentPage
    {
        public ManualPage()
        {
            InitializeComponent();
        }

        private async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var slectedItem = e.CurrentSelection.FirstOrDefault() as Manual;

            // An empty selection or a non-Manual item yields null here, including the event raised
            // when the selection is cleared below.
            if (slectedItem == null)
                return;

            // Clearing the selection after navigating lets the same manual be tapped again.
            await Navigation.PushAsync(new ManualDetailsPage(slectedItem));
            ((CollectionView)sender).SelectedItem = null;
        }

    }
}
