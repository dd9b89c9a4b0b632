/*
 * Opens pages by pushing them straight onto the main page's navigation stack, then reads the
 * screen with the show command. One test checks that the teacher's contents offer payment for a
 * lesson not yet bought. The other checks that a payment made through the carts appears in the
 * payment history.
 */
using VALTETIA.Mobile.Views;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    /// <summary>Pages that nothing in the app opens yet: they build and work when opened.</summary>
    public class OtherPagesTests : PhoneTest
    {
        public OtherPagesTests(ServerFixture server) : base(server) { }

        static string Open(VALTETIA.Host.Phone phone, Xamarin.Forms.Page page)
        {
            // PushAsync is not awaited; the page's text comes from the show command that follows.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(page);
            return phone.Run("show");
        }

        [Fact]
        public void TheTeachersTableOfContentsOffersPaymentForALessonNotBought()
        {
            var phone = StartRegisteredPhone();

            Assert.Contains("ROW 1: LESSON 1 | Faith | Faith: lesson aim", Open(phone, new TOCPage2()));
            Assert.Contains("== PaymentPage", phone.Run("tap Faith"));
        }

        [Fact]
        public void ThePaymentHistoryListsThePaymentsMade()
        {
            var phone = StartRegisteredPhone();
            phone.Run("go carts");
            phone.Run("tap 2:https");
            phone.Run("answer Ok");
            var reference = ReportPayment(phone);
            phone.Run("answer OK");

            Assert.Contains(reference, Open(phone, new PaymentHistoryPage()));
        }
    }
}
