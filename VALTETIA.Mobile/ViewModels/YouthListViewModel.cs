using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    /// <summary>
    /// The youth manual's lessons ("Y" rated) of the cached catalogue's language, all of them and by
    /// quarter; a lesson opens for a student or a leader once the youth manual of its
    /// language and year is bought ("YS" or "YT" payments).
    /// </summary>
    public partial class YouthListViewModel : BaseViewModel
    {
        private LanguagesData languageData;

        public ObservableCollection<ContentsData> Lessons { get; } = new ObservableCollection<ContentsData>();
        public ObservableCollection<ContentsData> Q1 { get; } = new ObservableCollection<ContentsData>();
        public ObservableCollection<ContentsData> Q2 { get; } = new ObservableCollection<ContentsData>();
        public ObservableCollection<ContentsData> Q3 { get; } = new ObservableCollection<ContentsData>();
        public ObservableCollection<ContentsData> Q4 { get; } = new ObservableCollection<ContentsData>();

        public YouthListViewModel()
        {
            LoadLessons();
        }

        private async Task LoadLessons()
        {
            // Reading the cache loads the catalogue, which holds the lessons of the language the
            // table of contents showed last; its Q1 quarter names that language.
            var languages = await GlobalModule.ReadTOCFromCache();
            if (languages is null)
                return;
            var contents = GlobalModule._valtetiaMultipleContentData;
            var language = contents.QuartersList.FirstOrDefault(q => q.Code == "Q1")?.Languages;
            languageData = languages.FirstOrDefault(l => l.Code == language);
            if (languageData is null)
                return;
            Title = languageData.Descrip + " - " + languageData.YAYA;
            foreach (var lesson in contents.ContentsList.Where(c => c.Rating == "Y"))
            {
                lesson.LanguageLabel = languageData.Descrip;
                Lessons.Add(lesson);
                (lesson.Quarters == "Q1" ? Q1 : lesson.Quarters == "Q2" ? Q2 : lesson.Quarters == "Q3" ? Q3 : Q4).Add(lesson);
            }
        }

        private async Task ShowLessonPage(int id, bool studentMode)
        {
            var lesson = Lessons.FirstOrDefault(c => c.Id == id);
            if (lesson is null)
                return;
            var category = studentMode ? "YS" : "YT";
            var paid = (await App.Database.GetPaidLanguages()).Any(p => p.Category == category && p.Language == lesson.Languages && p.CYear == lesson.CYear);
            if (paid)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LessonPageYouth(lesson, studentMode, Lessons, languageData));
                return;
            }
            var edition = studentMode ? AppResource.MANUAL_STUDENT : AppResource.MANUAL_TEACHER;
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.NOT_PURCHASED + " " + lesson.LanguageLabel + " " + AppResource.YOUTH + " [" + edition + "] " + AppResource.PURCHASE_INSTRUCT, "OK");
        }

        [RelayCommand]
        private async Task ShowStudentLessonPage(int id) => await ShowLessonPage(id, true);

        [RelayCommand]
        private async Task ShowTeacherLessonPage(int id) => await ShowLessonPage(id, false);

        [RelayCommand]
        private async Task ShowSelectedLesson(int id) => await ShowLessonPage(id, true);
    }
}
