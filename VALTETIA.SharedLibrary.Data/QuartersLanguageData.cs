/*
 * A quarter entry: id, code, language and description, shaped like the lessons and weeks entries.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class QuartersLanguageData
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Languages { get; set; }
        public string Descrip { get; set; }
    }
}
