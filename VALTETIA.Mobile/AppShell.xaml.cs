/*
 * Defines the app's shell. The constructor registers two page routes, binds the shell to itself so
 * its XAML can use NavigateCommand, and requests the device ID through GlobalModule. Navigation
 * either appends a route to the current location or pushes a page onto the navigation stack, and
 * both close the flyout afterwards. A menu handler logs the user out and returns to the login
 * route.
 */
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Tables;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace VALTETIA.Mobile
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Each read of this property builds a new Command around Navigate, and the command
        /// parameter arrives as Navigate's route argument.
        /// </summary>
        public ICommand NavigateCommand => new Command(Navigate);
        Dictionary<string, Type> routes = new Dictionary<string, Type>();

        /// <summary>
        /// Refit builds the client from the IEndPointService interface when the field is
        /// initialized, using GlobalModule.BaseUri as its base address.
        /// </summary>
        private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(GlobalModule.BaseUri);
        public AppShell()
        {
            InitializeComponent();
            Routing.RegisterRoute("registration", typeof(RegistrationPage));
            Routing.RegisterRoute("cartst", typeof(ManualTeacherPage));

            // Bindings in the shell's XAML resolve against the shell's own properties, such as
            // NavigateCommand.
            BindingContext = this;

            GlobalModule.GetDeviceID();
        }

        private async Task TestingAsync()
        {
            Tables.Payment pmnts = new Tables.Payment
            {
                Amount = 400.00m,
                Category = "s",
                CYear = "2021-2022",
                Descrip = "MAN",
                Email = "buyer@mail.example",
                Language = "IGB",
                Reference = "GCPTBDCE2021071506380266B118896IGB"
            };


            try
            {
                PaymentData paymentData = new PaymentData()
                {
                    Amount = pmnts.Amount,
                    Category = pmnts.Category,
                    Currency = "NGN",
                    PaymentRef = pmnts.Reference,
                    Language = pmnts.Language,
                    CYear = pmnts.CYear,
                    OwnerEmail = pmnts.Email,
                    Descrip = "MAN"
                };
                paymentData.Category = "s";

                App.Database.Save(pmnts);
            }
            catch (Exception ex)
            {
                // Any failure while building or saving is shown as an alert instead of escaping
                // the task.
                await Application.Current.MainPage.DisplayAlert("Error!", ex.Message, "OK");
            }
        }

        private async void OnMenuItemClicked(object sender, EventArgs e)
        {
            // Logging out clears the login flag, so the next login asks the server again.
            DependencyService.Get<UserCookie>().Set("IsLoggedIn", false);
            // The leading // makes the route absolute, so it replaces the navigation stack instead
            // of pushing onto it.
            await Shell.Current.GoToAsync($"//LoginPage");
        }

        async Task PushPage(Page page)
        {
            await Current.Navigation.PushAsync(page);
            Current.FlyoutIsPresented = false;
        }
        async void Navigate(object route)
        {
            var state = Shell.Current.CurrentState;
            // The route is relative to the current location. For example, at //home with route
            // "registration", the target becomes //home/registration.
            await Shell.Current.GoToAsync($"{state.Location}/{route}");
            Current.FlyoutIsPresented = false;
        }

        void RegisterRoutes()
        {
            routes.Add("registration", typeof(RegistrationPage));
            foreach (KeyValuePair<string, Type> item in routes)
                Routing.RegisterRoute(item.Key, item.Value);
        }
    }
}
