/*
 * Checks that lessons open only after purchase and show the sections of their edition. Most tests
 * use a phone that bought the English student manual the way a reader does: tapping a lesson,
 * paying through the billing page and dismissing the alert. Run wraps Phone.Run and writes each
 * screen to the xUnit output, so a failing test shows what the phone displayed. Some tests also
 * read App.Database directly and wait on its tasks through the phone.
 */
using System.Linq;
using VALTETIA.Mobile.Services;
using Xunit;
using Xunit.Abstractions;

namespace VALTETIA.Mobile.Tests
{
    public class LessonTests : PhoneTest
    {
        readonly ITestOutputHelper log;

        public LessonTests(ServerFixture server, ITestOutputHelper log) : base(server) => this.log = log;

        string Run(VALTETIA.Host.Phone phone, string command)
        {
            var screen = phone.Run(command);
            log.WriteLine(screen);
            return screen;
        }

        /// <summary>Buys the English student manual from the table of contents, as a reader would.</summary>
        VALTETIA.Host.Phone PhoneWithEnglishStudentManualBought()
        {
            // On a registered phone, tapping an unbought lesson opens payment. ReportPayment
            // completes that payment and OK dismisses the success alert before the phone goes back
            // to the contents.
            var phone = StartRegisteredPhone();
            Run(phone, "go toc");
            Assert.Contains("PAYMENT", Run(phone, "tap Faith"));
            ReportPayment(phone);
            Run(phone, "answer OK");
            Run(phone, "back");
            return phone;
        }

        [Fact]
        public void ALessonNotBoughtOpensPaymentAndABoughtOneOpensWithItsSectionsAndSavesTheManual()
        {
            var phone = PhoneWithEnglishStudentManualBought();

            // The same tap now opens the lesson instead of payment.
            var lesson = Run(phone, "tap Faith");

            Assert.Contains("== LessonPage: Faith", lesson);
            foreach (var text in new[] { "MEMORY VERSE", "Faith: memory verse", "BIBLE PASSAGE", "INTRODUCTION", "Faith outline one", "Faith outline three", "CONCLUSION", "QUESTIONS", "ASSIGNMENT", "FURTHER READING" })
                Assert.Contains("LABEL " + text, lesson);
            // The student edition leaves out the lesson aim, which the teacher's edition shows.
            Assert.DoesNotContain("LESSON AIM", lesson);
            // Opening a bought lesson stores the manual's contents in the local database, and
            // eight rows come back for these arguments.
            Assert.Equal(8, phone.Wait(App.Database.GetContents("English", "2025-2026", "AO")).Count());
        }

        [Fact]
        public void TwoFirstReadsAtOnceBothFindTheirTables()
        {
            var phone = StartPhone();

            // Both reads start before either one is awaited, on a database connection the fixture
            // reset. Each must still find its table and return an empty result.
            var payments = App.Database.GetPayment();
            var contents = App.Database.GetContents("English", "2025-2026");

            Assert.Empty(phone.Wait(payments));
            Assert.Empty(phone.Wait(contents));
        }

        [Fact]
        public void ALessonChosenBeforeRegisteringOpensPaymentWhenChosenAgain()
        {
            var phone = StartPhone();
            Run(phone, "go toc");
            // Without registration the tap leads to registration. The cookie calls below then mark
            // the user registered and save an e-mail, as that page would.
            Assert.Contains("== RegistrationPage", Run(phone, "tap Faith"));
            var cookies = Xamarin.Forms.DependencyService.Get<UserCookie>();
            cookies.SetRegistration();
            cookies.SetEmail("reader@mail.example");
            Run(phone, "back");

            // Going back and tapping again reaches payment, whose text carries the English student
            // key.
            Assert.Contains("MASENG2025-2026", Run(phone, "tap Faith"));
        }

        [Fact]
        public void TheTeachersEditionIsBehindItsOwnPurchase()
        {
            var phone = PhoneWithEnglishStudentManualBought();
            // Switches to the teacher's edition, which the student purchase does not cover.
            Run(phone, "tap VALTETIA TEACHER'S GUIDE");

            Assert.Contains("== PaymentPage", Run(phone, "tap Hope"));
            // The payment for this edition carries its own key.
            Assert.EndsWith("MATENG2025-2026", ReportPayment(phone));
            Run(phone, "answer OK");
            Run(phone, "back");
            var lesson = Run(phone, "tap Hope");

            Assert.Contains("== LessonPage: Hope", lesson);
            foreach (var text in new[] { "OPENING PRAYER", "LESSON AIM", "Hope: lesson aim", "TEACHING OBJECTIVES", "CLASS ACTIVITY 1", "EVALUATION", "CLOSING PRAYER", "TODAY'S LESSON" })
                Assert.Contains("LABEL " + text, lesson);
            // The outline's third item is not shown in this edition.
            Assert.DoesNotContain("Hope outline three", lesson);
            Assert.Contains("LABEL The Church's one foundation is Jesus Christ her Lord.", Run(phone, "tap Hymn"));
            Run(phone, "back");
            Assert.Contains("LABEL Teachers, prepare each lesson a week ahead.", Run(phone, "tap Preface"));
            Run(phone, "back");
            Assert.Contains("LABEL Pray before each class and keep a diary.", Run(phone, "tap Teacher"));
        }

        [Fact]
        public void FontSizesGrowAndShrinkToTheirFloor()
        {
            var phone = PhoneWithEnglishStudentManualBought();
            Run(phone, "tap Faith");
            // Keeps the view model so the sizes can be read after each tap.
            var lesson = (ViewModels.LessonPageViewModel)phone.CurrentPage().BindingContext;
            // At the starting sizes the shrink button is hidden.
            Assert.DoesNotContain("BUTTON A-", Run(phone, "show"));

            Assert.Contains("BUTTON A-", Run(phone, "tap A+"));
            // One A+ raises headings, body and icon by one each, from 22, 12 and 80 to 23, 13 and
            // 81.
            Assert.Equal((23, 13, 81), (lesson.FontSizeHeadings, lesson.FontSizeBody, lesson.IconSize));
            Run(phone, "tap A-");
            Assert.Equal((22, 12, 80), (lesson.FontSizeHeadings, lesson.FontSizeBody, lesson.IconSize));
            // Back at 22, 12 and 80, A- is hidden again, so the buttons cannot take the sizes any
            // lower.
            Assert.DoesNotContain("BUTTON A-", Run(phone, "show"));
        }

        [Fact]
        public void TheLibraryListsTheBoughtManualAndOpensItsLessonsBehindThePurchaseCheck()
        {
            var phone = PhoneWithEnglishStudentManualBought();
            Run(phone, "tap Faith");

            // The library lists the bought manual's lessons, with the pickers set to its language
            // and year.
            var library = Run(phone, "go LibraryPage");
            Assert.Contains("PICKER English:  [English]", library);
            Assert.Contains("PICKER 2025-2026:  [2025-2026]", library);
            Assert.Contains("ROW 1: Faith | LESSON 1 | 2025-09-01", library);
            Assert.Contains("Patience", library);

            // The first swipe action opens the bought lesson. The one numbered 2 leads to the
            // teacher's guide, which was not bought, so an alert says so.
            Assert.Contains("== LessonPage: Faith", Run(phone, "swipe Faith 1"));
            Run(phone, "back");
            Assert.Contains("ALERT Information: Not Purchased English [VALTETIA TEACHER'S GUIDE]", Run(phone, "swipe Faith 2"));
        }
    }
}
