/*
 * Builds a carousel of manual editions from cached content and starts a purchase for the selected
 * one. Loading reads a cached bundle, keeps its code table for the calendar year, and turns each
 * language entry into a student entry, a teacher entry or both in Manuals. The payment command
 * uses CurrentItem and that calendar year to build a purchase key. It checks the key against
 * stored purchases and any unconfirmed earlier payment, then opens the payment page. The
 * constructor starts loading without awaiting it, so Manuals and the calendar year fill in after
 * construction returns.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using MonkeyCache;
using MonkeyCache.FileStore;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static VALTETIA.Mobile.Services.GlobalModule;

namespace VALTETIA.Mobile.ViewModels;

public partial class ManualCarouselHomeViewModel : BaseViewModel
{
    /// <summary>
    /// Refit client for IEndPointService at BaseUri, created for each instance of this view model.
    /// </summary>
    private readonly IEndPointService _endPointService = RestService.For<IEndPointService>(BaseUri);
    private UserCookie _cookies;
    /// <summary>
    /// Holds the last bundle read from the cache; each unexpired read in ReadTOCFromCache replaces
    /// it.
    /// </summary>
    private MultipleContentsData valtetiaMultipleContentData = new();

    /// <summary>
    /// Code table from the cached bundle, set only by ReadTOCFromCache; it supplies the
    /// CalendarYear entry used in purchase keys.
    /// </summary>
    public IEnumerable<CodeTableData> CodeT { get; private set; }
    public ObservableCollection<LanguagesData> Manuals { get; private set; }
    /// <summary>
    /// Number of entries the last load added to Manuals; it is also saved to the cookie store under
    /// CarouselCount.
    /// </summary>
    public int CarouselCount { get; set; }
    public int ImageCachePeriod { get; } = GlobalModule.ImageCachePeriod;

    #region Constructor
    public ManualCarouselHomeViewModel()
    {
        _cookies = DependencyService.Get<UserCookie>();
        Manuals = new ObservableCollection<LanguagesData>();
        // Not awaited, so the cache read and the filling of Manuals finish after the constructor
        // has returned.
        GetManualsCarousels();
    }
    #endregion

    #region Properties
    LanguagesData currentItem;
    public LanguagesData CurrentItem { get => currentItem; set { if (currentItem != value) { currentItem = value; OnPropertyChanged(); } } }

    /// <summary>
    /// Public backing value: writing it directly changes the value without a change notification,
    /// unlike writing ShowLocal.
    /// </summary>
    public bool showLocal { get; set; }
    public bool ShowLocal { get => showLocal; set { if (showLocal != value) { showLocal = value; OnPropertyChanged(); } } }

    public bool showInternet { get; set; }
    public bool ShowInternet { get => showInternet; set { if (showInternet != value) { showInternet = value; OnPropertyChanged(); } } }
    #endregion

    #region Buttons
    /// <summary>
    /// The toolkit generates IsBusyII with change notification from this field; ShowTOCPage uses it
    /// as its own guard, separate from IsBusy.
    /// </summary>
    [ObservableProperty]
    bool isBusyII;

    /// <summary>
    /// Calendar-year text from the code table, set when loading finishes; it ends every purchase
    /// key built below.
    /// </summary>
    private string calenderYear;

    /// <summary>
    /// The toolkit exposes this as ShowPaymentPageCommand. Without a stored email the user is sent
    /// to registration, the flyout is closed and nothing else runs.
    /// </summary>
    [RelayCommand]
    async void ShowPaymentPage()
    {
        string message;
        string email = _cookies.GetEmail();
        if (string.IsNullOrWhiteSpace(email))
        {
            await Shell.Current.GoToAsync("registration");
            Shell.Current.FlyoutIsPresented = false;
            return;
        }
        var content = CurrentItem;
        if (content is null) return;
        // The purchase key is M, then A, then the upper-cased category, the language code and the
        // year text. For example, a student edition with code en gives MASen followed by the year,
        // and a teacher edition gives MATen followed by the year.
        var MA = "M";
        var purchaseCategory = "t";
        if (content.IsStudent) purchaseCategory = "s";
        var lang = content.Code;
        var itemToPurchase = MA + "A" + purchaseCategory.ToUpper() + lang + calenderYear;
        // An edition already bought only becomes the preferred language and is reported to the
        // user; no payment starts.
        if (_cookies.IsPurchased(itemToPurchase))
        {
            _cookies.SetPreferredLanguage(content.Code);
            message = AppResource.ALREADY_PURCHASED + ": " + content.Descrip;
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, message, "OK");
            return;
        }

        // Entries built by the loader carry one edition flag each, so this checks readiness for
        // that edition only.
        bool Availabilityfs = false;
        if (content.IsStudent && content.SReadyfS)
            Availabilityfs = true;
        if (content.IsTeacher && content.TReadyfS)
            Availabilityfs = true;
        bool hasInternet;
        if (Availabilityfs)
        {
            hasInternet = Connectivity.NetworkAccess == NetworkAccess.Internet;
            if (hasInternet)
            {
                // The price follows the edition flag, while both actual prices are passed along
                // whatever the edition.
                var VALTETIAContent = new ContentsData
                {
                    Category = purchaseCategory,
                    Caller = purchaseCategory,
                    Currency = Currency,
                    CYear = calenderYear,
                    LanguageLabel = content.Descrip,
                    Languages = content.Code,
                    Price = content.IsStudent ? content.PriceStudent : content.PriceTeacher,
                    PriceActualTeacher = content.PriceTeacherA,
                    PriceActual = content.PriceStudentA
                };

                string lastPurchaseResponse = _cookies.GetLastPurchaseResponse();
                // A stored response of "no" marks an earlier payment that was not confirmed, so
                // its reference is resolved first. If that returns a message, the user sees it.
                // When the message is for the same category and language, no new payment is
                // opened.
                if (lastPurchaseResponse == "no")
                {
                    string lastPurchaseType = _cookies.GetLastPurchaseType();
                    string lastPurchaseLang = _cookies.GetLastPurchaseLanguage();
                    var lastPurchaseRef = _cookies.GetLastPurchaseRef();
                    string lastPurchased = await PaymentService.ResolvePaymentAsyn(lastPurchaseRef);

                    if (!string.IsNullOrWhiteSpace(lastPurchased))
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, lastPurchased, "OK");
                        if (purchaseCategory == lastPurchaseType && lastPurchaseLang == VALTETIAContent.Languages)
                        {
                            return;
                        }
                    }
                }

                // Each attempt gets a new reference, and the amount is the edition price picked
                // above.
                // The purchase key follows the reference, as the carts build it.
                string reference = GenerateRef(VALTETIACategory.A) + itemToPurchase;
                var pendingModel = new PaystackModel
                {
                    email = email,
                    amount = VALTETIAContent.Price,
                    @ref = reference
                };
                await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(VALTETIAContent, pendingModel));
            }
            else
            {
                message = AppResource.NO_INTERNET + ", " + AppResource.INTERNET_REQUIRED;
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, message, "OK");
            }
        }
        else
        {
            // The edition is not ready for sale, so only a notice is shown.
            message = content.Descrip + " " + AppResource.NOT_AVAILABLE;
            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, message, "OK");
        }
        return;
    }

    [RelayCommand]
    async Task ShowManualPage()
    {
        await Application.Current.MainPage.Navigation.PushAsync(new ManualPage());
    }

    [RelayCommand]
    async Task ShowTOCPage()
    {
        // Guards against double taps pushing two TOC pages while the first push is awaited. The
        // finally block clears the flag in every case, including after a logged error.
        if (IsBusyII) return;
        try
        {
            if (!IsBusyII)
            {
                IsBusyII = true;
            }
            await Application.Current.MainPage.Navigation.PushAsync(new TOCPage());
        }
        catch (Exception ex)
        {
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(ShowTOCPage), "ManualCarouselHomeViewModel.cs" } });
        }
        finally
        {
            IsBusyII = false;
        }
    }

    [RelayCommand]
    async Task ShowHomePage()
    {
        await Shell.Current.GoToAsync("///home");
    }
    #endregion

    #region GetManualsCarousels
    /// <summary>
    /// Runs from the constructor and as GetManualsCarouselsCommand; while IsBusy is set, an
    /// overlapping call returns at once.
    /// </summary>
    [RelayCommand]
    async Task GetManualsCarousels()
    {
        if (IsBusy) return;
        try
        {
            IsBusy = true;
            // Cleared before the cache read, so an expired cache leaves the carousel empty; the
            // finally block still resets IsBusy after that early return.
            Manuals.Clear();
            var results = await ReadTOCFromCache();
            if (results == default) return;
            CarouselCount = 0;
            foreach (LanguagesData item in results)
            {
                string link;
                // A language with a ready student edition and a student URL adds the cached item
                // itself, marked as student. For example, an item ready in both editions with both
                // URLs gives two entries and raises CarouselCount by 2.
                if (item.SReadyfS && !String.IsNullOrWhiteSpace(item.ManualUrl))
                {
                    item.IsStudent = true;
                    item.IsTeacher = false;
                    Manuals.Add(item);
                    CarouselCount++;
                }
                // The teacher edition is a field-by-field copy with teacher flags and both URLs
                // set to the teacher URL, so it sits beside the student entry without sharing that
                // entry's flags.
                if (item.TReadyfS && !String.IsNullOrWhiteSpace(item.ManualUrlT))
                {
                    link = item.ManualUrlT;
                    var customLanguageData = new LanguagesData
                    {
                        Assignment = item.Assignment,
                        BiblePassage = item.BiblePassage,
                        BriefHistory = item.BriefHistory,
                        ClassAct1 = item.ClassAct1,
                        ClassAct2 = item.ClassAct2,
                        ClassAct3 = item.ClassAct3,
                        ClosePrayer = item.ClosePrayer,
                        Code = item.Code,
                        Conclusion = item.Conclusion,
                        Culture = item.Culture,
                        Currency = item.Currency,
                        Descrip = item.Descrip,
                        DOC = item.DOC,
                        Evaluation = item.Evaluation,
                        Flag = item.Flag,
                        FurtherReading = item.FurtherReading,
                        HYMN = item.HYMN,
                        HYMNBody = item.HYMNBody,
                        Id = item.Id,
                        Introduction = item.Introduction,
                        IS1 = item.IS1,
                        IS2 = item.IS2,
                        IS3 = item.IS3,
                        IS4 = item.IS4,
                        IsStudent = false,
                        IsTeacher = true,
                        LessonAim = item.LessonAim,
                        ManualUrl = link,
                        ManualUrlT = link,
                        MemoryVerse = item.MemoryVerse,
                        NoteToTeacher = item.NoteToTeacher,
                        Opening = item.Opening,
                        OpenPrayer = item.OpenPrayer,
                        Outlines = item.Outlines,
                        Preface = item.Preface,
                        PrefaceGOLangName = item.PrefaceGOLangName,
                        PrefaceGOLangTitle = item.PrefaceGOLangTitle,
                        PrefaceTeacher = item.PrefaceTeacher,
                        PrefaceTitle = item.PrefaceTitle,
                        PreviousK = item.PreviousK,
                        PriceStudent = item.PriceStudent,
                        PriceStudentA = item.PriceStudentA,
                        PriceTeacher = item.PriceTeacher,
                        PriceTeacherA = item.PriceTeacherA,
                        Programme = item.Programme,
                        Question = item.Question,
                        SReadyfS = item.SReadyfS,
                        Summary = item.Summary,
                        TeachersDiary = item.TeachersDiary,
                        TeachingMethod = item.TeachingMethod,
                        TeachingObj = item.TeachingObj,
                        TeachingPlan = item.TeachingPlan,
                        TextReview = item.TextReview,
                        TimeMgt = item.TimeMgt,
                        TOC = item.TOC,
                        TodaysLesson = item.TodaysLesson,
                        TOutline1 = item.TOutline1,
                        TOutline2 = item.TOutline2,
                        TOutline3 = item.TOutline3,
                        TReadyfS = item.TReadyfS,
                        YAYA = item.YAYA
                    };
                    Manuals.Add(customLanguageData);
                    CarouselCount++;
                }
            }
            _cookies.Set("CarouselCount", CarouselCount);
            // The calendar year is read only when a code table was loaded; it is the Descrip of
            // the entry whose Code is CalendarYear.
            if(CodeT != null)
                calenderYear = CodeT.FirstOrDefault(t => t.Code == "CalendarYear").Descrip;
        }
        catch (Exception ex)
        {
            // Errors are logged to App Center Crashes with the operation name and shown to the
            // user as a generic alert.
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "GetManualsCarouselAsync", "ManualCarouselHomeViewModel.cs" } });
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "Ok");
        }
        finally
        {
            IsBusy = false;
        }
    }
    #endregion

    #region ReadTOCFromCache
    /// <summary>
    /// While the CachedAccessories entry is unexpired, reads the cached bundle and sets CodeT as a
    /// side effect. Otherwise it shows an alert and returns null, which the loader treats as
    /// nothing to show.
    /// </summary>
    private async Task<IEnumerable<LanguagesData>> ReadTOCFromCache()
    {
        var expired = Barrel.Current.IsExpired(key: CachedAccessories);
        if (!expired)
        {
            valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(key: CachedAccessories);
            var result = valtetiaMultipleContentData.LanguageDataList;
            CodeT = valtetiaMultipleContentData.CodeTableDataList;
            return result;
        }
        await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.NO_INTERNET, "OK");
        return default;
    }
    #endregion
}
