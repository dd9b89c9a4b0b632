/*
 * Holds one site source string, passed to the constructor or set through SiteSource, whose setter
 * stores a new value without raising a change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace VALTETIA.Mobile.ViewModels
{
    public partial class SocialMediaViewModel : BaseViewModel
    {
        

        string siteSource;

        public SocialMediaViewModel()
        {

        }
        public SocialMediaViewModel(string sm)
        {
            siteSource = sm;
        }

        public string SiteSource
        {
            get { return siteSource; }
            set { if (siteSource != value) { siteSource = value; } }
        }

    }
}
