/*
 * Drives the login and registration screens through Phone.Run commands and checks the screen text
 * each command returns. Register and LogIn type into the entries in order and return the text
 * shown after the final tap, so a test can assert on the alert or page that tap leads to. Accounts
 * are created on the server process the whole collection shares, so each test uses its own e-mail
 * address. The phone's data folder, by contrast, is new for every test.
 */
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class AccountTests : PhoneTest
    {
        public AccountTests(ServerFixture server) : base(server) { }

        /// <summary>
        /// Taps Logout first so the flow starts from the login page, then opens registration from
        /// there. The password goes into both password entries so that they match.
        /// </summary>
        static string Register(VALTETIA.Host.Phone phone, string email, string password)
        {
            phone.Run("tap Logout");
            phone.Run("tap REGISTER");
            phone.Run("type First name Ada");
            phone.Run("type Last name Obi");
            phone.Run("type E-mail " + email);
            phone.Run("type Password " + password);
            phone.Run("type Confirm Password " + password);
            return phone.Run("tap REGISTER");
        }

        /// <summary>
        /// Expects the login page to be showing already. It fills both entries and returns the text
        /// shown after Login is tapped, which carries any alert that tap raised.
        /// </summary>
        static string LogIn(VALTETIA.Host.Phone phone, string email, string password)
        {
            phone.Run("type E-mail " + email);
            phone.Run("type Password " + password);
            return phone.Run("tap Login");
        }

        [Fact]
        public void RegisteringThenLoggingInWithTheRightPasswordOpensTheTableOfContents()
        {
            var phone = StartPhone();
            Assert.Contains("ALERT Success: Registration Completed", Register(phone, "ada@mail.example", "longsecret"));
            // Dismissing the success alert is what brings the app back to the login page.
            Assert.Contains("== LoginPage", phone.Run("answer Ok"));

            // A wrong password and an unknown e-mail give different alerts, which needs the
            // account from the registration above to be stored on the server.
            Assert.Contains("ALERT Information: Invalid password", LogIn(phone, "ada@mail.example", "wrongpassword"));
            phone.Run("answer Ok");
            Assert.Contains("ALERT Information: Invalid email", LogIn(phone, "nobody@mail.example", "longsecret"));
            phone.Run("answer Ok");
            Assert.Contains("== TOCPage", LogIn(phone, "ada@mail.example", "longsecret"));
            // A successful login leaves the e-mail saved under the Preferences key Email.
            Assert.Equal("ada@mail.example", Xamarin.Essentials.Preferences.Get("Email", ""));
        }

        [Fact]
        public void RegisteringAnExistingAccountSendsTheUserToLogIn()
        {
            var phone = StartPhone();
            Register(phone, "twice@mail.example", "longsecret");
            phone.Run("answer Ok");

            // Registering the same address a second time brings this alert, and its Ok leads to
            // login rather than back to registration.
            Assert.Contains("ALERT Information: This e-mail address is already registered", Register(phone, "twice@mail.example", "longsecret"));
            Assert.Contains("== LoginPage", phone.Run("answer Ok"));
        }

        [Fact]
        public void LoginChecksTheEntriesBeforeTheServer()
        {
            var phone = StartPhone();
            phone.Run("tap Logout");

            // With both entries left empty, the e-mail check is the one that answers.
            Assert.Contains("ALERT Information: Enter Email", phone.Run("tap Login"));
            phone.Run("answer Ok");
            Assert.Contains("ALERT Information: Password must be", LogIn(phone, "ada@mail.example", "short"));
            phone.Run("answer Ok");
            Assert.Contains("ALERT Information: Invalid email format", LogIn(phone, "not-an-email", "longsecret"));
        }

        [Fact]
        public void ALoginThatCannotReachTheServerSaysSomethingWentWrong()
        {
            var phone = StartPhone();
            phone.Run("tap Logout");
            var nobody = ServerFixture.FreeLocalAddress();
            // Swaps the view model's private Refit client for one aimed at a local port where
            // nothing listens, so the login call cannot connect. The field name has to match the
            // view model's field, because otherwise GetField returns null and the test throws
            // before it logs in.
            typeof(ViewModels.LoginViewModel).GetField("_endPointService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(phone.CurrentPage().BindingContext, Refit.RestService.For<Services.IEndPointService>(nobody));

            Assert.Contains("ALERT Error: Oops something went wrong", LogIn(phone, "ada@mail.example", "longsecret"));
        }

        [Fact]
        public void AfterLogoutTheNextLoginAsksTheServerAgain()
        {
            var phone = StartPhone();
            Register(phone, "out@mail.example", "longsecret");
            phone.Run("answer Ok");
            LogIn(phone, "out@mail.example", "longsecret");

            phone.Run("tap Logout");

            // The wrong password is only caught here if this login goes to the server again after
            // Logout.
            Assert.Contains("ALERT Information: Invalid password", LogIn(phone, "out@mail.example", "wrongpassword"));
        }
    }
}
