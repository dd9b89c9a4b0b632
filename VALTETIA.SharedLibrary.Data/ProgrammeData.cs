/*
 * A programme record with an int id, description, when and where details, language and department.
 */
namespace VALTETIA.SharedLibrary.Data

{
    public class ProgrammeData
    {
        public int ProgrammeID { get; set; }
        public string Descrip { get; set; }
        public string WhenDetail { get; set; }
        public string WhereDetail { get; set; }
        public string Language { get; set; }
        public string Dept { get; set; }
    }
}
