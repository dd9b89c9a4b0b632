/*
 * Wraps Xamarin.Essentials Preferences as the device's persistent store for account flags,
 * language and culture, per-language purchase and download flags, and last-purchase details. Every
 * getter passes a fixed default, so an unset key yields that default. Purchase and download flags
 * build their keys as a prefix plus the language code, with T added for the teacher variant. A Set
 * and its matching Is call must build the key the same way to see each other's value.
 */
using VALTETIA.Mobile.Resources.Culture;
using VALTETIA.SharedLibrary.Data;
using System.Globalization;
using System.Xml.Serialization;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;

namespace VALTETIA.Mobile.Services
{
    public class UserCookie
    {
        public bool IsRegistered()
        {
            return Preferences.Get(nameof(IsRegistered), false);
        }
        public bool IsLoggedIn()
        {
            return Preferences.Get(nameof(IsLoggedIn), false);
        }
        public bool IsPaid()
        {
            return Preferences.Get(nameof(IsPaid), false);
        }
        public void SetRegistration()
        {
            Preferences.Set("IsRegistered", true);
        }
        public void SetLogin()
        {
            Preferences.Set("IsLoggedIn", true);
        }
        public void SetEmail(string email)
        {
            Preferences.Set("Email", email);
        }
        /// <summary>
        /// The defaults are ENG and English; SetAppLanguage writes only the AppLanguage code and
        /// never AppLanguageDescrip.
        /// </summary>
        public string GetAppLanguage()
        {
            return Preferences.Get("AppLanguage", "ENG");
        }
        public string GetAppLanguageDescrip()
        {
            return Preferences.Get("AppLanguageDescrip", "English");
        }
        public string GetAppCulture()
        {
            return Preferences.Get("Culture","en");
        }
        public void SetAppLanguage(string language)
        {
            Preferences.Set("AppLanguage", language);
        }
        public string GetEmail() 
        {
            return Preferences.Get("Email", string.Empty);
        }
        public int GetCarouselCount()
        {
            return Preferences.Get("CarouselCount", 0);
        }

        /// <summary>
        /// Marks the student purchase for a language; for example ENG is stored as PAYENG = true,
        /// the same key that SetPayment(language, false) writes.
        /// </summary>
        public void SetPayment(string language)
        {
            Preferences.Set("PAY" + language, true);
        }
        /// <summary>
        /// Teacher purchases use PAYT plus the code, for example PAYTENG, so both variants of one
        /// language are tracked separately; PaymentService picks the variant from category t or s.
        /// </summary>
        public void SetPayment(string language, bool IsTeacher)
        {
           
            Preferences.Set(IsTeacher ? ("PAYT" + language) : ("PAY" + language), true);
        }
        public bool IsPaid(string language)
        {
            return Preferences.Get("PAY" + language, false);
        }
        public bool IsPaid(string language, bool IsTeacher)
        {
            return Preferences.Get(IsTeacher ? ("PAYT" + language) : ("PAY" + language), false);
        }

        /// <summary>
        /// Takes a finished key and adds only the DWN prefix, so passing ENG yields DWNENG, the
        /// same as SetDownload(ENG, false).
        /// </summary>
        public void SetDownload(string paidKey)
        {
            Preferences.Set("DWN" + paidKey, true);
        }
        public void SetDownload(string language, bool IsTeacher)
        {
            Preferences.Set(IsTeacher ? ("DWNT" + language) : ("DWN" + language), true);
        }
        public bool IsDownloaded(string paidKey)
        {
            return Preferences.Get("DWN" + paidKey, false);
        }
        public bool IsDownloaded(string language, bool IsTeacher)
        {
            return Preferences.Get(IsTeacher ? ("DWNT" + language) : ("DWN" + language), false);
        }

        /// <summary>
        /// Raw setters for keys that callers build themselves, stored under the key exactly as
        /// given; IsPurchased and Get read them back.
        /// </summary>
        public void Set(string key, string value)
        {
            Preferences.Set(key, value);
        }
        public void Set(string key, bool value)
        {
            Preferences.Set(key, value);
        }
        public void Set(string key, int value)
        {
             Preferences.Set(key, value);
        }

        public void SetPreferredLanguage(string value)
        {
            Preferences.Set("PreferredLanguage", value);
        }
        public string GetPreferredLanguage()
        {
            return Preferences.Get("PreferredLanguage", "ENG");
        }

        public string Get(string key)
        {
            return Preferences.Get(key, string.Empty);
        }

        /// <summary>
        /// The LP keys hold the last purchase's reference, language, response and type as strings,
        /// each defaulting to empty. PaymentService writes yes to the response both when the server
        /// rejects a reference and after it records a payment.
        /// </summary>
        public void SetLastPurchaseRef(string value)
        {
            Preferences.Set("LPREF", value);
        }
        public string GetLastPurchaseRef()
        {
            return Preferences.Get("LPREF", string.Empty);
        }
        public void SetLastPurchaseLanguage(string value)
        {
            Preferences.Set("LPLANG", value);
        }
        public string GetLastPurchaseLanguage()
        {
            return Preferences.Get("LPLANG", string.Empty);
        }
        public void SetLastPurchaseResponse(string value)
        {
            Preferences.Set("LPRESP", value);
        }
        public string GetLastPurchaseResponse()
        {
            return Preferences.Get("LPRESP", string.Empty);
        }
        public void SetLastPurchaseType(string value)
        {
            Preferences.Set("LPTYPE", value);
        }
        public string GetLastPurchaseType()
        {
            return Preferences.Get("LPTYPE", string.Empty);
        }
        /// <summary>
        /// Unlike the other members, this is static: it reads the culture and language under
        /// GlobalModule's key names and applies the culture to LocalizationResourceManager and
        /// AppResource. It then returns both values. CultureInfo.GetCultureInfo throws
        /// CultureNotFoundException if the stored culture name is unknown.
        /// </summary>
        public static (string, string) GetCurrentCulture()
        {
            var getCulture = Preferences.Get(GlobalModule.Culture, "en");

            var getLanguage = Preferences.Get(GlobalModule.AppLanguage, "ENG");
            LocalizationResourceManager.Current.CurrentCulture = CultureInfo.GetCultureInfo(getCulture);
            AppResource.Culture = LocalizationResourceManager.Current.CurrentCulture;

            // !important ordering sensitive
            return (getCulture, getLanguage);
        }

        /// <summary>
        /// Reads any bool key with false as the default, so it covers keys written through Set(key,
        /// true), such as the device-derived key that PaymentService stores.
        /// </summary>
        public bool IsPurchased(string key)
        {
            return Preferences.Get(key, false);
        }


    }
}
