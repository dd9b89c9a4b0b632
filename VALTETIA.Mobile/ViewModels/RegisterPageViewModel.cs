/*
 * Collects sign-up details from the page, checks them locally and sends them to the server's
 * register endpoint. RegisterCommand runs OnRegisterClicked, which first calls ValidateEntryAsync
 * and only then builds a RegisterModel from the public properties and posts it. Depending on the
 * server's reply, it records the registration (and on success the email) through the UserCookie
 * service and navigates to the login route, or it shows the server's message. The public
 * properties wrap private backing members and store a value only when it differs, without raising
 * change notifications.
 */
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Data;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace VALTETIA.Mobile.ViewModels
{
    public partial class RegisterPageViewModel : BaseViewModel
    {


        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);

        /// <summary>
        /// Resolved from the DependencyService in the constructor; it keeps the record that
        /// registration happened and which email was used.
        /// </summary>
        private readonly UserCookie _cookiesService;

        public Command RegisterCommand { get;  }
        public Command ShowVALTETIASiteCommand { get;}

        private string email { get; set; }
        private string confirmEmail { get; set; }

        private string password { get; set; }
        private string confirmPassword { get; set; }
        private string firstname { get; set; }
        private string lastname { get; set; }
        private string phoneNo { get; set; }
                                             
        private string sex { get; set; } 
        private byte[] imageData { get; set; } 

        private bool isEmailValid { get; set; }
        private bool isPasswordValid { get; set; }


        public RegisterPageViewModel()
        {

            _cookiesService = DependencyService.Get<UserCookie>();

            RegisterCommand = new Command(OnRegisterClicked);

        }

        private async void OnRegisterClicked()
        {
            // Validation runs before the busy check, so its alerts can appear even while a request
            // is in progress.
            if (await ValidateEntryAsync())
            {
                // ConfirmEmail is filled from Email, and no image is sent; the sex and imageData
                // members are not passed.
                RegisterModel registration = new()
                {
                    ConfirmEmail = this.Email,
                    ConfirmPassword = this.ConfirmPassword,
                    Email = this.Email,
                    Firstname = this.Firstname,
                    Lastname = this.Lastname,
                    ImageData = null,
                    Password = this.Password,
                    PhoneNo = this.PhoneNo,
                };

                if (IsBusy)
                    return;

                try
                {
                    if (!IsBusy)
                    {
                        IsBusy = true;
                    }

                    var res = await _endPointService.Register(registration);

                    // Success needs both the "Success" status and an Id of 0; a reply with only
                    // one of them falls to the other branches.
                    if (res.Status == "Success" && res.Id == 0)
                    {
                        _cookiesService.SetRegistration();
                        _cookiesService.SetEmail(Email);


                        await Application.Current.MainPage.DisplayAlert(AppResource.SUCCESS, AppResource.REG_SUCCEED, "Ok");

                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else if (res.Id == -3)
                    {
                        // An Id of -3, whatever the status, still marks the registration and goes
                        // to login, but it shows an information message and does not save the
                        // email.
                        _cookiesService.SetRegistration();
                        await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.USE_HF_EMAIL, "Ok");

                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else
                    {
                        // Any other reply shows the message text sent by the server.
                        await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, res.Message!, "Ok");

                    }

                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "OnRegisterClicked", "RegisterPageViewModel.cs" } });

                    // Exceptions from the request end here with a generic message; the busy flag
                    // is still reset in finally.
                    await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.UNABLE_TO_REG, "OK");
                }
                finally
                {


                    IsBusy = false;
                }
            }



        }


        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, showing one alert for
        /// it: first name, last name, email present, email valid, then passwords matching.
        /// IsEmailValid is only read here, not computed, so it must be set from outside before this
        /// runs; this class never sets it.
        /// </summary>
        private async Task<bool> ValidateEntryAsync()
        {
            if (string.IsNullOrWhiteSpace(Firstname))
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER + " " + AppResource.FIRSTNAME, "Ok");
                return false;
            }

            if (string.IsNullOrWhiteSpace(Lastname))
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER + " " + AppResource.LASTNAME, "Ok");
                return false;
            }

            if (string.IsNullOrWhiteSpace(Email))
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER + " " + AppResource.EMAIL, "Ok");
                return false;
            }
            if (!IsEmailValid)
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.INVALID_EMAIL, "Ok");
                return false;
            }


            // Only equality is checked, so two empty or two null passwords pass. IsPasswordValid
            // is not consulted.
            if (Password != ConfirmPassword)
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.PSSWD_NOT_MATCH, "Ok");
                return false;
            }


            return true;
        }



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




        public bool IsPasswordValid
        {
            get { return isPasswordValid; }
            set { if (isPasswordValid != value) { isPasswordValid = value;  } }
        }
        public bool IsEmailValid
        {
            get { return isEmailValid; }
            set { if (isEmailValid != value) { isEmailValid = value; } }
        }

    }
}
