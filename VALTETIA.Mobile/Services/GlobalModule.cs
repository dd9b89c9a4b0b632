/*
 * Holds app-wide settings and helpers for the mobile app: cache keys and label codes, device
 * identification, reads of the MultipleContentsData object cached under CachedAccessories with
 * MonkeyCache, and building and parsing of payment references. The Read and Parse methods check
 * expiry first. While the entry is live, they reload the whole object into the shared static
 * _valtetiaMultipleContentData and pick values by code. Once it has expired, they show a "No
 * internet connection!" alert on the main page and then return null, keep English default labels,
 * or leave the static fields as they were. GenerateRef builds references of fixed length, and
 * UnscramblePaymentRef relies on that length to skip to the purchase key.
 */
using VALTETIA.SharedLibrary.Data;
using MonkeyCache.FileStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Services
{
    public static class GlobalModule
    {
        /// <summary>
        /// Read once at type initialization; when the environment variable is set, it wins over the
        /// built-in address.
        /// </summary>
        public static readonly string BaseUri = Environment.GetEnvironmentVariable("VALTETIA_BASE_URI") ?? "https://lessons.example";

        /// <summary>
        /// Cache key under which the whole MultipleContentsData object is stored; every reader
        /// below and UnscramblePaymentRef use it.
        /// </summary>
        public static readonly string CachedAccessories = "CachedAccessories";

        public static readonly int ExpiryDays = 91;

        public static readonly string CachedTOC = "CachedTOC";

        public static readonly int ImageCachePeriod = 15;

        public static readonly string CachedProgramme = "CachedProgramme";

        /// <summary>
        /// Both ReadTOCFromCache overloads replace this with the language list from their latest
        /// cache read, so it holds whatever list was loaded last.
        /// </summary>
        public static IEnumerable<LanguagesData> _tocList;

        public static readonly string CachedCarts = "https://lessons.example/data/carts.json";

        public static readonly string CartsUri = "https://lessons.example/data/carts.json";

        public static readonly string CachedManualContent = "CachedManualContent";

        public static readonly string AppLanguage = "AppLanguage";

        /// <summary>
        /// Preference key for the culture code that GetCurrentCultureAccessory looks up; "en" is
        /// used when nothing is saved.
        /// </summary>
        public static readonly string Culture = "Culture";

        public static readonly string AppLanguageDescrip = "AppLanguageDescrip";

        public static readonly string DeviceRegistered = "DeviceRegistered";

        public static readonly string Currency = "NGN";

        public static readonly string LastSearchedYouthManual = "LastSearchedYouthManual";

        public static readonly string LastSearchedYouthManualDescrip = "LastSearchedYouthManualDescrip";

        /// <summary>
        /// Starts as an empty object and is replaced by each successful cache read, so it reflects
        /// whichever method ran last.
        /// </summary>
        public static MultipleContentsData _valtetiaMultipleContentData = new MultipleContentsData();

        /// <summary>
        /// This and the string fields below stay null until ParseCodeTableFromCache copies them
        /// from the cached code table.
        /// </summary>
        public static string CalendarYear;

        public static string PrefaceImage;

        public static string PrefaceImageT;

        public static string Facebook;

        public static string Twitter;

        public static string VALTETIASite;

        public static string WhatsApp;

        public static string Telegram;

        public static string SupportEmail;

        #region Accessories Page
        /// <summary>
        /// Codes compared with the Code of entries in QuartersList, WeeksList and LessonsList to
        /// pick each language's label.
        /// </summary>
        public static readonly string Q1 = "Q1";
        public static readonly string Q2 = "Q2";
        public static readonly string Q3 = "Q3";
        public static readonly string Q4 = "Q4";

        public static readonly string WK13 = "WK13";
        public static readonly string WK26 = "WK26";
        public static readonly string WK39 = "WK39";
        public static readonly string WK52 = "WK52";

        public static readonly string L13 = "L13";
        public static readonly string L26 = "L26";
        public static readonly string L39 = "L39";
        public static readonly string L52 = "L52";
        #endregion

        #region for generating paymentrefs
        /// <summary>
        /// One shared Random feeds the four-digit suffix of GenerateRef; the random letters come
        /// from GenerateAlphabeth instead.
        /// </summary>
        internal static readonly Random _random = new Random();
        /// <summary>
        /// Its 26-character length sets the rejection limit used in GenerateAlphabeth.
        /// </summary>
        internal static readonly string alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// GenerateRef(category) appends the member's name after "VALTETIA". Each name is one
        /// letter, so this adds exactly one character to the reference.
        /// </summary>
        public enum VALTETIACategory
        {
            A,
            C,
            G,
            Y
        }
        #endregion

        /// <summary>
        /// Combines the persisted id from GetDeviceID with Xamarin.Essentials DeviceInfo values,
        /// turning the platform, idiom and device type into their string names.
        /// </summary>
        public static DeviceInfoData GetDeviceInfo()
        {
            var devId = GetDeviceID();
            var model = DeviceInfo.Model;
            var manufacturer = DeviceInfo.Manufacturer;
            var name = DeviceInfo.Name;
            var version = DeviceInfo.VersionString;
            var platform = DeviceInfo.Platform.ToString();
            var idiom = DeviceInfo.Idiom.ToString();
            var deviceType = DeviceInfo.DeviceType.ToString();

            return new DeviceInfoData
            {
                DeviceId = devId,
                Manufacturer = manufacturer,
                DeviceName = name,
                DeviceType = deviceType,
                Idiom = idiom,
                Model = model,
                Platform = platform,
                Version = version
            };
        }

        /// <summary>
        /// Creates the id on the first call and stores it in Preferences under "DeviceID", so later
        /// calls return the same value. A stored blank or whitespace value is treated as absent and
        /// replaced.
        /// </summary>
        public static string GetDeviceID()
        {
            var guid = Preferences.Get("DeviceID", string.Empty);

            if (string.IsNullOrWhiteSpace(guid))
            {
                guid = Guid.NewGuid().ToString();
                Preferences.Set("DeviceID", guid);
            }

            return guid;
        }

        /// <summary>
        /// Returns the full language list from the cache, or null after the alert when the entry
        /// has expired, so callers must handle null.
        /// </summary>
        public static async Task<IEnumerable<LanguagesData>> ReadTOCFromCache()
        {
            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);
                _tocList = _valtetiaMultipleContentData.LanguageDataList;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");

                return null;
            }


            return _tocList;
        }

        /// <summary>
        /// Finds the language whose Code or Culture equals the argument, so "en" can match by
        /// Culture. If none matches, it falls back to the entry with Code "ENG", and it returns
        /// null if that is also absent.
        /// </summary>
        public static async Task<LanguagesData> ReadTOCFromCache(string languageOrCultureCode)
        {
            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);
                _tocList = _valtetiaMultipleContentData.LanguageDataList;
                var toc = _tocList.FirstOrDefault(l => l.Code == languageOrCultureCode || l.Culture == languageOrCultureCode);

                if (toc == null)
                {
                    toc = _tocList.FirstOrDefault(l => l.Code == "ENG");
                }

                return toc;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");

                return null;
            }
        }

        /// <summary>
        /// Returns the four quarter labels for a language. The English defaults set here survive
        /// only when the cache has expired.
        /// </summary>
        public static async Task<(string, string, string, string)> ReadQuartersFromCache(string languageCode)
        {
            string q1 = "FIRST QUARTER";
            string q2 = "SECOND QUARTER";
            string q3 = "THIRD QUARTER";
            string q4 = "FOURTH QUARTER";

            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);

                // A null, empty or whitespace code falls back to "ENG".
                if (string.IsNullOrWhiteSpace(languageCode))
                {
                    languageCode = "ENG";
                }

                var quarterLabels = _valtetiaMultipleContentData.QuartersList.Where(q => q.Languages == languageCode);

                // Each code must exist for the chosen language. Otherwise FirstOrDefault yields
                // null and reading Descrip throws NullReferenceException.
                q1 = quarterLabels.FirstOrDefault(l => l.Code == Q1).Descrip;
                q2 = quarterLabels.FirstOrDefault(l => l.Code == Q2).Descrip;
                q3 = quarterLabels.FirstOrDefault(l => l.Code == Q3).Descrip;
                q4 = quarterLabels.FirstOrDefault(l => l.Code == Q4).Descrip;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");
            }
            return (q1, q2, q3, q4);
        }

        /// <summary>
        /// Same pattern as ReadQuartersFromCache, applied to WeeksList and the WK codes.
        /// </summary>
        public static async Task<(string, string, string, string)> ReadReviewWeekLabelsFromCache(string languageCode)
        {
            string wk13 = "WEEK 13";
            string wk26 = "WEEK 26";
            string wk39 = "WEEK 39";
            string wk52 = "WEEK 52";

            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);

                if (string.IsNullOrWhiteSpace(languageCode))
                {
                    languageCode = "ENG";
                }

                var weekLabels = _valtetiaMultipleContentData.WeeksList.Where(q => q.Languages == languageCode);

                wk13 = weekLabels.FirstOrDefault(l => l.Code == WK13).Descrip;
                wk26 = weekLabels.FirstOrDefault(l => l.Code == WK26).Descrip;
                wk39 = weekLabels.FirstOrDefault(l => l.Code == WK39).Descrip;
                wk52 = weekLabels.FirstOrDefault(l => l.Code == WK52).Descrip;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");
            }
            return (wk13, wk26, wk39, wk52);
        }

        /// <summary>
        /// Same pattern again, applied to LessonsList and the L codes.
        /// </summary>
        public static async Task<(string, string, string, string)> ReadReviewLessonLabelsFromCache(string languageCode)
        {
            string l13 = "LESSON 13";
            string l26 = "LESSON 26";
            string l39 = "LESSON 39";
            string l52 = "LESSON 52";

            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);

                if (string.IsNullOrWhiteSpace(languageCode))
                {
                    languageCode = "ENG";
                }

                var lessonLabels = _valtetiaMultipleContentData.LessonsList.Where(q => q.Languages == languageCode);

                l13 = lessonLabels.FirstOrDefault(l => l.Code == L13).Descrip;
                l26 = lessonLabels.FirstOrDefault(l => l.Code == L26).Descrip;
                l39 = lessonLabels.FirstOrDefault(l => l.Code == L39).Descrip;
                l52 = lessonLabels.FirstOrDefault(l => l.Code == L52).Descrip;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");
            }
            return (l13, l26, l39, l52);
        }

        /// <summary>
        /// Copies the calendar year, preface images and contact values from the code table into the
        /// static fields. Codes are matched exactly as written, including case, and each listed
        /// code must exist because Descrip is read straight from the FirstOrDefault result.
        /// </summary>
        public static async Task ParseCodeTableFromCache()
        {
            if (!Barrel.Current.IsExpired(CachedAccessories))
            {
                _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);

                var codeTable = _valtetiaMultipleContentData.CodeTableDataList;

                CalendarYear = codeTable.FirstOrDefault(ct => ct.Code == "CalendarYear").Descrip;

                PrefaceImage = codeTable.FirstOrDefault(ct => ct.Code == "PrefaceImage").Descrip;

                PrefaceImageT = codeTable.FirstOrDefault(ct => ct.Code == "PrefaceImageT").Descrip;

                Facebook = codeTable.FirstOrDefault(ct => ct.Code == "facebook").Descrip;

                Twitter = codeTable.FirstOrDefault(ct => ct.Code == "twitter").Descrip;

                VALTETIASite = codeTable.FirstOrDefault(ct => ct.Code == "VALTETIASite").Descrip;

                WhatsApp = codeTable.FirstOrDefault(ct => ct.Code == "WhatsApp").Descrip;

                Telegram = codeTable.FirstOrDefault(ct => ct.Code == "Telegram").Descrip;

                SupportEmail = codeTable.FirstOrDefault(ct => ct.Code == "SupportEmail").Descrip;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Error!", "No internet connection!", "OK");
            }
        }

        public static async Task<LanguagesData> GetCurrentCultureAccessory()
        {
            // Uses the stored culture, or "en" when none is saved, and relies on the overload's
            // fallback to "ENG" when nothing matches.
            var accessory = await ReadTOCFromCache(Preferences.Get(Culture, "en"));
            return accessory;
        }

        public static async Task<LanguagesData> GetDefaultCultureAccessory()
        {
            var accessory = await ReadTOCFromCache("en");
            return accessory;
        }

        public static string GenerateRef()
        {
            // DateTime.Now is local time, so the timestamp follows the device's time zone.
            var now = DateTime.Now;
            var currentTime = now.ToString("yyyyMMddHHmmss");
            // Takes characters 4 to 8 of the 32-hex-digit GUID and upper-cases them.
            var prefix = Guid.NewGuid().ToString("N").Substring(4, 5).ToUpper();
            // The upper bound is exclusive, so the suffix runs from 1000 to 9998 and always has
            // four digits.
            var suffix = _random.Next(1000, 9999);
            var alph = GenerateAlphabeth(5);

            // The layout is 5 random letters, "VALTETIA", a 14-digit local timestamp, 5 hex
            // characters and 4 digits, for 36 characters in total.
            return alph + "VALTETIA" + currentTime + prefix + suffix;
        }

        public static string GenerateRef(VALTETIACategory category)
        {
            var now = DateTime.Now;
            var currentTime = now.ToString("yyyyMMddHHmmss");
            var prefix = Guid.NewGuid().ToString("N").Substring(4, 5).ToUpper();
            var suffix = _random.Next(1000, 9999);
            var alph = GenerateAlphabeth(5);
            var reference = "VALTETIA";

            switch (category)
            {
                case VALTETIACategory.A:
                    reference += VALTETIACategory.A.ToString();
                    break;

                case VALTETIACategory.C:
                    reference += VALTETIACategory.C.ToString();
                    break;

                case VALTETIACategory.Y:
                    reference += VALTETIACategory.Y.ToString();
                    break;

                // G and any value outside the enum both land here and add "G".
                default:
                    reference += VALTETIACategory.G.ToString();
                    break;
            }

            // Same as the overload above, with a one-letter category after "VALTETIA", giving 37
            // characters.
            return alph + reference + currentTime + prefix + suffix;
        }

        /// <summary>
        /// Builds a string of uppercase letters from a cryptographic random source; a size of zero
        /// or less becomes 6.
        /// </summary>
        private static string GenerateAlphabeth(int size)
        {
            if (size <= 0)
                size = 6;
            using (var crypto = new RNGCryptoServiceProvider())
            {
                var data = new Byte[size];
                Byte[] rngData = null;

                // Worked example: 256 % 26 = 22, so the limit is 233. Bytes 0 to 233 give 234 = 9
                // × 26 values, so every letter is equally likely.
                var limitForCharSet = byte.MaxValue - (byte.MaxValue + 1) % alphabets.Length;

                // Initial filling
                crypto.GetBytes(data);
                var result = new Char[size];

                for (var i = 0; i < size; i++)
                {
                    var value = data[i];

                    // A byte above the limit is redrawn, one fresh byte at a time, until it falls
                    // in range. For example, 240 is discarded, while 30 maps to 30 % 26 = 4, the
                    // letter E.
                    while (value > limitForCharSet)
                    {
                        if (rngData == null)
                        {
                            rngData = new byte[1];
                        }

                        crypto.GetBytes(rngData);
                        value = rngData[0];
                    }

                    // To be safe shadow it down with the modulo
                    // operator and use it within the safe area
                    result[i] = alphabets[value % alphabets.Length];
                }


                return new String(result);
            }
        }

        public static (string serviceCenterCode, string language, string grade, string seriesAndSchoolYear,
            string reference, string lanDescrip) UnscramblePaymentRef(string paymentRef)
        {
            // Characters 37 to 51 of the reference (after the 37 that GenerateRef writes) are taken
            // as one 15-character block, the purchase key, so input shorter than 52 characters
            // throws ArgumentOutOfRangeException. The service-center code is the block's first
            // character and the grade its second.
            var strRef = paymentRef.Substring(37, 15);
            var scCode = strRef.Substring(0, 1);
            // Block characters 3 to 5 form the language code and 6 to 14 the nine-character
            // series. The returned reference is this 15-character block, not the whole input.
            var lang = strRef.Substring(3, 3);
            var grade = strRef.Substring(1, 1);
            var series = strRef.Substring(6, 9);
            var _valtetiaMultipleContentData = Barrel.Current.Get<MultipleContentsData>(CachedAccessories);
            // The description is null when the cache is missing or no language in it has this
            // code. The cache is read without checking expiry.
            var langDescrip = _valtetiaMultipleContentData?.LanguageDataList?.FirstOrDefault(a => a.Code == lang)?.Descrip;

            return (scCode, lang, grade, series, strRef, langDescrip);
        }

    }
}
