/*
 * Describes a bulk purchase: payment reference, amount, code, active flag, use and quantity
 * counts, device, owner email and an optional nested payment record.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class BulkPurchaseData
    {
        public int SN { get; set; }
        public string PaymentRef { get; set; }
        public decimal Amount { get; set; }
        public string Code { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Used and Quantity are independent ints, and the class does not keep Used at or below
        /// Quantity.
        /// </summary>
        public int Used { get; set; }
        public int Quantity { get; set; }
        public string ManualType { get; set; }
        public string DeviceId { get; set; }
        public string OwnerEmail { get; set; }
        public PaymentData PaymentData { get; set; }
    }
}
