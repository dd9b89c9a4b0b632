/*
 * Code-behind for a page that pushes a details page for whichever Manual is picked in its
 * CollectionView, then clears the selection.
 */
using System.Linq;
using VALTETIA.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualTeacherPage : ContentPage
    {
        public ManualTeacherPage()
        {
             InitializeComponent();
        }

        private async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This returns when the selection is empty, as after the deselect below resets it, or
            // when the first item isn't a Manual.
            if (!(e.CurrentSelection.FirstOrDefault() is Manual selectedManual))
                return;

            // Navigate to the details page with the selected manual
            await Navigation.PushAsync(new ManualDetailsPage(selectedManual));

            // Deselect the item
            ((CollectionView)sender).SelectedItem = null;
        }
    }
}
