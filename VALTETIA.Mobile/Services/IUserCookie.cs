/*
 * The same three account checks as IPreferenceService, as a separate contract.
 */
namespace VALTETIA.Mobile.Services
{
    public interface IUserCookie
    {
        bool IsLoggedIn();
        bool IsPaid();
        bool IsRegistered();
    }
}
