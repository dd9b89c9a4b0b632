/*
 * Loads the stored payments from the app's local database into a bindable collection once, when
 * the view model is built. The load is started without waiting, so the list fills in after the
 * page appears.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VALTETIA.Mobile.Tables;
using VALTETIA.SharedLibrary.Data;
using MonkeyCache.FileStore;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public class PaymentHistoryViewModel : BaseViewModel
    {
        public ObservableCollection<Payment> PaymentHistory { get; private set; }


        public PaymentHistoryViewModel()
        {
            PaymentHistory = new ObservableCollection<Payment>();
            GetHistoryAsync();
        }


        private async Task GetHistoryAsync()
        {
            // Clearing first keeps a repeated load from showing payments twice.
            PaymentHistory.Clear();

            var result = await App.Database.GetPayment();

            foreach (var item in result)
            {
                PaymentHistory.Add(item);
            }
        }


    }
}
