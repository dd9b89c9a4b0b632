/*
 * Supplies the language picker with a fixed, code-built list of thirteen languages and a label for
 * the current app language. The constructor resolves UserCookie through DependencyService, reads
 * the current language description from it, creates LanguageList and then fills it. Nothing is
 * loaded from storage, so the display order is the order of the Add calls.
 */
using VALTETIA.Mobile.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace VALTETIA.Mobile.ViewModels
{
    public class LanguageSelectionViewModel : BaseViewModel
    {
        private UserCookie _cookies;
        /// <summary>
        /// The private setter and single assignment keep the same collection instance, so bindings
        /// stay attached while entries change.
        /// </summary>
        public ObservableCollection<SharedLibrary.Data.LanguagesData> LanguageList { get; private set; }
        /// <summary>
        /// This is a plain auto-property, so setting it raises no change notification, and the
        /// constructor reads it only once.
        /// </summary>
        public String AppLanguageLabel { get; set; }

        public LanguageSelectionViewModel()
        {
            _cookies = DependencyService.Get<UserCookie>();
            AppLanguageLabel = _cookies.GetAppLanguageDescrip();
            LanguageList = new ObservableCollection<SharedLibrary.Data.LanguagesData>();
            // This must run after LanguageList is created, since the method adds to that
            // collection.
            LoadSuppportedCulture();
        }
        void LoadSuppportedCulture()
        {
            // Clearing first means a repeated call rebuilds the list instead of appending
            // duplicate entries.
            LanguageList.Clear();
            // Each entry pairs a three-letter Code, a two-letter Culture name such as "en", and a
            // display name in Descrip. The entries are ordered alphabetically by their English
            // names, from Arabic to Yorùbá.
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "ARA",
                Culture = "ar",
                Descrip = "Arabic"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "ENG",
                Culture = "en",
                Descrip = "English"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "FRA",
                Culture = "fr",
                Descrip = "French"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "DUT",
                Culture = "de",
                Descrip = "German"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "HAU",
                Culture = "ha",
                Descrip = "Hausa"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "IGB",
                Culture = "ig",
                Descrip = "Igbo"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "ZUL",
                Culture = "zu",
                Descrip = "IsiZulu"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "KIN",
                Culture = "rw",
                Descrip = "Kinyarwanda"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "POL",
                Culture = "pl",
                Descrip = "Polish"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "POR",
                Culture = "pt",
                Descrip = "Portuguese"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "SPA",
                Culture = "es",
                Descrip = "Spanish"
            });
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "SWA",
                Culture = "sw",
                Descrip = "Swahili"
            });
            // Descrip can hold non-ASCII characters, as the accents here show, so anything showing
            // or comparing it has to handle Unicode text.
            LanguageList.Add(new SharedLibrary.Data.LanguagesData
            {
                Code = "YOR",
                Culture = "yo",
                Descrip = "Yorùbá"
            });
        }
    }
}
