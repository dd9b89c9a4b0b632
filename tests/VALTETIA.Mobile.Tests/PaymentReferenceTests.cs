/*
 * Builds a payment reference the way the carts do, GenerateRef's output followed by a purchase
 * key. It then checks that UnscramblePaymentRef splits it back into the key, its first two
 * letters, the language code with its description, and the year.
 */
using VALTETIA.Mobile.Services;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class PaymentReferenceTests : PhoneTest
    {
        public PaymentReferenceTests(ServerFixture server) : base(server) { }

        [Fact]
        public void ReferenceBuiltByTheCartsUnscramblesToItsPurchaseKeyAndLanguage()
        {
            StartPhone();
            var reference = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A) + "MATFRA2025-2026";

            var parts = GlobalModule.UnscramblePaymentRef(reference);

            Assert.Equal("MATFRA2025-2026", parts.reference);
            // The key's first letter comes back as the service centre code and its second letter
            // as the grade.
            Assert.Equal(("M", "A"), (parts.serviceCenterCode, parts.grade));
            Assert.Equal("FRA", parts.language);
            Assert.Equal("2025-2026", parts.seriesAndSchoolYear);
            Assert.Equal("French", parts.lanDescrip);
        }
    }
}
