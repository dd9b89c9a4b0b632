/*
 * Lists the student and teacher manuals read from the local cache and starts a paid purchase of
 * one of them. The constructor sets the header colour, fills both lists through GetManuals and
 * takes the calendar year from the cached code table. Selecting a card, or pressing its own pay
 * button, runs ShowPaymentPage. That method checks the calendar year, the user's email, earlier
 * purchases and any pending payment before it opens PaymentPage. The student/teacher tab chosen
 * through the two cart commands decides which price, flag and purchase key are used, and IsBusy
 * keeps the load and the purchase flow from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.Views;
using VALTETIA.SharedLibrary.Data;
using MonkeyCache.FileStore;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels;

public partial class ManualViewModel : BaseViewModel
{
    /// <summary>
    /// Per-user store resolved through DependencyService; the purchase flow reads the email,
    /// purchased keys and last-purchase details from it.
    /// </summary>
    private UserCookie _cookies;

    public ManualViewModel()
    {
        SetAppTheme();
        _cookies = DependencyService.Get<UserCookie>();
        Manuals = new ObservableCollection<LanguagesData>();
        ManualsTearcher = new ObservableCollection<LanguagesData>();
        GetManuals();
    }

    /// <summary>
    /// Flipping the tab also raises change events for the derived IsTeacher and for BColor and
    /// ShownManual, so bindings on all three refresh.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsTeacher))]
    [NotifyPropertyChangedFor(nameof(BColor))]
    [NotifyPropertyChangedFor(nameof(ShownManual))]
    private bool isStudent = true;

    [ObservableProperty]
    private string bColor;

    public ObservableCollection<LanguagesData> Manuals { get; private set; }

    public ObservableCollection<LanguagesData> ManualsTearcher { get; private set; }

    public bool IsTeacher => !isStudent;

    /// <summary>
    /// calenderYear stays null until GetManuals finds a code-table entry for it, and
    /// ShowPaymentPage refuses to start a purchase while it is blank.
    /// </summary>
    private string calenderYear, teacherLang;

    public IEnumerable<CodeTableData> CodeT { get; private set; }

    private MultipleContentsData valtetiaMultipleContentData = new MultipleContentsData();

    [ObservableProperty]
    private string shownManual = AppResource.MANUAL_STUDENT;


    /// <summary>
    /// Read once when the view model is built, so a theme change made later does not recolour the
    /// header.
    /// </summary>
    private OSAppTheme currentTheme = Application.Current.RequestedTheme;
    private string systemTeal = "#5AC8FA";
    private string systemDark = "#000000";
    private string systemGreen = "#34C759";

    private LanguagesData currentItem
    {
        get;
        set;
    }

    /// <summary>
    /// Setting a different card starts the purchase flow at once; setting the same card again does
    /// nothing.
    /// </summary>
    public LanguagesData CurrentItem
    {
        get => currentItem;
        set
        {
            if (currentItem != value)
            {
                currentItem = value;
                OnPropertyChanged(nameof(CurrentItem));

                ShowPaymentPage();
            }
        }
    }

    /// <summary>
    /// Runs first in the constructor, so the header starts in the student colour, or black in dark
    /// theme.
    /// </summary>
    protected void SetAppTheme()
    {
        if (currentTheme == OSAppTheme.Dark)
        {
            BColor = systemDark;
        }
        else
        {
            BColor = systemTeal;
        }
    }

    [RelayCommand]
    private void ShowTeachersCart()
    {
        if (currentTheme == OSAppTheme.Dark)
        {
            BColor = systemDark;
        }
        else
        {
            BColor = systemGreen;
        }

        ShownManual = AppResource.MANUAL_TEACHER;
        IsStudent = false;
    }

    private bool IsReadyForSale()
    {
        var item = CurrentItem;
        var isAvailable = false;

        if (item != null)
        {
            isAvailable = item.TReadyfS;
            teacherLang = item.Descrip;
        }

        return isAvailable;
    }

    [RelayCommand]
    private void ShowStudentsCart()
    {
        if (currentTheme == OSAppTheme.Dark)
        {
            BColor = systemDark;
        }
        else
        {
            BColor = systemTeal;
        }

        ShownManual = AppResource.MANUAL_STUDENT;
        IsStudent = true;
    }

    /// <summary>
    /// Returns the cached language list only while the cache entry is not expired, and as a side
    /// effect stores the code table in CodeT; otherwise it shows a no-internet alert and returns
    /// null, which makes GetManuals stop with empty lists.
    /// </summary>
    private async Task<IEnumerable<LanguagesData>> ReadTOCFromCache()
    {
        if (!Barrel.Current.IsExpired(GlobalModule.CachedAccessories))
        {
            valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(GlobalModule.CachedAccessories);

            var result = valtetiaMultipleContentData.LanguageDataList;
            CodeT = valtetiaMultipleContentData.CodeTableDataList;
            return result;
        }
        else
        {
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.NO_INTERNET, "OK");
        }

        return null;
    }

    [RelayCommand]
    private async Task GetManuals()
    {
        // Skips a second load while one is running; the finally block clears the flag on every
        // path, including the early return.
        if (IsBusy)
            return;

        try
        {
            IsBusy = true;

            Manuals.Clear();
            ManualsTearcher.Clear();

            var cachedList = await ReadTOCFromCache();

            if (cachedList is null)
            {
                return;
            }

            var currency = GlobalModule.Currency;

            // Each item gets Id from its SN and the global currency, then goes into the teacher
            // list, the student list or both. An item ready for both is the same object in both
            // lists, and its flags keep the values from the student check, which runs second.
            foreach (var item in cachedList)
            {
                item.Id = item.SN.ToString();
                item.Currency = currency;

                if (item.TReadyfS)
                {
                    item.IsStudent = false;
                    item.IsTeacher = true;
                    ManualsTearcher.Add(item);
                }
                if (item.SReadyfS)
                {
                    item.IsStudent = true;
                    item.IsTeacher = false;
                    Manuals.Add(item);
                }

            }

            // CodeT is only set by a successful cache read; if no entry has Code "CalendarYear",
            // calenderYear stays null.
            if (CodeT != null)
            {
                calenderYear = CodeT.FirstOrDefault(t => t.Code == "CalendarYear")?.Descrip;
            }

        }
        catch (Exception ex)
        {
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "GetManuals", "ManualViewModel.cs" } });
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "OK");
        }
        finally
        {
            IsBusy = false;
        }

    }

    /// <summary>
    /// async void because the CurrentItem setter starts it; exceptions are caught and reported
    /// here, and IsBusy is reset in finally. A card's own pay button passes that card.
    /// </summary>
    [RelayCommand]
    private async void ShowPaymentPage(LanguagesData card = null)
    {
        // While GetManuals is still loading, a selection made now is ignored rather than queued.
        if (IsBusy)
            return;

        try
        {
            if (!IsBusy)
                IsBusy = true;

            // The card passed by a pay button wins over the selected item; with neither, the flow
            // ends quietly.
            var cartsItem = card ?? CurrentItem;

            if (cartsItem is null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(calenderYear))
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.NO_CALENDAR_YEAR, "OK");
                return;
            }

            var email = _cookies.GetEmail();

            // Without a stored email, the user is sent to registration, because the payment below
            // needs an email.
            if (string.IsNullOrWhiteSpace(email))
            {
                await Shell.Current.GoToAsync("registration");
                Shell.Current.FlyoutIsPresented = false;
                return;
            }

            var bookType = "M";
            var manualLanguage = cartsItem.Code;
            var cYear = calenderYear;

            var purchaseCategory = IsStudent ? "s" : "t";

            // The purchase key is "M", "A", the upper-case category letter, the language code and
            // the year. For example, a student buying language code "FR" is looked up as "MASFR"
            // followed by the year.
            if (_cookies.IsPurchased(bookType + "A" + purchaseCategory.ToUpper() + manualLanguage + cYear))
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, AppResource.ALREADY_PURCHASED + " " + cartsItem.Descrip, "OK");
                return;
            }

            var available = false;

            // Availability follows the tab that is showing, not the list the card came from: on
            // the student tab only SReadyfS counts.
            if (IsStudent && cartsItem.SReadyfS)
            {
                available = true;
            }

            if (IsTeacher && cartsItem.TReadyfS)
            {
                available = true;
            }

            if (available)
            {
                var current = Connectivity.NetworkAccess;

                if (current == NetworkAccess.Internet)
                {
                    var content = new ContentsData
                    {
                        Category = purchaseCategory,
                        Caller = purchaseCategory,
                        Currency = GlobalModule.Currency,
                        CYear = calenderYear,
                        LanguageLabel = cartsItem.Descrip,
                        Languages = cartsItem.Code,
                        Price = IsStudent ? cartsItem.PriceStudent : cartsItem.PriceTeacher,
                        PriceActualTeacher = cartsItem.PriceTeacherA,
                        PriceActual = cartsItem.PriceStudentA
                    };




                    // A last purchase marked "no" is resolved first and its result is shown. If it
                    // was for the same category and language, the flow stops here instead of
                    // starting a second payment.
                    if (_cookies.GetLastPurchaseResponse() == "no")
                    {
                        var lastPurchaseType = _cookies.GetLastPurchaseType();
                        var lastPurchaseLang = _cookies.GetLastPurchaseLanguage();
                        var responseString = await PaymentService.ResolvePaymentAsyn(_cookies.GetLastPurchaseRef());

                        if (!string.IsNullOrWhiteSpace(responseString))
                        {
                            await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, responseString, "OK");
                            if (purchaseCategory == lastPurchaseType && lastPurchaseLang == content.Languages)
                            {
                                return;
                            }
                        }
                    }

                    var paystack = new Models.PaystackModel();

                    // A blank reference aborts before anything is shown for payment; otherwise the
                    // purchase key is appended, so the reference ends with the same key that
                    // IsPurchased checks.
                    var postfix = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A);

                    if (string.IsNullOrWhiteSpace(postfix))
                    {
                        var incompleteReference = AppResource.INCOMPLETE_REF;
                        await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, incompleteReference, "Ok");
                        return;
                    }

                    postfix = postfix + bookType + "A" + purchaseCategory.ToUpper() + manualLanguage + cYear;
                    var totalPrice = content.Price;


                    paystack.@ref = postfix;
                    paystack.email = email;
                    paystack.amount = totalPrice;


                    // Only the "Ok" button returns true and opens PaymentPage with the content and
                    // payment details; "X" leaves the user on this page.
                    var confirmPurchase = await Application.Current.MainPage.DisplayAlert(AppResource.BUY + " " + cartsItem.Descrip, cartsItem.Descrip + " ...", "Ok", "X");
                    if (confirmPurchase)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(content, paystack));
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.NO_INTERNET + "  " + AppResource.INTERNET_REQUIRED, "OK");
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, cartsItem.Descrip + " " + AppResource.NOT_AVAILABLE, "OK");
            }

        }
        catch (Exception ex)
        {
            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "ShowPaymentPage", "ManualViewModel.cs" } });
            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.WENT_WRONG, "OK");
        }
        finally
        {
            IsBusy = false;
        }

    }

}
