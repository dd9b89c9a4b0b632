/*
 * A plain pair of a code and its description text, for lookup lists.
 */
namespace VALTETIA.SharedLibrary.Data

{
    public class CodeTableData
    {
        public string Code { get; set; }
        public string Descrip { get; set; }
    }
}
