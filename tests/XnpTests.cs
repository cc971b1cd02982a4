// 021 declares its own System.Reflection.AssemblyFileVersionAttribute; the alias keeps it
// apart from the one this assembly's generated attributes use.
extern alias xnp;

using System.IO;
using xnp::Brimeto.Core.Supervisor;
using xnp::Brimeto.Core.XnpProtocol;
using xnp::Brimeto.Types;
using xnp::Brimeto.Xnp.Wrapper.Helpers;
using xnp::Brimeto.Xnp.Wrapper.Reflection;
using Xunit;

namespace Tests
{
    public class XnpTests
    {
        /// <summary>
        /// A request frame as the client writes it: FI header, then the request's fields.
        /// </summary>
        [Fact]
        public void SetStateRequestFrameHasHeaderThenStates()
        {
            var header = new FiHeader((TU8)0xFF, FiMessageType.DeviceRequest, (TU8)(byte)FunctionId.SetState, (TU16)(ushort)0x0102, (TU8)7, RequestStatus.Ok, (TU8)0);
            var request = new SetState_Request(StateId.Run, StateId.None);

            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                header.ToBinaryStream(writer);
                request.ToBinaryStream(writer);
            }

            // Interface 255, type Request (1), function 17, timeout 0x0102 little-endian, handle 7,
            // status Ok, data offset 0; then wanted state Run (6) and current state None (0).
            Assert.Equal(new byte[] { 0xFF, 0x01, 0x11, 0x02, 0x01, 0x07, 0x00, 0x00, 0x06, 0x00 }, stream.ToArray());
        }

        /// <summary>
        /// A response frame as the client reads it: the FI header, then the body of the function
        /// registered for it, which must be used up exactly.
        /// </summary>
        [Fact]
        public void GetDeviceInfoResponseFrameIsReadToTheEnd()
        {
            byte[] frame =
            {
                0xFF, 0x02, 0x02, 0x05, 0x00, 0x07, 0x00, 0x00, // header: interface 255, Response, GetDeviceInfo, timeout 5, handle 7, Ok, offset 0
                0x01, 0x00, 0x00, 0x00,                         // one device
                0x2A,                                           // device type 42
                0x04, 0x03, 0x02, 0x01,                         // serial 0x01020304
                0x10, 0x00,                                     // address 16
                0x03, 0x00, 0x00, 0x00, 0x43, 0x61, 0x6D,       // name "Cam"
            };
            var reader = new BinaryReader(new MemoryStream(frame));

            DeviceSetupHelper.Load(typeof(FiHeader).Assembly);
            var header = new FiHeader();
            header.ParseBinaryStream(reader, 1);
            var response = Assert.IsType<GetDeviceInfo_Response>(header.GetDeviceFuncBase());
            response.ParseBinaryStream(reader, 1);

            Assert.Equal(RequestStatus.Ok, header.RequestStatus);
            Assert.Equal((byte)FunctionId.GetDeviceInfo, (byte)header.MessageId);
            Assert.Equal((byte)7, (byte)header.CommandHandle);
            var device = Assert.Single(response.Devices);
            Assert.Equal((byte)42, (byte)device.DeviceType);
            Assert.Equal(0x01020304u, (uint)device.SerialNumber);
            Assert.Equal((ushort)16, (ushort)device.Address);
            Assert.Equal("Cam", (string)device.Name);
            Assert.Equal(frame.Length, reader.BaseStream.Position);
        }
    }
}
