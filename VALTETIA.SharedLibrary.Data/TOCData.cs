/*
 * Has no members beyond an explicit public constructor that does the same as the implicit default
 * one.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class TOCData
    {
        public TOCData() { }
    }
}
