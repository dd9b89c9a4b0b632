/*
 * Converts ManualListData arrays to and from JSON using Newtonsoft defaults; a separate settings
 * object leaves date-like strings unparsed.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VALTETIA.SharedLibrary;

public class ManualListData
{
    public static ManualListData[] FromJson(string json) => JsonConvert.DeserializeObject<ManualListData[]>(json);
}

public static class Serialize
{
    public static string ToJson(this ManualListData[] self) => JsonConvert.SerializeObject(self);
}

internal static class Converter
{
    /// <summary>
    /// With DateParseHandling.None, dates are converted only for typed members; the ISO converter
    /// then reads dates without a zone as UTC.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        DateParseHandling = DateParseHandling.None,
        Converters =
        {
            new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
        },
    };
}
