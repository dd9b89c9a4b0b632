/*
 * A week entry: id, code, language and description, shaped like the quarters and lessons entries.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class WeeksLanguageData
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Languages { get; set; }
        public string Descrip { get; set; }
    }
}
