/*
 * Follows a cart purchase from the carts page to the billing page and checks what each ending
 * leaves behind: registration when no e-mail is saved, a cancelled payment, a reported payment,
 * and a payment the server recorded but the app never heard of. A purchase touches the UserCookie
 * flags for the last reference and response, the local payment table and the shared server, so the
 * tests check each of the three.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using VALTETIA.Mobile.Services;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class PurchaseTests : PhoneTest
    {
        public PurchaseTests(ServerFixture server) : base(server) { }

        [Fact]
        public void BuyingACartWithoutAnEmailGoesToRegistration()
        {
            var phone = StartPhone();
            phone.Run("go carts");

            Assert.Contains("== RegistrationPage", phone.Run("tap English"));
        }

        [Fact]
        public void ClosingThePaymentSaysCancelledAndBuysNothing()
        {
            var phone = StartRegisteredPhone();
            phone.Run("go carts");
            // The first cart asks for confirmation before the billing page opens.
            Assert.Contains("ALERT Buy English", phone.Run("tap 1:https"));
            Assert.Contains("PAYMENT", phone.Run("answer Ok"));

            Assert.Contains("ALERT Cancel: Payment cancelled", phone.Run("tap Close payment"));
            var cookies = Xamarin.Forms.DependencyService.Get<UserCookie>();
            // Closing sets the last-purchase response to yes but leaves the key unpurchased.
            Assert.Equal("yes", cookies.GetLastPurchaseResponse());
            Assert.False(cookies.IsPurchased("MASENG2025-2026"));
        }

        [Fact]
        public void APaidCartRecordsThePurchaseKeyTheLocalRowAndTheServerTransaction()
        {
            var phone = StartRegisteredPhone();
            phone.Run("go carts");
            // This tap switches the cart to the teacher's edition, as the key asserted below
            // shows.
            phone.Run("tap icon-f51c");
            phone.Run("tap 1:https");
            Assert.Contains("PAYMENT", phone.Run("answer Ok"));

            var reference = ReportPayment(phone);
            Assert.Contains("Success paid: Payment complete", phone.Run("show"));
            phone.Run("answer OK");

            Assert.EndsWith("MATENG2025-2026", reference);
            Assert.True(Xamarin.Forms.DependencyService.Get<UserCookie>().IsPurchased("MATENG2025-2026"));
            var row = Assert.Single(phone.Wait(App.Database.GetPayment()));
            Assert.Equal(("ENG", "2025-2026", "English", reference), (row.Language, row.CYear, row.LanguageLabel, row.Reference));
            using var http = new HttpClient();
            // The server answers this lookup with status 200 once the transaction is recorded.
            var answer = phone.Wait(http.GetStringAsync($"{Server.BaseUri}/payment/resolvefailedmanualpayment2/{reference}/any"));
            Assert.Contains("\"statusCode\":\"200\"", answer);
        }

        [Fact]
        public void AnUnsettledPaymentThatTheServerRecordedIsSettledBeforeTheNextPurchase()
        {
            var phone = StartRegisteredPhone();
            phone.Run("go carts");
            phone.Run("tap 1:https");
            phone.Run("answer Ok");
            var cookies = Xamarin.Forms.DependencyService.Get<UserCookie>();
            // Opening payment saves the reference and sets the response to no until the payment
            // ends.
            var reference = cookies.GetLastPurchaseRef();
            Assert.Equal("no", cookies.GetLastPurchaseResponse());
            phone.Run("back");
            // The payment went through, but the app never heard of it.
            RecordOnServer(phone, reference, "reader@mail.example");

            // On the next purchase tap, the saved unsettled reference is checked with the server
            // first. Because the server has it recorded, the purchase is settled and no billing
            // page opens.
            var screen = phone.Run("tap 1:https");

            Assert.Contains("ALERT Information: English, Payment complete", screen);
            Assert.DoesNotContain("PAYMENT", screen);
            Assert.True(cookies.IsPurchased("MASENG2025-2026"));
            Assert.Equal("yes", cookies.GetLastPurchaseResponse());
        }
    }
}
