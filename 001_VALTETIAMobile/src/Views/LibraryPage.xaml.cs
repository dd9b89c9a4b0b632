using VALTETIA.Mobile.Helpers;
using VALTETIA.SharedLibrary;
using VALTETIA.SharedLibrary.Data;
using Refit;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        public LibraryPage()
        {
            InitializeComponent();
        }

        private void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        async void TOCCollectionView1_SelectionChanged(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            var tappedItem = e.CurrentSelection.FirstOrDefault() as ContentsData;
            // Clearing the selection below raises this event again with nothing selected; that
            // pass, or a non-ContentsData item, must not navigate.
            if (tappedItem is null)
            {
                return;
            }

            // The selection is reset after pushing the lesson so picking the same entry again
            // still fires this event.
            await Navigation.PushAsync(new Views.LessonPage(tappedItem));
            ((CollectionView)sender).SelectedItem = null;
        }
    }
}
