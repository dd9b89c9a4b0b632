/*
 * Sends the user's registration details to the server when the Register command runs, then records
 * the result on the device and moves the app to another route. The string properties hold the form
 * values bound from the view, and OnRegisterClicked copies them into a RegisterModel at the moment
 * of the tap. The outcome is kept in the UserCookie store through SetRegistration, which later
 * taps read through IsRegistered to skip the request.
 */
using VALTETIA.Mobile.Services;
using System;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;
using Refit;
using Microsoft.AppCenter.Analytics;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class RegistrationViewModel : BaseViewModel
    {


        /// <summary>
        /// Refit client created once per view model from GlobalModule.BaseUri; Register is the only
        /// endpoint this class calls.
        /// </summary>
        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);

        /// <summary>
        /// Device-local store resolved from the Forms DependencyService in the constructor; it is
        /// read by IsRegistered and written by SetRegistration.
        /// </summary>
        private readonly UserCookie _cookiesService;

        public Command RegisterCommand { get; }
        public Command ShowVALTETIASiteCommand { get; }

        private string email { get; set; }
        private string confirmEmail { get; set; }

        private string password { get; set; }
        private string confirmPassword { get; set; }
        private string firstname { get; set; }
        private string lastname { get; set; }
        private string phoneNo { get; set; }
                                             
        private string sex { get; set; } 
        private byte[] imageData { get; set; }



        public RegistrationViewModel()
        {

            _cookiesService = DependencyService.Get<UserCookie>();

            // Command runs the async void handler without awaiting it, so Command never sees when
            // the request ends or whether it failed.
            RegisterCommand = new Command(OnRegisterClicked);

        }

        private async void OnRegisterClicked()
        {
            // A device that is already marked as registered skips the request and goes straight to
            // the contents route.
            if (_cookiesService.IsRegistered())
            {
                await Shell.Current.GoToAsync("//toc");

                return;
            }
            else
            {
                // Unlike RegisterPageViewModel, the confirm email is sent exactly as entered.
                RegisterModel registration = new()
                {
                    ConfirmEmail = this.ConfirmEmail,
                    ConfirmPassword = this.ConfirmPassword,
                    Email = this.Email,
                    Firstname = this.Firstname,
                    Lastname = this.Lastname,
                    ImageData = null,
                    Password = this.Password,
                    PhoneNo = this.PhoneNo,
                };



                // No busy guard or validation here; a failed request is reported instead of
                // escaping this async void handler.
                Response res;
                try
                {
                    // The response is awaited before anything is written to the device, so a
                    // request that throws leaves the device unregistered and a later tap sends it
                    // again.
                    res = await _endPointService.Register(registration);
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "OnRegisterClicked", "RegistrationViewModel.cs" } });
                    await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.UNABLE_TO_REG, "OK");
                    return;
                }



                // Any "Success" status counts, whatever the Id, and the email is not saved on the
                // device.
                if (res.Status == "Success")
                {
                    _cookiesService.SetRegistration();

                    await Application.Current.MainPage.DisplayAlert(AppResource.SUCCESS, AppResource.REG_SUCCEED, "Ok");

                    // The leading double slash makes this an absolute Shell route, so the login
                    // page replaces the current navigation stack instead of being pushed on top of
                    // it.
                    await Shell.Current.GoToAsync("//LoginPage");
                }
                else if (res.Id == -3)
                {
                    // An Id of -3 without a Success status still marks the device registered and
                    // goes to login, but shows the notice to use another email instead of the
                    // success message.
                    _cookiesService.SetRegistration();
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.USE_HF_EMAIL, "Ok");
                    await Shell.Current.GoToAsync("//LoginPage");
                }
                else
                {


                    // Any other reply shows the server's message under an information title, and
                    // the device stays unregistered.
                    await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, res.Message!, "Ok");
                }

                



            }
           
           
           
        }
       




        /// <summary>
        /// Filled by bindings from the view and read only when the command runs; fields never
        /// touched are sent as null.
        /// </summary>
        public string Email
        {
            get { return email; }
            set { if (email != value) { email = value;  } }
        }

        public string ConfirmEmail
        {
            get { return confirmEmail; }
            set { if (confirmEmail != value) { confirmEmail = value; } }
        }

        public string Password
        {
            get { return password; }
            set { if (password != value) { password = value;  } }
        }

        public string ConfirmPassword
        {
            get { return confirmPassword; }
            set { if (confirmPassword != value) { confirmPassword = value; } }
        }

        public string Firstname
        {
            get { return firstname; }
            set { if (firstname != value) { firstname = value; } }
        }
        public string Lastname
        {
            get { return lastname; }
            set { if (lastname != value) { lastname = value; } }
        }

        public string PhoneNo
        {
            get { return phoneNo; }
            set { if (phoneNo != value) { phoneNo = value; } }
        }


    }
}
