/*
 * A contract for three yes/no account checks: logged in, paid, and registered.
 */
namespace VALTETIA.Mobile.Services
{
    public interface IPreferenceService
    {
        bool IsLoggedIn();
        bool IsPaid();
        bool IsRegistered();
    }
}
