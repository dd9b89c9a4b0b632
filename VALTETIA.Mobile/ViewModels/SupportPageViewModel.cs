using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using VALTETIA.Mobile.Views;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    /// <summary>
    /// Support: the contacts, and resolving a payment the app could not record.
    /// </summary>
    public partial class SupportPageViewModel : BaseViewModel
    {
        [RelayCommand]
        async Task ShowContactPage()
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new ContactPage());
        }

        [RelayCommand]
        async Task ShowResolvePayment()
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ResolvePaymentPage());
        }
    }
}
