/*
 * Bridges the SSI vision interface to its native proxy. The constructor requires a connected
 * sensor, gets the vision proxy and tries to create an H.264 frame decoder sized 4096x4096. Camera
 * listings and lookups convert CameraInformation to and from proxy values through
 * CameraInformationMap. GetCamera keeps one CameraAdapter per camera key. DecodeH264Frame decodes
 * into a single shared buffer while holding a lock on the decoder, and turns a complete 32bpp
 * result into a bitmap stream.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using CaptureParameters;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Vision;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace Brimeto.Ssi.DriverProxy.Vision.Bridge.Features.Vision
{
    using CameraDictionary = Dictionary<string, ICamera>;

    /// <summary>
    /// SSI Proxy class for SSI Vision
    /// </summary>
    [SuppressMessage("ReSharper", "ExpressionIsAlwaysNull")]
    public partial class SsiVision : ISsiVision
    {
        /// <summary>
        /// Pack = 1 removes padding, so the fields sit back to back: 2+4+2+2+4 gives a 14-byte
        /// header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct FrameHeader
        {
            public short kind;

            public int length;

            public short channels;

            public short flags;

            public int timestamp;
        }

        /// <summary>
        /// With Pack = 1 the eleven fields total 40 bytes: three ints (12), two shorts (4) and six
        /// ints (24).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct ImageHeader
        {
            public int left;
            public int top;
            public int right;

            public short bottom;
            public short depth;

            public int stride;
            public int format;
            public int planes;
            public int rowSize;
            public int pixelSize;
            public int reserved;
        }

        private readonly ProxySensor sensor;
        private readonly ISsiVisionProxy visionProxy;
        /// <summary>
        /// Null when the proxy could not create an H.264 decoder; DecodeH264Frame checks for this
        /// and reports the feature as unsupported.
        /// </summary>
        private readonly IFrameDecoderProxy frameDecoder;
        /// <summary>
        /// Shared output buffer of 67,108,864 bytes, which holds one 32bpp frame of up to 16,777,216
        /// pixels, for example 4096x4096.
        /// </summary>
        private byte[] frameBuffer = new byte[4096 * 4096 * 4];

        /// <summary>
        /// Mapping between camera information and its proxy counterpart
        /// </summary>
        internal class CameraInformationMap : Brimeto.ContractsProxy.Bridge.MappingTable<CameraInformationMap, CameraInformation, CameraInformationProxy>
        {
        }

        /// <summary>
        /// Implements ISSiInterface::GetInterfaceType so we can cast from ISsiInterface or SsiGenericDeviceSensor
        /// </summary>
        public InterfaceType InterfaceType { get { return InterfaceTypeVision.Vision; } }

        /// <summary>
        /// Cached camera Objects
        /// </summary>
        private CameraDictionary cameras = new CameraDictionary();

        /// <summary>
        /// DotNet ctor
        /// </summary>
        /// <param name="proxySensor">The proxy sensor </param>
        /// <param name="interfaceProxy">The proxy interface </param>
        /// <exception cref="NotConnectedException">Will be thrown if sensor is not connected</exception>
        public SsiVision(ProxySensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            sensor = proxySensor;

            // The check runs before any proxy call, so an unconnected sensor never reaches
            // getSsiVision.
            if (sensor.ConnectionState != ConnectionState.Connected)
                throw new NotConnectedException();

            visionProxy = ISsiVisionProxy.getSsiVision(interfaceProxy);

            frameDecoder = visionProxy.CreateFrameDecoder(FrameDecoderTypeProxy.FDT_H264);
            if (frameDecoder == null)
                return;
            // The decoder dimensions match the 4096x4096 capacity of frameBuffer.
            frameDecoder.InitDecoder(4096, 4096);
        }

        /// <inheritdoc cref="ISsiVision.ListAvailableCameras"/>
        public IEnumerable<CameraInformation> ListAvailableCameras()
        {
            // As an iterator, this queries the proxy only when the caller enumerates, and queries
            // it again on each new enumeration.
            foreach (var info in visionProxy.listAvailableCameras())
            {
                yield return CameraInformationMap.Map.MapValueToKey(info);
            }
        }

        /// <inheritdoc cref="ISsiVision.HasCamera"/>
        public bool HasCamera(CameraInformation cameraInformation)
        {
            return visionProxy.hasCamera(CameraInformationMap.Map.MapKeyToValue(cameraInformation));
        }

        /// <inheritdoc cref="ISsiVision.GetCamera"/>
        public ICamera GetCamera(CameraInformation cameraId)
        {
            // The cache key is the string form, so two infos with equal ToString output share one
            // adapter.
            string key = cameraId.ToString();

            if (cameras.ContainsKey(key))
            {
                return cameras[key];
            }

            CameraAdapter camera = new CameraAdapter(sensor, visionProxy.getCamera(CameraInformationMap.Map.MapKeyToValue(cameraId)));
            cameras[key] = camera;
            return camera;
        }

        public Stream DecodeH264Frame(byte[] h264buffer, int width, int height)
        {
            if (frameDecoder == null)
                throw new OperationNotSupportedException("DecodeH264Frame is not supported");

            // The lock makes callers decode one at a time, because all of them write into the same
            // frameBuffer.
            lock (frameDecoder)
            {
                // A decode counts as complete only when the returned byte count equals a full
                // 32bpp frame. For example, 1920x1080 needs 1920*1080*4 = 8,294,400 bytes; any
                // other count returns null.
                if (frameDecoder.DecodeFrame(h264buffer, frameBuffer) == width * height * 4) // 32bpp
                {
                    return CreateBitmapStream(width, height, frameBuffer);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
