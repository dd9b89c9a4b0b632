namespace VALTETIA.SharedLibrary.Data
{
    /// <summary>
    /// The credentials sent to log in.
    /// </summary>
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
