/*
 * A lesson entry: id, code, language and description; it has the same shape as the quarters and
 * weeks entries.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class LessonLanguageData
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Languages { get; set; }
        public string Descrip { get; set; }
    }
}
