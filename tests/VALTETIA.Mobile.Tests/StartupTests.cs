/*
 * Checks what a fresh phone shows on first start: the flyout, the carousel page and one card for
 * each manual on sale in the downloaded catalogue. It also checks that the carousel moves on its
 * own only while its page is visible.
 */
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class StartupTests : PhoneTest
    {
        public StartupTests(ServerFixture server) : base(server) { }

        [Fact]
        public void FirstStartDownloadsTheCatalogueAndShowsACardForEachManualOnSale()
        {
            var phone = StartPhone();

            var screen = phone.Run("show");

            Assert.Contains("FLYOUT Home | Manuals | Carts | Library | VALTETIA | Support | Logout", screen);
            Assert.Contains("== ManualCarouselHomePage", screen);
            // English: student and teacher editions on sale; French: the student edition only.
            Assert.Contains("ROW 1: English", screen);
            Assert.Contains("ROW 2: English", screen);
            Assert.Contains("ROW 3: French", screen);
            Assert.DoesNotContain("ROW 4", screen);
        }

        [Fact]
        public void TheCarouselPagesOnlyWhileItIsShown()
        {
            var phone = StartPhone();
            // Reads the private carousel field by reflection so the test can watch its Position
            // directly.
            var carousel = (Xamarin.Forms.CarouselView)typeof(Views.ManualCarouselHomePage).GetField("MainCarouselView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(phone.CurrentPage());
            void WaitSixSeconds() => phone.Wait(System.Threading.Tasks.Task.Delay(6000).ContinueWith(_ => true));
            phone.Run("go home");
            var position = carousel.Position;

            // Six seconds on the home page leave the position unchanged, while the same wait on
            // the carousel page moves it.
            WaitSixSeconds();
            Assert.Equal(position, carousel.Position);
            phone.Run("go carousel");
            WaitSixSeconds();
            Assert.NotEqual(position, carousel.Position);
        }
    }
}
