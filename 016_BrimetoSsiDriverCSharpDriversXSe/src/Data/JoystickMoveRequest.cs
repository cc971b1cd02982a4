/*
 * Carries a joystick move command: a MotionType sent by name, plus horizontal and vertical speeds
 * and angle deltas.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class JoystickMoveRequest
    {
        [JsonProperty("motionType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public MotionType MotionType { get; set; }

        /// <summary>
        /// All four values are single-precision floats, which keep about seven significant digits.
        /// </summary>
        [JsonProperty("hSpeed")]
        public float HSpeed { get; set; }

        [JsonProperty("vSpeed")]
        public float VSpeed { get; set; }

        [JsonProperty("hDeltaAngle")]
        public float HDeltaAngle { get; set; }

        [JsonProperty("vDeltaAngle")]
        public float VDeltaAngle { get; set; }

    }
}
