using VALTETIA.Mobile.Tables;
using VALTETIA.SharedLibrary.Data;
using VALTETIA.Mobile.Resources.Culture;
using Microsoft.AppCenter.Analytics;
using Refit;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace VALTETIA.Mobile.Services
{
    public static class PaymentService
    {
        /// <summary>
        /// One client is built and shared by every call, bound to GlobalModule.BaseUri.
        /// </summary>
        private static readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
        private static readonly UserCookie _cookies = new UserCookie();

        private static bool IsBusy { get; set; }
        private static string message { get; set; }

        /// <summary>
        /// Execute this service if the user has already disbursed her fund to VALTETIA's bank acccount
        /// but for some reason, this app couldn't process the transaction. For such cases,
        /// the user would usually be provided with the Bank Teller Ref which is unique to her 
        /// transaction record on the bank's system.
        /// 
        /// </summary>
        /// <param name="EnteredReference"> This is the Bank Teller Ref  let's call this source transaction ref.
        ///                                 This value must be passed in as the entered reference
        /// </param>
        /// <returns></returns>
        public static async Task<string> ResolvePaymentAsyn(string EnteredReference)
        {
            message = "busy";
            // A second call while one is in progress returns null at once.
            if (IsBusy)
                return null;

            try
            {
                // Set inside the try so the finally clears it on every exit, including the early
                // returns.
                IsBusy = true;
                var email = _cookies.GetEmail();

                // Without internet, no request is made and null is returned.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return null; }
                var deviceId = GlobalModule.GetDeviceID();

                var c = await _endPointService.ResolveFailedManualPayment(EnteredReference, deviceId);
                // Every server reply, whether missing, rejected or accepted, records "yes" as the
                // last purchase response. The offline path and exceptions do not.
                if (c is null || !c.Status)
                {
                    _cookies.SetLastPurchaseResponse("yes");
                    return null;
                }

                // response is fine not nessesarily the transaction reference was validated
                // but we are more interested at
                // 1. statusCode == 200, that is the validation went ok
                // 2. statusCode != 200
                if (c.StatusCode != "200")
                {
                    _cookies.SetLastPurchaseResponse("yes");
                    return null;
                }

                // confirm what the user purchased i.e language and category
                if (c.Category == "t") _cookies.SetPayment(c.Language, true);  // teacher's guide
                    else if (c.Category == "s") _cookies.SetPayment(c.Language); // student's manual

                // The entered reference is decoded locally, and only its unique device id is
                // flagged in the cookies.
                var (refDeviceId, languageId, tempEmail, transRef, uniqueDevId, decodedCategory) = GlobalModule.UnscramblePaymentRef(EnteredReference);
                _cookies.Set(uniqueDevId, true);

                // save purchases details in the Payment table
                var payment = new Payment
                {
                    Amount = c.Amount,
                    Category = c.Category,
                    CYear = c.CYear,
                    Descrip = c.Descrip,
                    Email = email,
                    Language= c.Language,
                    PaymentDate = c.PaymentDate,
                    Reference = c.Reference,
                    LanguageLabel = c.LanguageLabel
                };
                // Email comes from the stored cookie, not from the server response.
                App.Database.Save(payment);
                _cookies.SetLastPurchaseResponse("yes");
                // Only success returns text. Null covers busy, offline, rejected replies and
                // exceptions alike.
                return c.LanguageLabel + ", " + AppResource.PAY_SUCCEED;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;

            }
            // Reached only after an exception, which is discarded.
            return null;
        }
    }
}
