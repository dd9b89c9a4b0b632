/*
 * Lets a user recover a payment that failed to unlock content by entering its transaction
 * reference. ResolvePaymentAsyn checks the stored email, the entered reference and full internet
 * access, then asks the server to look up the reference for this device. The reply must report
 * success and give the local email both as the payment's email and as the device's email. Only
 * then is an unlock key derived from the reference and stored through UserCookie, and a Payment
 * record saved to the local database. Each failed check shows its own alert and stops; any
 * exception ends in one generic message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using VALTETIA.Mobile.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using VALTETIA.Mobile.Resources.Culture;
using Refit;
using Newtonsoft.Json;
using VALTETIA.Mobile.Tables;
using Microsoft.AppCenter.Analytics;
using VALTETIA.SharedLibrary.Data;
using System.Runtime.CompilerServices;
using MonkeyCache.FileStore;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class ResolvePaymentViewModel : BaseViewModel
    {


        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);




        private string enteredReference { get; set; }






        public Command ResolvePaymentCommand { get; }




        UserCookie _cookies;




        public ResolvePaymentViewModel()
        {
            _cookies = DependencyService.Get<UserCookie>();


            // Wraps the task method in an async lambda so it fits the Command's action signature.
            ResolvePaymentCommand = new Command(async () => await ResolvePaymentAsyn());
        }




        #region Properties
        /// <summary>
        /// Get/set the Reference entered by User that they failed.
        /// </summary>
        public string EnteredReference
        {
            get => enteredReference;
            set
            {
                if (enteredReference != value)
                {
                    enteredReference = value;
                    // Raises the change notification so bindings pick up the new reference.
                    OnPropertyChanged();
                }
            }
        }





        private async Task ResolvePaymentAsyn()
        {
            // Ignores a second tap while a resolve is running.
            if (IsBusy)
                return;

            try
            {

                IsBusy = true;



                // This is the email saved at registration; without it the user is treated as not
                // registered.
                string? email = _cookies.GetEmail();

                if (string.IsNullOrWhiteSpace(email))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.NOT_REGISTERED, "OK");
                    return;
                }


                if (string.IsNullOrWhiteSpace(EnteredReference))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER_TRANS_REF, "OK");

                    return;
                }

                // Only full internet passes this check; constrained access is refused.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.NO_INTERNET, "OK");

                    return;
                }



                // The device identifier is sent with the reference so the reply can name the email
                // linked to this device.
                string didValue = GlobalModule.GetDeviceID();


                ResolvePaymentData? resolvedPaymentData = await _endPointService.ResolveFailedManualPayment2(EnteredReference, didValue);


                // A null reply and a false Status are both treated as an invalid reference.
                if (resolvedPaymentData is null || !resolvedPaymentData.Status)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.INVALID_REF, "OK");

                    return;
                }

                // Both emails from the server must equal the local one. The payment email is
                // checked first, so if both differ, only the "different account" message is shown.
                if (email != resolvedPaymentData.Email)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.TRANS_MADE_ON_DIFF_ACCT, "OK");

                    return;

                }
                else if (email != resolvedPaymentData.EmailIdentifiedWithDevice) //validate the product bught belongs to the person reqing reolve, email
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.TRANS_NOT_ID_WIT_DVCE, "OK");

                    return;

                }

                // A null Reference throws on Length, and that ends in the catch.
                string stripped_ref = resolvedPaymentData.Reference;
                string? updated_ref = null;


                // A 52-character reference is unscrambled to get the key to unlock; any other
                // reference is cut to its first 15 characters, which throws if it is shorter than
                // 15 and lands in the catch.
                if (stripped_ref.Length == 52)
                {
                    updated_ref = GlobalModule.UnscramblePaymentRef(paymentRef: resolvedPaymentData.Reference).reference;
                }
                else
                {
                    updated_ref = resolvedPaymentData.Reference[..15];
                }
                // Stores the derived key with the value true in the cookie store.
                _cookies.Set(updated_ref, true);


                // Save the promblem paid reference in the local payment history


                Payment payment = new Payment()
                {
                    Amount = resolvedPaymentData.Amount,
                    Category = resolvedPaymentData.Category,
                    CYear = resolvedPaymentData.CYear,
                    Descrip = resolvedPaymentData.Descrip,
                    Email = email,
                    Language = resolvedPaymentData.Language,
                    PaymentDate = resolvedPaymentData.PaymentDate,
                    Reference = resolvedPaymentData.Reference,
                    LanguageLabel = resolvedPaymentData.LanguageLabel

                };

                // The saved record keeps the full server reference, not the derived key, together
                // with the local email.
                await App.Database.Save(payment);

                await Application.Current.MainPage.DisplayAlert(AppResource.SUCCESS, AppResource.TRANS_SUCESSFLY_RSVLD + " " + resolvedPaymentData.LanguageLabel, "OK");




            }
            catch (Exception ex)
            {

                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "ResolvePayment", "ResolvePaymentViewModel.cs" } });

                await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.TRANS_UNABLE_RSVL, "OK");
            }
            finally
            {
                // Reset on every path, including the early returns above.
                IsBusy = false;

            }



        }


        #endregion
    }
}
