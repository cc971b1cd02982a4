using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;

namespace Brimeto.Core.Supervisor
{
    ///<summary>
    /// Send a trace event from the server to clients.
    ///</summary>
    [global::Brimeto.Types.DeviceEvent(
      ObjectId = 500,
      Description = "Supervisor.Trace",
      FileId_Server = 1,
      FileId_Client = 1,
      IsSubscribable = true,
      DefaultSubscribed = false,
      IsSubscribableMulti = false,
      IsInternal = false)]
    internal partial class Trace_Event : DeviceEventFromServer<Trace_Event>
    {
        /// <summary>
        /// These fields are serialized header first, then data blob.
        /// </summary>
        private Brimeto.Core.CommonTypes.TraceHeader traceHeader;
        private TBlob traceData;

              /// <summary>
        /// Function Id
        /// </summary>
        public const byte Id = 1;

        /// <summary>
        /// Instantiates a new instance of the <see cref="Supervisor.Trace_Event"/> class.
        /// </summary>
        public Trace_Event() 
        {
            traceHeader = new Brimeto.Core.CommonTypes.TraceHeader();
            // Both fields start non-null, so ToBinaryStream can run on a default-constructed
            // event.
            this.traceData = new TBlob();
          
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="Supervisor.Trace_Event"/> class.
        /// </summary>
        /// <param name="traceHeader">TraceHeader parameter used to initialize this TraceHeader.</param>
        /// <param name="traceData">TraceData parameter used to initialize this TraceData.</param>
        public Trace_Event(Brimeto.Core.CommonTypes.TraceHeader traceHeader, TBlob traceData)
        {
            this.traceHeader = traceHeader;
            this.traceData = traceData;
        }


        /// <summary>
        /// Property for setting/getting TraceHeader.
        /// </summary>
        public Brimeto.Core.CommonTypes.TraceHeader TraceHeader
        {
            get {
              return this.traceHeader;
            }
            set { this.traceHeader = value ; }
        }
        /// <summary>
        /// Property for setting/getting TraceData.
        /// </summary>
        public TBlob TraceData
        {
            get {
              return this.traceData;
            }
            set { this.traceData = value ; }
        }

        /// <summary>
        /// The function id, together with the interface id below, identifies this event within the
        /// protocol.
        /// </summary>
        public override byte Func_Id
        {
            get { return Id; }
        }

        [DefaultValue(false)]
        public override bool IsInternal
        {
            get { return false; }
        }

        public override string Func_Name
        {
            get { return "Trace"; }
        }

        public override byte Func_InterfaceId
        {
            // The interface id is fixed at 255 for this event, regardless of which interface sent
            // it.
            get { return 255; }
        }




        /// <summary>
        /// Serializes to binary stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
        // The header must come before the data blob, because a reader expects the header layout
        // first.
        TraceHeader.ToBinaryStream(writer);
              TraceData.ToBinaryStream(writer);
            }
            catch ( Exception )
            {
              // The exception is rethrown as is, with its original stack trace kept.
              throw;
            }
        }
    }
}
