/*
 * Holds one language's settings as plain auto-properties, with no constructor, logic or
 * validation, so any caller can set any member in any order. A new instance starts with every
 * string null, every decimal 0 and every bool false, so readers must handle null labels and zero
 * prices. Related values, such as the four manual links and the four sale flags, sit side by side,
 * but nothing here keeps them in step.
 */
namespace VALTETIA.SharedLibrary.Data

{
    /// <summary>
    /// Per-language settings: section labels, prices, manual links and sale flags.
    /// </summary>
    public class LanguagesData
    {
        public int SN { get; set; }
        /// <summary>
        /// Id is a string and is not checked here for format, uniqueness or emptiness.
        /// </summary>
        public string Id { get; set; }
        public string Code { get; set; }
        public string Descrip { get; set; }
        /// <summary>
        /// Culture, Code and Descrip are separate free-text strings; none is derived from another,
        /// so changing one leaves the others as they were.
        /// </summary>
        public string Culture { get; set; }
        public string Flag { get; set; }
        public string TOC { get; set; }
        public string Introduction { get; set; }
        public string MemoryVerse { get; set; }
        public string Outlines { get; set; }
        public string BiblePassage { get; set; }
        public string Conclusion { get; set; }
        public string Assignment { get; set; }
        public string FurtherReading { get; set; }
        public string Question { get; set; }
        public string IS1 { get; set; }
        public string IS2 { get; set; }
        public string IS3 { get; set; }
        public string IS4 { get; set; }
        public string YAYA { get; set; }
        /// <summary>
        /// Prices are decimals with no unit attached; the unit lives only in the separate Currency
        /// string, and zero or negative amounts are accepted.
        /// </summary>
        public decimal PriceTeacher { get; set; }
        public decimal PriceStudent { get; set; }
        /// <summary>
        /// The A variants give a second teacher and student price alongside the plain ones.
        /// </summary>
        public decimal PriceTeacherA { get; set; }
        public decimal PriceStudentA { get; set; }
        public string PrefaceTitle { get; set; }
        public string Preface { get; set; }
        public string PrefaceGOLangName { get; set; }
        public string PrefaceGOLangTitle { get; set; }
        public string DOC { get; set; }
        public string Programme { get; set; }
        public string BriefHistory { get; set; }
        public string HYMN { get; set; }
        public string HYMNBody { get; set; }
        /// <summary>
        /// Four manual links, one per edition: the plain suffix, T, Y and TY.
        /// </summary>
        public string ManualUrl { get; set; }
        /// <summary>
        /// Each link is an unchecked string, so null, empty or malformed values pass through
        /// exactly as set.
        /// </summary>
        public string ManualUrlT { get; set; }
        public string ManualUrlY { get; set; }
        public string ManualUrlTY { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// IsTeacher and IsStudent are independent, so both, one or neither may be true.
        /// </summary>
        public bool IsTeacher { get; set; }
        public bool IsStudent { get; set; }
        public string OpenPrayer { get; set; }
        public string PreviousK { get; set; }
        public string LessonAim { get; set; }
        public string TeachingObj { get; set; }
        public string TeachingPlan { get; set; }
        public string TextReview { get; set; }
        public string TeachingMethod { get; set; }
        public string TimeMgt { get; set; }
        /// <summary>
        /// Outlines and class activities come in exactly three numbered pairs; a fourth pair would
        /// need new properties.
        /// </summary>
        public string TOutline1 { get; set; }
        public string ClassAct1 { get; set; }
        public string TOutline2 { get; set; }
        public string ClassAct2 { get; set; }
        public string TOutline3 { get; set; }
        public string ClassAct3 { get; set; }
        public string Summary { get; set; }
        public string Evaluation { get; set; }
        public string ClosePrayer { get; set; }
        public string TodaysLesson { get; set; }
        public string TeachersDiary { get; set; }
        public string Opening { get; set; }
        /// <summary>
        /// Sale-ready flags for each edition, matching the four manual links.
        /// </summary>
        public bool TReadyfS { get; set; }
        public bool SReadyfS { get; set; }
        public bool TYReadyfS { get; set; }
        public bool SYReadyfS { get; set; }
        public string NoteToTeacher { get; set; }
        public string PrefaceTeacher { get; set; }
    }
}
