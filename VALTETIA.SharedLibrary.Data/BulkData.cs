/*
 * Pairs a bulk purchase with a payment record, kept apart from the payment record that
 * BulkPurchaseData can itself hold.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class BulkData
    {
        public BulkPurchaseData BulkPurchaseData { get; set; }
        public PaymentData PaymentData { get; set; }
    }
}
