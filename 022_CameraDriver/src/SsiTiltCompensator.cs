/*
 * Reads and sets the sensor's compensator on/off flag; EnableCompensator and DisableCompensator
 * both go through one private setter. Every read and write is bracketed by sensor.CommandBegin and
 * CommandEnd, with the end in a finally block so it runs even when the instrument call throws.
 */
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.Tilt;

namespace CameraDriver
{
    internal class SsiTiltCompensator : SsiTiltCompensatorBase
    {
        private readonly CameraSensor sensor;

        public SsiTiltCompensator(CameraSensor sensor)
        {
            this.sensor = sensor;
        }

        /// <inheritdoc />
        public override bool IsCompensatorEnabled
        {
            get
            {
                // No value is stored, so each read of the property issues its own sensor command.
                sensor.CommandBegin("GetCompensator");
                try
                {
                    return sensor.Instrument.bi();
                }
                finally
                {
                    sensor.CommandEnd();
                }
            }
        }

        public override void EnableCompensator()
        {
            this.SetCompensator(true);
        }

        public override void DisableCompensator()
        {
            this.SetCompensator(false);
        }

        private void SetCompensator(bool setOn)
        {
            sensor.CommandBegin("SetCompensator");
            try
            {
                sensor.Instrument.bj(setOn);
            }
            finally
            {
                sensor.CommandEnd();
            }
        }
    }
}
