/*
 * Exercises the home carousel, the landing page's language, about and programme screens, and the
 * youth lessons. Several tests first rewrite the MonkeyCache Barrel entries the app reads under
 * GlobalModule's cache keys, so the screen shows either that cache or a fresh download. The youth
 * test ends by recording a payment on the shared server and settling it through Support, which
 * turns a locked lesson into an open one.
 */
using System;
using System.Linq;
using MonkeyCache.FileStore;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Data;
using Xunit;

namespace VALTETIA.Mobile.Tests
{
    public class HomeTests : PhoneTest
    {
        public HomeTests(ServerFixture server) : base(server) { }

        [Fact]
        public void TheCarouselCardsOpenPaymentTheTableOfContentsTheCartsAndHome()
        {
            var phone = StartRegisteredPhone();

            // This card opens the payment screen, and its text carries the French manual's
            // purchase key.
            Assert.Contains("MASFRA2025-2026", phone.Run("tap 3:icon-f153"));
            phone.Run("back");
            Assert.Contains("== TOCPage", phone.Run("tap 1:icon-f518"));
            phone.Run("back");
            Assert.Contains("== ManualPage", phone.Run("tap 1:icon-f07a"));
            phone.Run("back");
            Assert.Contains("== LandingPage", phone.Run("tap 1:icon-f015"));
        }

        [Fact]
        public void PayingFromTheCarouselWithoutAnEmailGoesToRegistration()
        {
            var phone = StartPhone();

            // Without a saved e-mail, a payment card leads to registration instead of payment.
            Assert.Contains("== RegistrationPage", phone.Run("tap 2:icon-f153"));
        }

        [Fact]
        public void PullingTheCarouselReloadsItFromTheCatalogue()
        {
            var phone = StartPhone();
            // Cuts the cached catalogue down to its French language entry and stores it back for a
            // day, so a pull that rebuilds the rows from this cache shows a single row.
            var catalogue = Barrel.Current.Get<MultipleContentsData>(GlobalModule.CachedAccessories);
            catalogue.LanguageDataList = catalogue.LanguageDataList.Where(l => l.Code == "FRA").ToList();
            Barrel.Current.Add(GlobalModule.CachedAccessories, catalogue, TimeSpan.FromDays(1));

            var screen = phone.Run("pull");

            Assert.Contains("ROW 1: French", screen);
            Assert.DoesNotContain("ROW 2", screen);
        }

        [Fact]
        public void ChoosingALanguageChangesTheAboutText()
        {
            var phone = StartPhone();
            // The about text is in English before any language is chosen.
            Assert.Contains("LABEL The church began as a small fellowship", phone.Run("go about"));
            phone.Run("go home");
            phone.Run("tap Language");

            Assert.Contains("LABEL French", phone.Run("tap French"));
            // Choosing French saves its code and culture in Preferences, and UserCookie reports
            // the matching description.
            Assert.Equal(("FRA", "fr", "French"), (Xamarin.Essentials.Preferences.Get("AppLanguage", ""), Xamarin.Essentials.Preferences.Get("Culture", ""), Xamarin.Forms.DependencyService.Get<UserCookie>().GetAppLanguageDescrip()));
            phone.Run("back");
            Assert.Contains("LABEL L'Église est née d'une petite communauté", phone.Run("tap About VALTETIA"));
        }

        [Fact]
        public void ProgrammesOfTheLanguageShowAndAPullDownloadsThemAgain()
        {
            var phone = StartPhone();
            // An empty list that has not yet expired makes the programme page show no rows, which
            // shows the page read the cache. The pull that follows then downloads the list.
            Barrel.Current.Add(GlobalModule.CachedProgramme, new ProgrammeData[0], TimeSpan.FromDays(1));
            phone.Run("go home");
            Assert.DoesNotContain("ROW 1", phone.Run("tap Decade Programmes"));

            var screen = phone.Run("pull");

            Assert.Contains("ROW 1: Annual convention First week of August Convention ground", screen);
            Assert.Contains("ROW 2: Teachers' workshop", screen);
            // Only the chosen language's programmes are listed, so the French-language entry is
            // left out.
            Assert.DoesNotContain("Convention annuelle", screen);
            Assert.Contains("== LandingPage", phone.Run("tap icon-f060"));
        }

        [Fact]
        public void ExpiredProgrammesAreDownloadedAgainWhenOnline()
        {
            var phone = StartPhone();
            // A negative lifetime stores the empty list as already expired. Opening the page
            // therefore downloads the list again instead of using the cache, and no alert appears.
            Barrel.Current.Add(GlobalModule.CachedProgramme, new ProgrammeData[0], TimeSpan.FromDays(-1));
            phone.Run("go home");

            var screen = phone.Run("tap Decade Programmes");

            Assert.DoesNotContain("ALERT", screen);
            Assert.Contains("ROW 1: Annual convention", screen);
        }

        [Fact]
        public void YouthLessonsAreListedAndOpenOnlyOnceBought()
        {
            StartRegisteredPhone();
            // The next start registers this device with the server, now that an e-mail is saved.
            var phone = StartPhone();
            phone.Run("go home");

            var youth = phone.Run("tap YOUTH");

            Assert.Contains("English - YOUTH AND YOUNG ADULTS", youth);
            Assert.Contains("ROW 1: Faith (youth) | LESSON 1 | 2025-09-01", youth);
            Assert.Contains("AVATAR 2:2", youth);
            // Swiping a lesson that has not been bought raises an alert naming the manual it
            // needs.
            Assert.Contains("ALERT Information: Not Purchased English YOUTH [VALTETIA TEACHER'S GUIDE]", phone.Run("swipe Hope (youth) 2"));
            phone.Run("answer OK");
            phone.Run("back");

            // The app sells no youth manual; a youth payment is settled through Support.
            var reference = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A) + "YASFRA2025-2026";
            // Records the reference on the server under the saved e-mail with category YS and
            // language FRA, so Resolve on this device finds a paid transaction.
            RecordOnServer(phone, reference, "reader@mail.example", "YS", "FRA");
            phone.Run("go Support");
            phone.Run("tap Resolve");
            phone.Run("type Enter payment transaction ref " + reference);
            Assert.Contains("ALERT Success", phone.Run("tap Resolve Payment"));
            phone.Run("answer OK");
            phone.Run("go toc");
            // Choosing French in the table of contents changes the language the youth list shows.
            phone.Run("pick Table of Contents French - Table des matières");
            phone.Run("go home");

            youth = phone.Run("tap YOUTH");
            Assert.Contains("French - JEUNES ET JEUNES ADULTES", youth);
            // The French youth lesson now opens instead of raising the not-purchased alert.
            Assert.Contains("== LessonPageYouth", phone.Run("swipe Foi (youth) 1"));
        }
    }
}
