/*
 * A plain data holder for a language's code, description, flag and TOC text.
 */
using VALTETIA.Mobile.Tables;

namespace VALTETIA.Mobile.Models
{
    public class Languages
    {
        public string Code { get; set; }
        public string Descrip { get; set; }
        public string Flag { get; set; }
        public string TOC { get; set; }
    }
}
