/*
 * Plain data shapes for per-language manual listings with URLs, price and currency, read from JSON
 * with Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace VALTETIA.Mobile.Models
{
    public class Manual
    {
        public string id { get; set; }
        public string language { get; set; }
        public string manualUrl { get; set; }
        public string flagUrl { get; set; }
        public string price { get; set; }
        public string currency { get; set; }
        public string manualDescrip { get; set; }
        /// <summary>
        /// Parses a JSON array using the shared Converter.Settings; Newtonsoft throws if the JSON
        /// is an object rather than an array, or if the string is null.
        /// </summary>
        public static Manual[] FromJson(string json) => JsonConvert.DeserializeObject<Manual[]>(json, Converter.Settings);
    }
    public class Rootobject
    {
        public ManualListData[] Property1 { get; set; }
    }

    public class ManualListData
    {
        public string id { get; set; }
        public string language { get; set; }
        public string manualUrl { get; set; }
        public string flagUrl { get; set; }
        public string price { get; set; }
        public string currency { get; set; }
    }

}
