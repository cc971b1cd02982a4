/*
 * Holds imuData motion readings: confidence, altitude change, X and Y moves, orientation, stride
 * offset and slope, and a timestamp, plus firmware and linked file names as strings. GetHashCode
 * folds all ten properties into one int. Two instances compare equal when those ints match.
 * Equals(object) casts its argument and forwards it to the private overload, so a non-PositionInfo
 * argument arrives as null and yields false.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class PositionInfo
    {
        [JsonProperty("confidence")]
        public double Confidence { get; set; }

        [JsonProperty("deltaAltitude")]
        public double DeltaAltitude { get; set; }

        [JsonProperty("firmwareVersion")]
        public string FirmwareVersion { get; set; }

        [JsonProperty("linkedTZF")]
        public string LinkedTzf { get; set; }

        [JsonProperty("moveX")]
        public double MoveX { get; set; }

        [JsonProperty("moveY")]
        public double MoveY { get; set; }

        [JsonProperty("orientation")]
        public double Orientation { get; set; }

        [JsonProperty("stepStrideOffset")]
        public double StepStrideOffset { get; set; }

        [JsonProperty("stepStrideSlope")]
        public double StepStrideSlope { get; set; }

        [JsonProperty("timestamp")]
        public double Timestamp { get; set; }


        public override bool Equals(object obj)
        {
            return Equals(obj as PositionInfo);
        }

        public override int GetHashCode()
        {
            // Starts from a fixed seed. For each property it multiplies by a fixed constant and
            // adds that property's hash, so the order of these steps matters: swapping two lines
            // changes the result.
            var hashCode = 1741794385;
            hashCode = hashCode * -1521134295 + Confidence.GetHashCode();
            hashCode = hashCode * -1521134295 + DeltaAltitude.GetHashCode();
            // EqualityComparer hashes a null string as 0 instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(FirmwareVersion);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(LinkedTzf);
            hashCode = hashCode * -1521134295 + MoveX.GetHashCode();
            hashCode = hashCode * -1521134295 + MoveY.GetHashCode();
            hashCode = hashCode * -1521134295 + Orientation.GetHashCode();
            hashCode = hashCode * -1521134295 + StepStrideOffset.GetHashCode();
            hashCode = hashCode * -1521134295 + StepStrideSlope.GetHashCode();
            hashCode = hashCode * -1521134295 + Timestamp.GetHashCode();
            return hashCode;
        }

        private bool Equals(PositionInfo obj)
        {
            // obj?. turns a null argument into a null int?, which never equals an int, so the
            // result is false.
            return GetHashCode() == obj?.GetHashCode();
        }
    }
}
