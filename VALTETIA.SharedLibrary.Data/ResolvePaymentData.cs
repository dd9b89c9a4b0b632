/*
 * Collects what is known about one payment: payer email and device, amount, what was bought,
 * reference, and the outcome as a flag, code and message.
 */
using System;

namespace VALTETIA.SharedLibrary.Data
{
    public class ResolvePaymentData
    {
        public string Email { get; set; }
        public decimal Amount { get; set; }
        public string Descrip { get; set; }
        public string Category { get; set; }
        public string Language { get; set; }
        public string CYear { get; set; }
        public string Reference { get; set; } // payment reference
        public string LanguageLabel { get; set; }
        /// <summary>
        /// Status, StatusCode and Message are set independently, so a true Status with an error
        /// code is not ruled out here.
        /// </summary>
        public bool Status { get; set; }
        public string StatusCode { get; set; }
        public string Message { get; set; }
        public string DeviceID { get; set; }
        /// <summary>
        /// Filled with the local time when the object is constructed, not when the payment
        /// happened, unless it is assigned later.
        /// </summary>
        public DateTime PaymentDate { get; set; } = DateTime.Now;
        public string EmailIdentifiedWithDevice { get; set; }
    }
}
