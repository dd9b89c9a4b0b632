/*
 * A manual listing entry whose members are all strings, including Price, serialized with
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace VALTETIA.SharedLibrary.Data
{
    public class ManualListData
    {
        /// <summary>
        /// Each JsonProperty name matches its property exactly, which pins the JSON names so a
        /// configured naming strategy such as camel-casing does not rename them.
        /// </summary>
        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("Language")]
        public string Language { get; set; }

        [JsonProperty("ManualUrl")]
        public string ManualUrl { get; set; }

        [JsonProperty("FlagUrl")]
        public string FlagUrl { get; set; }

        [JsonProperty("Price")]
        public string Price { get; set; }

        [JsonProperty("Currency")]
        public string Currency { get; set; }

        [JsonProperty("ManualDescrip")]
        public string ManualDescrip { get; set; }

    }
}
