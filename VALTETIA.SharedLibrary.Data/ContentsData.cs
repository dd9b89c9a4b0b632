/*
 * Defines two data holders: CartsData, a flat entry pairing a language with manual links, price
 * and sale flags, and ContentsData, a wide record with a lesson's text. ContentsData keeps most
 * body fields next to a matching Label string, so text and its caption travel together.
 * RatingLabel is the one computed member. All other members are plain auto-properties with no
 * validation, so empty or inconsistent values pass through unchanged.
 */
using System;

namespace VALTETIA.SharedLibrary.Data

{
    /// <summary>
    /// Entry with lower-case property names holding a language, its manual and flag URLs, pricing
    /// and sale or carousel flags.
    /// </summary>
    public class CartsData 
    {
        public string id { get; set; }
        public string language { get; set; }
        public string manualUrl { get; set; }
        public string flagUrl { get; set; }
        /// <summary>
        /// price and currency are text, while priceps and priceActual are decimals, and nothing
        /// here keeps the text and numeric prices in step.
        /// </summary>
        public string price { get; set; }
        public string currency { get; set; }
        public string manualDescrip { get; set; }
        public bool isreadyforsale { get; set; }
        public bool carousel { get; set; }
        public decimal priceps { get; set; }
        public string languageCode { get; set; }
        public string CYear { get; set; }
        public decimal priceActual { get; set; }
    }
    /// <summary>
    /// One lesson in one language, holding its student text, teacher sections, labels, prices and
    /// readiness flags.
    /// </summary>
    public class ContentsData
    {
        public int Id { get; set; }
        public string Quarters { get; set; }
        public string Lesson { get; set; }
        public string Topic { get; set; }
        public string Languages { get; set; }
        public string CYear { get; set; }
        /// <summary>
        /// aDate is a DateTime while lDate is a string; neither is derived from the other. An unset
        /// aDate stays DateTime.MinValue.
        /// </summary>
        public DateTime aDate { get; set; }
        public string lDate { get; set; }
        public string MemoryVerse { get; set; }
        public string BiblePassage { get; set; }
        public string Introduction { get; set; }
        /// <summary>
        /// Outlines is an int that is not checked against how many of the Outline1H to Outline3B
        /// slots are filled.
        /// </summary>
        public int Outlines { get; set; }
        public string Outline1H { get; set; }
        public string Outline2H { get; set; }
        public string Outline3H { get; set; }
        public string Outline1B { get; set; }
        public string Outline2B { get; set; }
        public string Outline3B { get; set; }
        public string Conclusion { get; set; }
        public string Question { get; set;}
        public string FurtherRead { get; set; }
        public string Assignment { get; set; }
        /// <summary>
        /// DateCreated also stays DateTime.MinValue unless it is assigned.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public string QuartersLabel { get; set; }
        public string LessonLabel { get; set; }
        public string BiblePassageLabel { get; set;}
        public string MemoryVerseLabel { get; set; }
        public string OutlineLabel { get; set; }
        public string IntroductionLabel { get; set; }
        public string ConclusionLabel { get; set; }
        public string FurtherReadLabel { get; set; }
        public string AssignmentLabel { get; set; }
        public string Question2 { get; set; }
        public string Rating { get; set; }
        public string Weeks { get; set; }
        public string WeeksLabel { get; set; }
        public string LanguageLabel { get; set; }
        /// <summary>
        /// Read-only caption computed on each read from Rating. It has no setter, so the caption
        /// cannot be stored independently of Rating.
        /// </summary>
        public string RatingLabel
        {
            get
            {
                // The comparison is exact and case-sensitive: "AY" gives "Adult & Youth", while
                // "ay" falls through to "Adult".
                if (Rating == "AY")
                {
                    return "Adult & Youth";
                }
                else if (Rating == "Y")
                {
                    return "YAYA";
                }
                else
                {
                    // Every value other than "AY" or "Y", including null and empty, is treated as
                    // "Adult".
                    return "Adult";
                }
            }
        }
        public string QuestionLabel { get; set; }
        /// <summary>
        /// Price, PriceTeacher, PriceActual and PriceActualTeacher are separate decimals that
        /// default to 0 and are not computed from one another.
        /// </summary>
        public decimal Price { get; set; }
        public decimal PriceTeacher { get; set; }
        public string Category { get; set; }
        public string Currency { get; set; }
        public decimal PriceActual { get; set; }
        public decimal PriceActualTeacher { get; set; }
        public string Caller { get; set; }
        public string OpenPrayer { get; set; }
        public string PreviousK { get; set; }
        public string LessonAim { get; set; }
        public string TeachingObj { get; set; }
        public string TeachingPlan { get; set; }
        public string TextReview { get; set; }
        public string TeachingMethod { get; set; }
        public string TimeMgt { get; set; }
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
        /// TReadyfS and SReadyfS are separate bools, both false until set.
        /// </summary>
        public bool TReadyfS { get; set; }
        public bool SReadyfS { get; set; }
        public string OpenPrayerLabel { get; set; }
        public string PreviousKLabel { get; set; }
        public string LessonAimLabel { get; set; }
        public string TeachingObjLabel { get; set; }
        public string TeachingPlanLabel { get; set; }
        public string TextReviewLabel { get; set; }
        public string TeachingMethodLabel { get; set; }
        public string TimeMgtLabel { get; set; }
        public string TOutline1Label { get; set; }
        public string ClassAct1Label { get; set; }
        public string TOutline2Label { get; set; }
        public string ClassAct2Label { get; set; }
        public string TOutline3Label { get; set; }
        public string ClassAct3Label { get; set; }
        public string SummaryLabel { get; set; }
        public string EvaluationLabel { get; set; }
        public string ClosePrayerLabel { get; set; }
        public string AvatarBGColor { get; set; }
        public string LessonNo { get; set; }
    }
}
