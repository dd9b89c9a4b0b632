using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using VALTETIA.Host;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    /// <summary>Starts the server stand-in once, on a free port of this machine, for every test.</summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly Process server;
        public string BaseUri { get; }

        public ServerFixture()
        {
            BaseUri = FreeLocalAddress();
            var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            var dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Server/bin", configuration, "net10.0/VALTETIA.Server.dll"));
            var start = new ProcessStartInfo("dotnet", $"\"{dll}\"") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            start.Environment["VALTETIA_SERVER_URL"] = BaseUri;
            server = Process.Start(start);
            server.OutputDataReceived += (_, _) => { };
            server.ErrorDataReceived += (_, _) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            using var http = new HttpClient();
            for (var tries = 0; ; tries++)
            {
                try { http.GetStringAsync(BaseUri + "/home/retrieveprogramme").Wait(); break; }
                catch when (tries < 100) { Thread.Sleep(200); }
            }
            // GlobalModule reads the address once, so it is set before the app's code first runs.
            Environment.SetEnvironmentVariable("VALTETIA_BASE_URI", BaseUri);
        }

        /// <summary>An address on this machine where nothing listens yet.</summary>
        public static string FreeLocalAddress()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        public void Dispose()
        {
            server.Kill(true);
            server.Dispose();
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>Each test starts the app in a fresh data folder, as on a new phone.</summary>
    [Collection("phone")]
    public abstract class PhoneTest
    {
        protected PhoneTest(ServerFixture server)
        {
            Server = server;
            Environment.SetEnvironmentVariable("VALTETIA_DATA", Path.Combine(Path.GetTempPath(), "valtetia-tests", Guid.NewGuid().ToString("N")));
            // The app keeps one database connection for its life; a new phone opens its own.
            typeof(Services.DatabaseHandler).GetField("db", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        protected ServerFixture Server { get; }

        protected Phone StartPhone() => Phone.Start();

        /// <summary>A phone whose user has registered and saved an e-mail, as registration leaves it.</summary>
        protected Phone StartRegisteredPhone(string email = "reader@mail.example")
        {
            var phone = StartPhone();
            var cookies = Xamarin.Forms.DependencyService.Get<Services.UserCookie>();
            cookies.SetRegistration();
            cookies.SetEmail(email);
            return phone;
        }

        /// <summary>Records a payment on the server, as a completed payment is; by default for the English student manual.</summary>
        protected void RecordOnServer(Phone phone, string reference, string email, string category = "s", string language = "ENG") =>
            phone.Wait(new HttpClient().PostAsync(Server.BaseUri + "/Payment/recordtransaction", System.Net.Http.Json.JsonContent.Create(new SharedLibrary.Data.PaymentData
            {
                PaymentRef = reference, Amount = 500, Currency = "NGN", Language = language, CYear = "2025-2026", OwnerEmail = email, Descrip = "MAN", Category = category
            }))).EnsureSuccessStatusCode();

        /// <summary>The billing service reports the payment on the page shown as made; only a test can.</summary>
        protected static string ReportPayment(Phone phone)
        {
            var billing = (Plugin.PaystackInline.Forms.Plugin.PaystackWebView)phone.CurrentPage().FindByName("hybridWebView");
            var reference = System.Text.Json.JsonDocument.Parse(billing.Data).RootElement.GetProperty("ref").GetString();
            billing.ReportSuccessForTest("paid");
            return reference;
        }
    }
}
