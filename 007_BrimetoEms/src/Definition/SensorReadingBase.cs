/*
 * Base for timestamped sensor readings: start time, end time and validity are fixed by the
 * constructor and cannot change afterward, since their setters are private.
 */
using Brimeto.Ems.Cross;
using System;

namespace Brimeto.Ems.Definition
{
    [Code(Cross.Developers.Peter)]
    public abstract class SensorReadingBase : ISensorReading
    {
        public SensorReadingBase(DateTime timeStampStart, DateTime timeStampEnd, bool isValid)
        {
            TimeStampStart = timeStampStart;
            TimeStampEnd = timeStampEnd;
            IsValid = isValid;
        }

        public DateTime TimeStampStart { get; private set; }

        public DateTime TimeStampEnd { get; private set; }

        public bool IsValid { get; private set; }
    }
}
