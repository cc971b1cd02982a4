/*
 * Reads and writes System.Version as JSON strings; NuGetPackage pairs a package id with such a
 * version.
 */
using Newtonsoft.Json;
using System;


namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    public class VersionConverter : JsonConverter<Version>
    {
        public override void WriteJson(JsonWriter writer, Version value, JsonSerializer serializer)
        {
            // Writes a value such as 2.1.0 with no prefix.
            writer.WriteValue(value.ToString());
        }

        public override Version ReadJson(JsonReader reader, Type objectType, Version existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            // Casts the raw token, so the JSON value must be a string.
            var valueString = (string)reader.Value;
            // Drops the first character, whatever it is: "v2.1.0" becomes "2.1.0". The input must
            // therefore start with exactly one prefix character.
            valueString = valueString.Substring(1, valueString.Length - 1); // replaces v1.xx -> 1.xx
            return new Version(valueString);
        }
    }

    public class NuGetPackage
    {
        public string PackageId { get; set; }
        public Version Version { get; set; }
    }
}
