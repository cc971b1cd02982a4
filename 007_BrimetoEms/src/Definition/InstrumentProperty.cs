/*
 * Holds identifying data for a receiver and its antennas as plain settable properties, with no
 * logic beyond the defaults the constructor assigns.
 */
using Brimeto.Ems.Cross;
using System;
using System.Linq;

namespace Brimeto.Ems.Definition
{
    [Code(Developers.Ryan)]
    public class InstrumentProperty
    {
        /// <summary>
        /// Strings start empty rather than null, the two dates start at DateTime.MinValue, and the
        /// ids, channel count and memory start at -1, so a reader can test for those values to tell
        /// whether a field was filled.
        /// </summary>
        public InstrumentProperty()
        {
            Name = "";
            Model = "";
            SerialNumber = "";
            FirmwareVersion = "";
            FirmwareExpireDate = DateTime.MinValue;
            FirmwareWarrantyDate = DateTime.MinValue;
            InstalledMemory = -1;
            ReceiverId = -1;
            NumberOfChannels = -1;
            InternalAntennaId = -1;
            ExternalAntennaId = -1;
            AntennaSerialNumber = "";
        }

        //Receiver
        //ReceiverName
        public string Name { get; set; }

        //Receiver (from GetInfo)
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTime FirmwareExpireDate { get; set; }
        public DateTime FirmwareWarrantyDate { get; set; }
        public long InstalledMemory { get; set; }
        public int ReceiverId { get; set; }
        public int NumberOfChannels { get; set; }
        //Internal Antenna
        public int InternalAntennaId { get; set; }
        public string AntennaSerialNumber { get; set; }
        //External Antenna
        public int ExternalAntennaId { get; set; }
    }
}
