/*
 * Gathers, for one selected language, the lists needed to show content: quarters, contents,
 * languages, weeks, lessons, interactive sessions and code-table entries.
 */
using System.Collections.Generic;

namespace VALTETIA.SharedLibrary.Data
{
    public class MultipleContentsData
    {
        public IEnumerable<QuartersLanguageData> QuartersList { get; set; }
        public IEnumerable<ContentsData> ContentsList { get; set; }
        /// <summary>
        /// The single selected language sits beside the full LanguageDataList; the class does not
        /// check that it is one of that list's entries.
        /// </summary>
        public LanguagesData LanguageData { get; set; }
        public IEnumerable<LanguagesData> LanguageDataList { get; set; }
        public IEnumerable<WeeksLanguageData> WeeksList { get; set; }
        public IEnumerable<LessonLanguageData> LessonsList { get; set; }
        public IEnumerable<InteractiveSessionData> InteractiveSessionList { get; set; }
        public IEnumerable<CodeTableData> CodeTableDataList { get; set; }
    }
}
