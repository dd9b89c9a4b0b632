/*
 * Loads the user's payment history and the lesson contents for one language and calendar year,
 * splits the contents into four quarter lists, and opens a lesson page only when the matching
 * manual is paid for. The constructor reads payments first, and the last payment read sets
 * DisplayLanguage and DisplayCYear, which GetContentAsync then uses to query the database.
 * Choosing a language or year through SelectedLanguage or SelectedCYear only changes those display
 * values and the Title, and RefreshDisplay reloads the contents. StillLoading and IsBusy gate
 * GetContentAsync so that it does nothing while the constructor runs or while a load is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Tables;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using CommunityToolkit.Mvvm.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace VALTETIA.Mobile.ViewModels;

public partial class LibraryPageViewModel : BaseViewModel
{
    /// <summary>
    /// Payment state from the dependency service; ShowLessonPage asks it whether a manual has been
    /// paid for.
    /// </summary>
    private UserCookie _cookies;
    /// <summary>
    /// True until the end of the constructor; GetContentAsync returns without loading while it is
    /// true.
    /// </summary>
    public bool StillLoading { get; set; } = true;

    public ObservableCollection<Payment> PaymentHistory { get; private set; }
    /// <summary>
    /// One payment per distinct LanguageLabel, the first one seen for each label, used as the
    /// language choices.
    /// </summary>
    public ObservableCollection<Payment> PaidLanguages { get; private set; }
    /// <summary>
    /// One payment per distinct CYear, the first one seen for each year, used as the year choices.
    /// </summary>
    public ObservableCollection<Payment> PaidCalYear { get; private set; }

    public LibraryPageViewModel()
    {
        _cookies = DependencyService.Get<UserCookie>();
        PaymentHistory = new ObservableCollection<Payment>();
        PaidLanguages = new ObservableCollection<Payment>();
        PaidCalYear = new ObservableCollection<Payment>();
        // Not awaited: the constructor carries on as soon as InitAsync first yields, so Title is
        // set and StillLoading cleared while the database reads may still be running.
        InitAsync();
        Title = DisplayLanguage + ", " + DisplayCYear;
        StillLoading = false;
    }

    protected async Task InitAsync()
    {
        // Payments are read first because they set DisplayLanguage and DisplayCYear, which the
        // content query below takes as its arguments.
        await GetHistoryAsync();
        await GetContentAsync(DisplayLanguage, DisplayCYear);
    }

    [RelayCommand]
    private async Task RefreshDisplay()
    {
        await GetContentAsync(DisplayLanguage, DisplayCYear);
    }

    protected async Task ShowLessonPage(int id, bool isStudent)
    {
        if (ContenList.Count > 0)
        {
            // Finds the tapped item by Id in the loaded list; an empty list or an unknown id does
            // nothing at all.
            ContentsData c = ContenList.FirstOrDefault(c => c.Id == id);
            if (c != null)
            {
                string language = c.Languages;
                string calenYear = c.CYear;
                string noNdocnumber = null;
                bool isPaid = false;
                // Manuals for 2021-2022 are checked by language and edition alone, and no document
                // number is built.
                if (c.CYear == "2021-2022")
                {
                    isPaid = _cookies.IsPaid(language, !isStudent);
                }
                else
                {
                    // The document number is "MA", then S for student or T for teacher, then the
                    // language and the year; a student manual with language "EN" and year
                    // "2023-2024" gives "MASEN2023-2024".
                    string strTC = isStudent ? "s" : "t";
                    noNdocnumber = "MA" + strTC.ToUpper() + language + calenYear;
                    isPaid  = _cookies.IsPurchased(noNdocnumber);
                }
                if (isPaid)
                {
                    // The second LessonPage argument is false for the student manual and true for
                    // the teacher manual.
                    if (isStudent)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new LessonPage(c, false));
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new LessonPage(c, true));
                    }
                }
                else
                {
                    // An unpaid manual shows an alert naming the language label and whether it is
                    // the student or teacher manual, and no page is opened.
                    string tcStr = isStudent ? AppResource.MANUAL_STUDENT : AppResource.MANUAL_TEACHER;
                    await App.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.NOT_PURCHASED + " " + c.LanguageLabel + " [" + tcStr + "] " + AppResource.PURCHASE_INSTRUCT, "OK");
                }
            }
        }
    }

    /// <summary>
    /// Both commands pass the tapped item's id to the shared ShowLessonPage, differing only in the
    /// student flag.
    /// </summary>
    [RelayCommand]
    private async void ShowStudentLessonPage(int id)
    {
        await ShowLessonPage(id, true);
    }

    [RelayCommand]
    private async void ShowTeacherLessonPage(int id)
    {
        await ShowLessonPage(id, false);
    }

    private async Task GetHistoryAsync()
    {
        // Only PaymentHistory is emptied here; PaidLanguages and PaidCalYear are only appended to.
        PaymentHistory.Clear();
        foreach (Payment payment in await App.Database.GetPayment())
        {
            PaymentHistory.Add(payment);
            // A payment with a blank LanguageLabel is not added, so while PaidLanguages stays
            // empty every payment takes this branch and sets DisplayLanguage.
            if (PaidLanguages.Count == 0)
            {
                if (!string.IsNullOrWhiteSpace(payment.LanguageLabel))
                {
                    PaidLanguages.Add(payment);
                }
                DisplayLanguage = payment.LanguageLabel;
            }
            else
            {
                // Matches by LanguageLabel, so a later payment for a label already listed is
                // skipped and the first one stays.
                Payment pmt = PaidLanguages.Where(x => x.LanguageLabel == payment.LanguageLabel).FirstOrDefault();
                if (pmt == null)
                {
                    PaidLanguages.Add(payment);
                }
            }
            if (PaidCalYear.Count == 0)
            {                
                PaidCalYear.Add(payment);
                DisplayCYear = payment.CYear;
            }
            else
            {
                Payment pmt = PaidCalYear.Where(x => x.CYear == payment.CYear).FirstOrDefault();
                if (pmt == null)
                {
                    PaidCalYear.Add(payment);
                }
            }
            // Overwritten on every payment, so the last payment decides the display values; for
            // payments (EN, 2022), (FR, 2022), (EN, 2023) the lists hold EN, FR and 2022, 2023,
            // and the display ends at EN, 2023.
            DisplayCYear = payment.CYear;
            DisplayLanguage = payment.LanguageLabel;
        }
    }

    private async Task GetContentAsync(string language, string cyear)
    {
        // Skips the load during construction and while another load is running, so two loads never
        // fill the lists at once.
        if (StillLoading)
        {
            return;
        }
        if (IsBusy)
        {
            return;
        }
        if (IsBusy == false)
        {
            this.IsBusy = true;
        }
        try
        {
            ClearList();
            IEnumerable<ContentsData> contentsDatas;
            // The 2021-2022 year is queried by language and year alone; every other year also
            // passes the "AO" argument.
            if (cyear == "2021-2022")
            {
                contentsDatas = await App.Database.GetContents(language, cyear);
            }
            else
            {
                contentsDatas = await App.Database.GetContents(language, cyear, "AO");
            }
            // A new collection replaces the old one, which raises a change notification for
            // ContenList.
            ContenList = new ObservableCollection<ContentsData>(contentsDatas);
            // With no contents the quarter lists are not rebuilt, but ClearList has already
            // emptied them, so the view shows empty quarters.
            if (ContenList.Count > 0)
            {
                // Each quarter takes the items whose Quarters is exactly that code; items with any
                // other value appear only in ContenList.
                Q1 = new ObservableCollection<ContentsData>(ContenList.Where(x => x.Quarters == "Q1"));
                Q2 = new ObservableCollection<ContentsData>(ContenList.Where(x => x.Quarters == "Q2"));
                Q3 = new ObservableCollection<ContentsData>(ContenList.Where(x => x.Quarters == "Q3"));
                Q4 = new ObservableCollection<ContentsData>(ContenList.Where(x => x.Quarters == "Q4"));
            }

        }
        finally
        {
            // Reset even when the database read throws, so a later refresh is not blocked.
            this.IsBusy = false;
        }

    }

    /// <summary>
    /// The null checks are needed because the lists stay null until the first load that finds
    /// contents.
    /// </summary>
    private void ClearList()
    {
        if (ContenList != null)
        {
            ContenList.Clear();
        }
        if (Q1 != null)
        {
            Q1.Clear();
        }
        if (Q2 != null)
        {
            Q2.Clear();
        }
        if (Q3 != null)
        {
            Q3.Clear();
        }
        if (Q4 != null)
        {
            Q4.Clear();
        }
    }

    private ObservableCollection<ContentsData> contentList;
    /// <summary>
    /// Notifies only when a different collection instance is assigned; clearing the same instance
    /// notifies through the collection itself.
    /// </summary>
    public ObservableCollection<ContentsData> ContenList
    {
        get { return contentList; }
        set
        {
            if (this.contentList != value)
            {
                contentList = value;
                OnPropertyChanged();
            }
        }
    }

    private ObservableCollection<ContentsData> q1;
    /// <summary>
    /// Q1 to Q4 follow the same pattern, each holding the contents of one quarter.
    /// </summary>
    public ObservableCollection<ContentsData> Q1
    {
        get { return q1; }
        set
        {
            if (this.q1 != value)
            {
                q1 = value;
                OnPropertyChanged();
            }
        }
    }

    private ObservableCollection<ContentsData> q2;
    public ObservableCollection<ContentsData> Q2
    {
        get { return q2; }
        set
        {
            if (this.q2 != value)
            {
                q2 = value;
                OnPropertyChanged();
            }
        }
    }

    private ObservableCollection<ContentsData> q3;
    public ObservableCollection<ContentsData> Q3
    {
        get { return q3; }
        set
        {
            if (this.q3 != value)
            {
                q3 = value;
                OnPropertyChanged();
            }
        }
    }

    private ObservableCollection<ContentsData> q4;
    public ObservableCollection<ContentsData> Q4
    {
        get { return q4; }
        set
        {
            if (this.q4 != value)
            {
                q4 = value;
                OnPropertyChanged();
            }
        }
    }

    private string LastSelectedLanguage { get; set; }
    private string displayLanguage { get; set; }
    /// <summary>
    /// String containing language code, used to link with content data
    /// </summary>
    public string DisplayLanguage
    {
        get { return displayLanguage; }
        set
        {
            if (displayLanguage != value)
            {
                displayLanguage = value;
                // Combines the new language with the current year; the DisplayCYear setter does
                // the reverse, so either change keeps Title in step.
                Title = displayLanguage + ", " + DisplayCYear;
                LastSelectedLanguage = displayLanguage;
                OnPropertyChanged();
            }
        }
    }

    private string LastSelectedCYear { get; set; }
    private string displayCYear { get; set; }
    /// <summary>
    /// String containing calendar year, used to link with content data
    /// </summary>
    public string DisplayCYear
    {
        get { return displayCYear; }
        set
        {
            if (displayCYear != value)
            {
                displayCYear = value;
                Title = DisplayLanguage + ", " + displayCYear;
                LastSelectedCYear = displayCYear;
                OnPropertyChanged();
            }
        }
    }

    private Payment selectedLanguage;
    public Payment SelectedLanguage
    {
        get { return selectedLanguage; }
        set
        {
            if (value != null && selectedLanguage != value)
            {
                selectedLanguage = value;
                // A null assignment is ignored. This setter does not reload content; RefreshDisplay must
                // run to show the new language.
                DisplayLanguage = selectedLanguage.LanguageLabel;
                // Repeated because the DisplayLanguage setter only updates Title when the label
                // actually changes.
                Title = DisplayLanguage + ", " + DisplayCYear;
            }
        }
    }

    private Payment selectedCYear;
    public Payment SelectedCYear
    {
        get { return selectedCYear; }
        set
        {
            if (value != null && selectedCYear != value)
            {
                selectedCYear = value;
                // A null assignment is ignored. The content list is not reloaded until RefreshDisplay runs.
                DisplayCYear = selectedCYear.CYear;
                Title = DisplayLanguage + ", " + DisplayCYear;
            }
        }
    }
}
