/*
 * Identifies an interactive session by id plus week, lesson, quarter and year strings.
 */
namespace VALTETIA.SharedLibrary.Data

{
    public class InteractiveSessionData
    {
        public int Id { get; set; }
        public string Weeks { get; set; }
        public string Lesson { get; set; }
        public string Quarters { get; set; }
        public string CYear { get; set; }
    }
}
