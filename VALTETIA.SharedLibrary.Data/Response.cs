/*
 * Carries a status string, a message and an Id, which is -1000 unless the caller sets it.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class Response
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public int Id { get; set; } = -1000;
    }
}
