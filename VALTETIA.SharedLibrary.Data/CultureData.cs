/*
 * A code, its description and a type string, with no behaviour.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class CultureData
    {
        public string Code { get; set; }
        public string Descrip { get; set; }
        public string Type { get; set; }
    }
}
