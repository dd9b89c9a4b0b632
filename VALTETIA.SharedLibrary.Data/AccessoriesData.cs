/*
 * Bundles one selected language with lists of code-table entries, languages and programmes, so a
 * caller can pass them around as one object; it holds no logic.
 */
using System.Collections.Generic;

namespace VALTETIA.SharedLibrary.Data
{
    public class AccessoriesData
    {
        public LanguagesData LanguageData { get; set; }
        public IEnumerable<CodeTableData> CodeTableDataList { get; set; }
        public IEnumerable<LanguagesData> LanguageDataList { get; set; }
        public IEnumerable<ProgrammeData> ProgrammeDataList { get; set; }
    }
}
