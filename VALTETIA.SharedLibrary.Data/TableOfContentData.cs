/*
 * A table-of-contents entry made of code, description, flag and TOC strings.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class TableOfContentData
    {
        public string Code { get; set; }
        public string Descrip { get; set; }
        public string Flag { get; set; }
        public string TOC { get; set; }
    }
}
