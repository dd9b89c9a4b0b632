using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Models.Responses;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibraryPage : ContentPage
    {
        /// <summary>
        /// The subject and grade whose study material this library page shows.
        /// </summary>
        private SubjectGrade _subjectGrade;
    }
}
