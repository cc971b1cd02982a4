/*
 * Holds the same four request values as IssueVideoFrame2Event and reports them as function 5,
 * named "IssueVideoFrame3", of interface 27. ToBinaryStream writes quality, compression type,
 * camera id and issue frame id in that order, and ParseBinaryStream reads them back in the same
 * order. ParseBinaryStream records the outcome in Parsed before any exception leaves it. A reader
 * passed to it must therefore sit at the first of the four values.
 */
using Brimeto.Sally.CameraS;
using Brimeto.Types;
using Brimeto.Types.Devices;
using System;
using System.ComponentModel;
using System.IO;

namespace CameraDriver
{
    [ClientEventAttribute]
    internal class IssueVideoFrame3Event : DeviceEventFromClient<IssueVideoFrame3Event>
    {
        private TU8 quality;
        private CompressionType compressionType;
        private CameraId cameraId;
        private TU32 issueFrameId;
        /// <summary>
        /// This constant must stay equal to the value Func_Id returns.
        /// </summary>
        public const byte IssueVideoFrame3Id = 5;
        /// <summary>
        /// The defaults match IssueVideoFrame2Event, including CameraId.IllegalCameraId for the
        /// camera.
        /// </summary>
        public IssueVideoFrame3Event()
        {
            this.quality = new TU8();
            this.compressionType = CompressionType.a;
            this.cameraId = CameraId.IllegalCameraId;
            this.issueFrameId = new TU32();
        }
        public IssueVideoFrame3Event(TU8 quality, CompressionType compressionType, CameraId cameraId, TU32 issueFrameId)
        {
            this.quality = quality;
            this.compressionType = compressionType;
            this.cameraId = cameraId;
            this.issueFrameId = issueFrameId;
        }
        public TU8 Quality
        {
            get
            {
                return this.quality;
            }
            set
            {
                this.quality = value;
            }
        }
        public CompressionType CompressionType
        {
            get
            {
                return this.compressionType;
            }
            set
            {
                this.compressionType = value;
            }
        }
        public CameraId CameraId
        {
            get
            {
                return this.cameraId;
            }
            set
            {
                this.cameraId = value;
            }
        }
        public TU32 IssueFrameId
        {
            get
            {
                return this.issueFrameId;
            }
            set
            {
                this.issueFrameId = value;
            }
        }
        public override byte Func_Id
        {
            get
            {
                return 5;
            }
        }
        [DefaultValue(false)]
        public override bool IsInternal
        {
            get
            {
                return false;
            }
        }
        public override string Func_Name
        {
            get
            {
                return "IssueVideoFrame3";
            }
        }
        public override byte Func_InterfaceId
        {
            get
            {
                return 27;
            }
        }
        /// <summary>
        /// Writes no function id or length of its own, only the four field values in order; bytes
        /// written before a failure stay in the writer.
        /// </summary>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                ((DeviceValueType)this.quality).ToBinaryStream(writer);
                // Both enums go through CalrivoSerializeRoot. The ReadEnum calls in ParseBinaryStream
                // must stay paired with these WriteEnum calls.
                CalrivoSerializeRoot.WriteEnum<CompressionType>((object)this.compressionType, writer);
                CalrivoSerializeRoot.WriteEnum<CameraId>((object)this.cameraId, writer);
                ((DeviceValueType)this.issueFrameId).ToBinaryStream(writer);
            }
            catch (Exception)
            {
                // The bare throw passes the original exception and stack trace up unchanged;
                // unlike ParseBinaryStream, this method sets no status.
                throw;
            }
        }
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // UnPack fills the field through its out parameter, so each read replaces the
                // value held before parsing.
                Globals.UnPack<TU8>(reader, out this.quality);
                this.compressionType = (CompressionType)CalrivoSerializeRoot.ReadEnum<CompressionType>(reader);
                this.cameraId = (CameraId)CalrivoSerializeRoot.ReadEnum<CameraId>(reader);
                Globals.UnPack<TU32>(reader, out this.issueFrameId);
                // Success is set only after all four reads finish, so a stream that ends early
                // never reports Success.
                base.Parsed = ParsedStatus.Success;
            }
            catch (Exception)
            {
                // Fields read before the failure keep their new values while later ones keep their
                // old ones; the caller gets both the FormatError status and the rethrown
                // exception.
                base.Parsed = ParsedStatus.FormatError;
                throw;
            }
        }
    }
}
