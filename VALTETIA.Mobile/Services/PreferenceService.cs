/*
 * Answers the three account checks from device Preferences, using each method's name as the key
 * and false when the key is unset; UserCookie reads these same keys.
 */
using Xamarin.Essentials;

namespace VALTETIA.Mobile.Services
{
    public class PreferenceService : IPreferenceService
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
    }
}
