/*
 * Runs a Paystack inline payment inside a hybrid web view and records the result both locally and
 * on the server. The constructor that takes models fills in the Paystack request, builds a
 * PaymentData whose amount depends on the caller code, stores last-purchase markers through the
 * UserCookie service and passes the serialized request to the web view. A success event from the
 * view leads to RecordPayment, which saves a Payment row to the local database and then posts a
 * PaymentData to the endpoint. RecordPayment reads the _paymentData that LoadPlugin builds, so
 * LoadPlugin has to run first.
 */
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Tables;
using VALTETIA.Mobile.Resources.Culture;
 
using VALTETIA.SharedLibrary.Data;
using Newtonsoft.Json;
using Plugin.PaystackInline.Forms.Plugin;
using Refit;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 

namespace VALTETIA.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPage : ContentPage
    { 
        private UserCookie _cookiesService;
        internal static readonly string payment_key = "PAYSTACK_PUBLIC_KEY_PLACEHOLDER";
        internal static readonly string Sub_Account = "PAYSTACK_SUBACCOUNT_PLACEHOLDER";
        internal static readonly string alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        PaystackModel _paystackModel = new PaystackModel();
        private ContentsData _manualModel = new ContentsData();

        private PaymentData _paymentData;

        /// <summary>
        /// Refit client created when the field is initialized, using GlobalModule.BaseUri as its
        /// base address.
        /// </summary>
        readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
        readonly Random _random = new Random();

        public PaymentPage()
		{
			InitializeComponent ();
		}
        /// <summary>
        /// The fields are set before LoadPlugin runs because LoadPlugin reads _paystackModel and
        /// _manualModel. Since the same objects are passed in, the copies onto paystack keep its
        /// email, amount and ref unchanged.
        /// </summary>
        public PaymentPage(ContentsData manualModel, PaystackModel paystackModel)
		{
            InitializeComponent();
            _manualModel = manualModel;
            _paystackModel = paystackModel;
            // Resolved before LoadPlugin, which writes to the cookie service.
            _cookiesService = DependencyService.Get<UserCookie>();
            LoadPlugin(manualModel, paystackModel);

        }
        private void LoadPlugin(ContentsData manual, PaystackModel paystack)
        {
            // With a blank email nothing is set: the web view gets no data and _paymentData stays
            // null.
            if (string.IsNullOrWhiteSpace(paystack.email))
            {
                return;
            }
            paystack.key = payment_key;
            paystack.email = _paystackModel.email;
            paystack.amount = _paystackModel.amount;
            paystack.subaccount = Sub_Account;
            paystack.@ref = _paystackModel.@ref;
            paystack.currency = "NGN";  
            
            _paymentData = new PaymentData();
            
            // Caller "s" takes PriceActual and "t" takes PriceActualTeacher. Any other value
            // leaves Amount at its default and stores no purchase type.
            if (manual.Caller == "s")
            {
                _cookiesService.SetLastPurchaseType("s");
                _paymentData.Amount = manual.PriceActual;
            }
            else if (manual.Caller == "t")
            {
                _cookiesService.SetLastPurchaseType("t");
                _paymentData.Amount = manual.PriceActualTeacher;
            }

            _paymentData.PaymentRef = paystack.@ref;
            _paymentData.Currency = "NGN";
            _paymentData.Category = _manualModel.Category;
            _paymentData.OwnerEmail = paystack.email;
            _paymentData.Descrip = "MAN";

            _cookiesService.SetLastPurchaseLanguage(_manualModel.Languages);       
            _cookiesService.SetLastPurchaseRef(_paymentData.PaymentRef);
            // "no" marks the purchase as pending. It becomes "yes" when the view is closed or when
            // the server confirms.
            _cookiesService.SetLastPurchaseResponse("no");
            // The serialized request is what the web view uses to start the payment.
            hybridWebView.Data = JsonConvert.SerializeObject(paystack);
        }
        private void TransactionEnded(string data)
        {
            DisplayAlert("Alert", "Hello " + data, "OK");
        }

        private void TransactionClose()
        {
            DisplayAlert("WebView Closed", "Close button clicked", "ok");
        }

        private void HybridWebView_PaymentClosed(object sender, string e)
        {  
            // Closing the view also sets the response marker to "yes".
            _cookiesService.SetLastPurchaseResponse("yes");
            DisplayAlert(AppResource.CANCEL, AppResource.PAY_CANCELLED, "Ok");
        }

        private async void hybridWebView_PaymentSuccessful(object sender, string e)
        { 
            await DisplayAlert(AppResource.SUCCESS + " " + e, AppResource.PAY_SUCCEED, "OK");
            // The alert is awaited first, so the payment is recorded only after the user dismisses
            // it.
            await RecordPayment();
        }

        private async Task<Response> RecordPayment()
        {
            // The unpacked tuple supplies the cookie key (Item5), language (Item2), year (Item4)
            // and label (Item6).
            var reference = GlobalModule.UnscramblePaymentRef(_paystackModel.@ref);

            // Add to cookies
            _cookiesService.Set(reference.Item5, true);

            // Save payment details for payment record page
            Payment payment = new Payment
            {
                Amount = _paymentData.Amount,
                Category = _manualModel.Category,
                CYear = reference.Item4,
                Descrip = _paymentData.Descrip,
                Email = _paymentData.OwnerEmail,
                Language = reference.Item2,
                PaymentDate = DateTime.Now,
                Reference = _paymentData.PaymentRef,
                LanguageLabel = reference.Item6
            };
            // The local save happens before the server call, so the local row exists even if the
            // request fails.
            App.Database.Save(payment);

            // Record transaction on server
            PaymentData paymentData = new PaymentData();
            paymentData.Amount = _paymentData.Amount;
            paymentData.Currency = _paymentData.Currency;
            paymentData.PaymentRef = _paymentData.PaymentRef;
            paymentData.Language = _manualModel.Languages;
            paymentData.CYear = _manualModel.CYear;
            paymentData.OwnerEmail = _paymentData.OwnerEmail;
            paymentData.Descrip = _paymentData.Descrip;
            // The server record's Category gets the caller code, while the local row uses
            // _manualModel.Category.
            paymentData.Category = _manualModel.Caller;
            Response success = await _endPointService.RecordTransaction(paymentData);
            // The response is set to "yes" only when Status is "Success" and Id is 0. Any other
            // reply leaves it at "no".
            if (success.Status == "Success" && success.Id == 0)
            {
                _cookiesService.SetLastPurchaseResponse("yes");
            }
            return success;
        }
    }
}
