using System;
using System.Diagnostics;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Dtos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(ChapterId), "chapterId")]
    public partial class TOCPage : ContentPage
    {
        public TOCPage()
        {
            InitializeComponent();
            // The view model is created here, before any navigation query is applied, so the
            // ChapterId setter always finds a TOCViewModel in BindingContext unless something
            // replaces it.
            BindingContext = new TOCViewModel();
        }

        public string ChapterId
        {
            set
            {
                // Shell passes query values still URL-encoded, so the id is unescaped before use.
                string chapterId = Uri.UnescapeDataString(value);

                // Find this chapter's toc items and assign them here.
                var dto = new GetEducationMaterialDto { EducationMaterialChapterId = chapterId };
                Debug.WriteLine($"Chapter Id: {chapterId}");
                if (BindingContext is TOCViewModel vm)
                {
                    // The result is not awaited here, so entries appear only when the view model
                    // fills them in.
                    vm.FetchEducationMaterialToC(dto);
                }
            }
        }

        private void CollectionView_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
