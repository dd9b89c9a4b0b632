/*
 * Drives the Support screens: the contacts page and resolving a payment by its reference. Resolve
 * opens Support and the resolve form, types the reference unless it is null, and returns the text
 * shown after Resolve Payment is tapped. The tests start from a recorded payment, made on this
 * device or recorded on the shared server under another e-mail, and check the alert and purchase
 * flag each case gives.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Data;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class SupportTests : PhoneTest
    {
        public SupportTests(ServerFixture server) : base(server) { }

        static string Resolve(VALTETIA.Host.Phone phone, string reference)
        {
            phone.Run("go Support");
            phone.Run("tap Resolve");
            // A null reference leaves the entry empty, which tests the message for a missing
            // reference.
            if (reference != null)
                phone.Run("type Enter payment transaction ref " + reference);
            return phone.Run("tap Resolve Payment");
        }

        [Fact]
        public void SupportOpensTheContacts()
        {
            var phone = StartPhone();
            phone.Run("go Support");

            var contacts = phone.Run("tap Contact Us");

            Assert.Contains("== ContactPage", contacts);
            Assert.Contains("LABEL support@lessons.example", contacts);
            Assert.Contains("WEB https://twitter.example/lessons", phone.Run("tap Twitter"));
        }

        [Fact]
        public void APaidReferenceOfThisDeviceAndAccountMarksTheManualBoughtAgain()
        {
            StartRegisteredPhone();
            // The next start registers this device with the server, now that an e-mail is saved.
            var phone = StartPhone();
            // The saved flag shows the second start registered the device, so a reference made on
            // it can be matched to this device.
            Assert.True(Xamarin.Essentials.Preferences.Get(GlobalModule.DeviceRegistered, false));
            phone.Run("go carts");
            phone.Run("tap 1:https");
            phone.Run("answer Ok");
            var reference = ReportPayment(phone);
            phone.Run("answer OK");
            var cookies = Xamarin.Forms.DependencyService.Get<UserCookie>();
            // Clears the purchase flag so that only the resolve can set it again.
            cookies.Set("MASENG2025-2026", false);

            Assert.Contains("ALERT Success: Your transaction was successfully resolved English", Resolve(phone, reference));
            Assert.True(cookies.IsPurchased("MASENG2025-2026"));
            // Resolving adds a second payment row beside the one the purchase wrote.
            Assert.Equal(2, phone.Wait(App.Database.GetPayment()).Count());
        }

        [Fact]
        public void AReferenceThatCannotBeResolvedSaysWhy()
        {
            var phone = StartRegisteredPhone();
            // Both references carry the same key; they differ only in the e-mail they are recorded
            // under.
            var foreign = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A) + "MASENG2025-2026";
            var mine = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A) + "MASENG2025-2026";
            RecordOnServer(phone, foreign, "someone@mail.example");
            RecordOnServer(phone, mine, "reader@mail.example");

            Assert.Contains("ALERT Information: Payment Transaction Reference", Resolve(phone, null));
            phone.Run("answer OK");
            // A reference the server does not know is reported as invalid.
            Assert.Contains("ALERT Error: Invalid Payment reference", Resolve(phone, "NOSUCHREFERENCE"));
            phone.Run("answer OK");
            // A reference recorded under another e-mail is reported as made on a different device.
            Assert.Contains("ALERT Information: You made the transaction on a different device", Resolve(phone, foreign));
            phone.Run("answer OK");
            // This device was never registered with the server, so it identifies no e-mail.
            Assert.Contains("ALERT Information: The reference you entered doesn't identify with this device", Resolve(phone, mine));
            // None of these failed resolves marks the manual as bought.
            Assert.False(Xamarin.Forms.DependencyService.Get<UserCookie>().IsPurchased("MASENG2025-2026"));
        }
    }
}
