using System.Security.Principal;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace VALTETIA.Mobile.Models
{
    /// <summary>
    /// Generates an unfied model to interface with paystack both on Android and IOS.
    /// </summary>
    public class PaystackModel
    {
      
       
        public string key { get; set; }
        public string email { get; set; }
        public decimal amount { get; set; }
        public string subaccount { get; set; }
        public string bearer { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword ref serve as the property name, which is just "ref".
        /// </summary>
        public string @ref { get; set; }
        public string currency { get; set; }
    }

}
