/*
 * Holds a registration's fields as plain settable properties; nothing here checks that the confirm
 * fields match or that any value is set.
 */
namespace VALTETIA.SharedLibrary.Data
{
    /// <summary>
    /// The details sent to register an account.
    /// </summary>
    public class RegisterModel
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public string ConfirmEmail { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string PhoneNo { get; set; }
        public byte[] ImageData { get; set; }
    }
}
