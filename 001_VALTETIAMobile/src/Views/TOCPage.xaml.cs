using VALTETIA.Mobile.Models;
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.Mobile.Services;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.SharedLibrary.Data;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage : ContentPage
    {
        TOCViewModel vm;
        private readonly VALTETIA.Mobile.Services.UserCookie _preferenceService;
        public TOCPage()
        {
               InitializeComponent();
                _preferenceService = DependencyService.Get<VALTETIA.Mobile.Services.UserCookie>();
                // The view model is taken from the XAML binding context, so it must be cast after
                // InitializeComponent has set it.
                vm = (TOCViewModel)this.BindingContext;
        }

        async void TOCCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no single-item selection, or when the selection is cleared, the handler exits
            // here, so resetting SelectedItem to null below does not open a page again.
            ContentsData currentSelection = e.CurrentSelection.FirstOrDefault() as ContentsData;
            if (currentSelection == null)
                return;

            await Navigation.PushAsync(new LessonPage(currentSelection));

            // Don't allow selection
            ((CollectionView)sender).SelectedItem = null;
        }

        async void lvQuaterOne_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // IsBusy is a guard against re-entry, so a second selection during an await is
            // ignored. The finally block clears it on every path, returns included.
            if (IsBusy)
                return;

            try
            {
                if (IsBusy == false)
                    IsBusy = true;

                // Registration is checked before the item is read, so an unregistered user is
                // always sent on, whatever was selected.
                if (!_preferenceService.IsRegistered())
                {
                    await Shell.Current.GoToAsync("/registration");
                    return;
                }

                ContentsData data = e.SelectedItem as ContentsData;
                if (data == null)
                    return;

                string lang = data.Languages;

                string CYear = data.CYear;
                string bookType = "M";

                // The category is "s" for student and "t" for teacher. It is stored in Caller so
                // LessonPage can tell the role, and it is also part of the purchase key.
                bool purchaseType = vm.IsStudent;
                string cat = purchaseType ? "s" : "t";

                // Key is book type, "A", upper-cased category, language, then year; with language
                // "EN" and year "2024" a student gets "MASEN2024". IsPurchased sees only this
                // exact string, so it must match the suffix appended to the payment reference
                // below.
                var paidKey = bookType + "A" + cat.ToUpper() + lang + CYear;

                data.Caller = cat;
                if (_preferenceService.IsPurchased(paidKey))
                {
                    //Support Student and Teacher Selection
                    if (purchaseType)
                    {
                        // The bool argument is true only for the teacher view.
                        await Navigation.PushAsync(new LessonPage(data, false));
                        ((ListView)sender).SelectedItem = null;
                    }
                    else
                    {
                        await Navigation.PushAsync(new LessonPage(data, true));
                        ((ListView)sender).SelectedItem = null;
                    }


                    //Prevent data download if already available                
                    var transItem = bookType + "AT" + lang + CYear;
                    var stdItem = bookType + "AS" + lang + CYear;
                    bool isTDowloaded = _preferenceService.IsDownloaded(transItem);
                    bool isSDowloaded = _preferenceService.IsDownloaded(stdItem);
                    // Both the teacher ("MAT…") and student ("MAS…") keys are checked, so owning
                    // either download of this language and year skips the save. The flag set
                    // afterwards is the buyer's own key, not the opposite role's key.
                    if (!isTDowloaded && !isSDowloaded)
                    {
                        var lstIxtems = vm.ManualContents;
                        if (lstIxtems != null)
                        {
                            var i = await App.Database.Save(lstIxtems);
                            // The downloaded flag is set only when Save reports at least one row
                            // written; zero or a null list leaves it unset, and the next selection
                            // tries again.
                            if (i > 0)
                            {
                                _preferenceService.SetDownload(paidKey);
                            }
                        }
                    }

                }
                else
                {
                    string email = _preferenceService.GetEmail();
                    if (string.IsNullOrWhiteSpace(email))
                    {
                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        LanguagesData selectedLang = await GlobalModule.ReadTOCFromCache(data.Languages);
                        if(purchaseType)
                        {
                            // Readiness comes from the cached language list, not from the tapped
                            // row, and each role has its own ready flag.
                            if(selectedLang.SReadyfS == false)
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, selectedLang.Descrip + " [" + AppResource.MANUAL_STUDENT + "] not ready for purchase!", "OK");
                                return;
                            }
                        }
                        else
                        {
                            if (selectedLang.TReadyfS == false)
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, selectedLang.Descrip + " [" + AppResource.MANUAL_TEACHER + "] not ready for purchase!", "OK");
                                return;
                            }
                        }




                        string errMsg = _preferenceService.GetLastPurchaseResponse();
                        // The stored response "no" marks an earlier payment that was not settled.
                        // It is resolved before a new one starts, so one reference is not left
                        // pending while a second is opened.
                        if (errMsg == "no")
                        {
                            string lastPurchaseType = _preferenceService.GetLastPurchaseType();
                            string lastPurchaseLang = _preferenceService.GetLastPurchaseLanguage();

                            errMsg = await PaymentService.ResolvePaymentAsyn(_preferenceService.GetLastPurchaseRef());
                            if (!string.IsNullOrWhiteSpace(errMsg))
                            {
                                await Application.Current.MainPage.DisplayAlert(AppResource.INFORMATION, errMsg, "OK");
                                // Only a failure for the same category and language stops this
                                // purchase; a failure on some other manual is shown, and the flow
                                // still carries on to start the new payment.
                                if (cat == lastPurchaseType && lastPurchaseLang == data.Languages)
                                {
                                    return;
                                }
                            }

                        }

                        // Clears any message left by the resolve step, so it cannot carry into the
                        // new payment's error handling.
                        errMsg = null;
                        PaystackModel p = new PaystackModel();
                        String trans_id = GlobalModule.GenerateRef(GlobalModule.VALTETIACategory.A);

                        // An empty reference cannot be sent to the payment page, so the flow stops
                        // here and shows a message first.
                        if (string.IsNullOrWhiteSpace(trans_id))
                        {
                            errMsg = AppResource.INCOMPLETE_REF;
                            await Application.Current.MainPage.DisplayAlert(AppResource.ERROR.ToString(), errMsg, "Ok");
                            return;
                        }

                        // The paid key is appended to the reference, so the book bought can be
                        // read back from the transaction reference.
                        trans_id += bookType + "A" + cat.ToUpper() + lang + CYear;

                        data.Category = cat;
                        // Students pay Price; teachers pay PriceTeacher.
                        decimal amt = purchaseType == true ? data.Price : data.PriceTeacher;

                        p.@ref = trans_id;
                        p.email = email;

                        p.amount = amt;

                        await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(data, p));
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert(AppResource.ERROR, AppResource.INTERNET_REQUIRED, "OK");

                    // Don't allow selection
                    ((ListView)sender).SelectedItem = null;
                }
            }
            finally
            {
                IsBusy = false;
            }

        }

        async void lvQuaterOne_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (IsBusy)
                return;

            try
            {
                if (IsBusy == false)
                    IsBusy = true;

                if (!_preferenceService.IsRegistered())
                {
                    await Shell.Current.GoToAsync("/registration");
                    return;
                }

                ContentsData data = e.Item as ContentsData;
                if (data == null)
                    return;

                // This handler works only with teacher manuals; the category is fixed to "t" and
                // IsPaid/IsDownloaded are called with true.
                data.Caller = "t";
                if (_preferenceService.IsPaid(data.Languages, true))
                {
                    await Navigation.PushAsync(new LessonPage2(data));
                    ((ListView)sender).SelectedItem = null;

                    //Prevent data download if already available                
                    if (!_preferenceService.IsDownloaded(data.Languages, true))
                    {
                        var lstIxtems = vm.ManualContents;
                        if (lstIxtems != null)
                        {
                            var i = await App.Database.Save(lstIxtems, data.Languages, data.CYear);
                            if (i > 0)
                            {
                                // Both the teacher-flagged and plain download markers are set for
                                // this language after a save.
                                _preferenceService.SetDownload(data.Languages, true);
                                _preferenceService.SetDownload(data.Languages);
                            }
                        }
                    }

                }
                else
                {
                    string email = _preferenceService.GetEmail();
                    if (string.IsNullOrWhiteSpace(email))
                    {
                        await Shell.Current.GoToAsync("//LoginPage");
                    }
                    else if (data.TReadyfS)
                    {
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // No reference is set on this payment model here, unlike the selection
                            // handler.
                            PaystackModel p = new PaystackModel();

                            data.Category = "t";
                            decimal amt = data.PriceTeacher;

                            p.email = email;

                            p.amount = amt;

                            await Application.Current.MainPage.Navigation.PushAsync(new PaymentPage(data, p));
                        }
                        else
                            await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!, internet required to make purchase!", "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Info!", "Sorry, " + data.LanguageLabel + " teacher's manual not ready for sales!", "OK");
                    }

                    // Don't allow selection
                    ((ListView)sender).SelectedItem = null;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
