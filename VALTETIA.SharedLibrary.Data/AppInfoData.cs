/*
 * Holds descriptive strings about the application, such as organization, department, developer,
 * URI and website; it has no behaviour.
 */
namespace VALTETIA.SharedLibrary.Data
{
    public class AppInfoData
    {
        public string Organization { get; set; }
        public string Department { get; set; }
        public string Description { get; set; }
        public string Uri { get; set; }
        public string Developer { get; set; }
        public string Website { get; set; }
    }
}
