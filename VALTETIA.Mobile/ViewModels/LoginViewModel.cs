/*
 * Validates the typed email and password, sends them to the server's Login endpoint through a
 * Refit client, and on success stores the email and login state in UserCookie before going to the
 * //toc route. When UserCookie already reports a login the server is not called and the user goes
 * straight to that route. IsBusy keeps a second tap from sending another request, and server
 * replies and exceptions are turned into alerts. A second command opens the website in the system
 * browser.
 */
using System.Threading.Tasks;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Data;
using Refit;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels;

public class LoginViewModel : BaseViewModel
{
    /// <summary>
    /// Refit builds the client from the IEndPointService interface against GlobalModule.BaseUri
    /// when the view model is created.
    /// </summary>
    private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
    private UserCookie _cookiesService;

    public Command LoginCommand { get; }
    public Command ShowVALTETIASiteCommand { get; }

    /// <summary>
    /// Backing stores for Email and Password; they are public themselves, and neither they nor the
    /// wrapping properties raise change notifications.
    /// </summary>
    public string email { get; set; }
    public string password { get; set; }
    /// <summary>
    /// These start false, and nothing in this class sets them, so validation fails until
    /// IsPasswordValid and IsEmailValid are set to true from outside.
    /// </summary>
    private bool isEmailValid { get; set; }
    private bool isPasswordValid { get; set; }

    public LoginViewModel()
    {
        _cookiesService = DependencyService.Get<UserCookie>();
        LoginCommand = new Command(OnLoginClicked);
        ShowVALTETIASiteCommand = new Command(() => ShowVALTETIASite());
    }

    async void OnLoginClicked(object obj)
    {
        // When already logged in, a typed Email is saved; an empty one keeps the saved Email.
        if(_cookiesService.IsLoggedIn())
        {
            if (!string.IsNullOrWhiteSpace(this.Email))
                _cookiesService.SetEmail(this.Email);
            await Shell.Current.GoToAsync("//toc");
            return;
        }
        bool passed = await ValidateEntryAsync();
        if(passed == false)
        {
            return;
        }
        LoginModel login = new LoginModel { Email = this.Email, Password = this.Password };
        // A second tap while a request is running sends no other login.
        if (this.IsBusy)
            return;
        try
        {
            if(!this.IsBusy)
            {
                this.IsBusy = true;
            }
            Response resp = await _endPointService.Login(login);
            // Only Status "Success" with Id 0 counts as a login; Id -1 and -2 pick the password
            // and email messages whatever Status says, and any other reply gets the general error.
            if (resp.Status == "Success" && resp.Id == 0)
            {
                // Email, registration and login are stored before navigating, so a later tap takes
                // the already-logged-in path and skips the server.
                _cookiesService.SetEmail(this.Email);
                _cookiesService.SetRegistration();
                _cookiesService.SetLogin();
                await Shell.Current.GoToAsync("//toc");
                return;
            }
            if(resp.Id == -1)
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.INVALID_PASSWD, "Ok");
                return;
            }
            if (resp.Id == -2)
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.INVALID_EMAIL, "Ok");
                return;
            }
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "Ok");
        }
        catch (System.Exception ex)
        {
            // A server that cannot be reached is reported instead of escaping this async void.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { nameof(OnLoginClicked), "LoginViewModel.cs" } });
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "Ok");
        }
        finally
        {
            // Cleared after a success, an alert or an exception alike, so the next tap can try
            // again.
            this.IsBusy = false;
        }
    }

    async Task<bool> ValidateEntryAsync()
    {
        // Checks run in this order and stop at the first failure with a single alert: empty email,
        // empty password, IsPasswordValid, then IsEmailValid.
        if (string.IsNullOrWhiteSpace(Email))
        {
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER_EMAIL, "Ok");
            return false;
        }
        if (string.IsNullOrWhiteSpace(Password))
        {
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ENTER_PASSWRD, "Ok");
            return false;
        }
        if (!IsPasswordValid)
        {
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.MINIMUM_PSSWD, "Ok");
            return false;
        }
        if (!IsEmailValid)
        {
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.INVALID_EMAIL_FORMAT, "Ok");
            return false;
        }
        return true;
    }

    public string Email
    {
        get => email;
        set
        {
            if (email != value)
            {
                email = value;
            }
        }
    }

    public string Password
    {
        get => password;
        set
        {
            if (password != value)
            {
                password = value;
            }
        }
    }
    /// <summary>
    /// Use to determine if email is valid
    /// </summary>
    public bool IsEmailValid
    {
        get => isEmailValid;
        set
        {
            if (isEmailValid != value)
            {
                isEmailValid = value;
            }
        }
    }

    /// <summary>
    /// Use to determine if password is valid
    /// </summary>
    public bool IsPasswordValid
    {
        get => isPasswordValid;
        set
        {
            if (isPasswordValid != value)
            {
                isPasswordValid = value;
            }
        }
    }

    /// <summary>
    /// Launch our website using the system preferred browser
    /// </summary>
    private async void ShowVALTETIASite()
    {
        await Browser.OpenAsync("https://ministry-site.example/", BrowserLaunchMode.SystemPreferred);
    }
}
