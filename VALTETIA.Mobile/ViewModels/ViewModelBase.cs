/*
 * Declares a view model type that inherits BaseViewModel unchanged, adding no members.
 */
using VALTETIA.Mobile.Services;

namespace VALTETIA.Mobile.ViewModels
{
    public class ViewModelBase : BaseViewModel
    {
        public ViewModelBase()
        {
        }
    }
}
