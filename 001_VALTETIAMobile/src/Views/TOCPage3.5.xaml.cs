using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VALTETIA.Mobile.ViewModels;
using VALTETIA.Mobile.Services;
using VALTETIA.SharedLibrary.Models;
using System.Diagnostics;

namespace VALTETIA.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TOCPage3 : ContentPage
    {
        #region Constructors
        public TOCPage3(GeneralCertificates objGeneralCertificates)
        {
            try
            {
                InitializeComponent();
                this.BindingContext = new TOCViewModel(objGeneralCertificates);
            }
            catch (Exception eX)
            {
#if DEBUG
                Debug.WriteLine(eX.ToString());
#endif
                ErrorHandlerService.LogException(eX);
            }
        }       
        #endregion Constructors
    }
}
