/*
 * Bundles the quarter-language list, the contents list and one language record so they travel
 * together as one object.
 */
using VALTETIA.SharedLibrary.Data;
using System.Collections.Generic;

namespace VALTETIA.Mobile.Models
{
    public class MultipleListRoot
    {
        public List<QuartersLanguageData> quartersList { get; set; }
        public List<ContentsData> contentsList { get; set; }
        public LanguagesData languageData { get; set; }
    }

}
