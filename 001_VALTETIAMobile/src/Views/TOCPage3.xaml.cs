using System;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage3 : ContentPage
    {
        public TOCPage3()
        {
            InitializeComponent();
        }

        async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection fires this handler again with null, and returning here stops
            // that from opening another page.
            if (!(e.SelectedItem is ContentsData item))
                return;

            await Navigation.PushAsync(new LessonPage(item));
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Both lists share one handler.
        /// </summary>
        void lvQuarter3_ItemSelected(object sender, SelectedItemChangedEventArgs e) => lvQuaterOne_ItemSelected(sender, e);
    }
}
