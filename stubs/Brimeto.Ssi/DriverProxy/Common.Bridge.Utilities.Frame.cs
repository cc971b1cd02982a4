// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Utilities.Frame:
// the frames of a native driver seen through the SDK's frame types. Written from the callers in this
// repository (the scanner and vision bridges).
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;

namespace Brimeto.Ssi.DriverProxy.Common.Bridge.Utilities.Frame
{
    public static class Frame
    {
        /// <summary>The SDK's frame types and the native ones.</summary>
        public class FrameTypeMap : MappingTable<FrameTypeMap, FrameType, FrameTypeProxy>
        {
            protected override void Fill()
            {
                Add(FrameType.FrameRectangular, FrameTypeProxy.FrameType_Rectangular);
                Add(FrameType.FrameRectangularComplementary, FrameTypeProxy.FrameType_RectangularComplementary);
                Add(FrameType.FramePolygonal, FrameTypeProxy.FrameType_Polygonal);
                Add(FrameType.FrameFull, FrameTypeProxy.FrameType_Full);
                Add(FrameType.FrameRing, FrameTypeProxy.FrameType_Ring);
                Add(FrameType.FrameDome, FrameTypeProxy.FrameType_Dome);
                Add(FrameType.FramePlanar, FrameTypeProxy.FrameType_Planar);
            }
        }

        /// <summary>The native frame as an SDK frame, which hands the native one back when set.</summary>
        public static IFrame MapFrame(IFrameProxy proxy)
        {
            return proxy == null ? null : new ProxyFrame(proxy);
        }

        private sealed class ProxyFrame : IFrame, IProxyObjectHolder<IFrameProxy>
        {
            public ProxyFrame(IFrameProxy proxy)
            {
                ProxyObject = proxy;
            }

            public IFrameProxy ProxyObject { get; private set; }

            public FrameType FrameType
            {
                get { return FrameTypeMap.Map.MapValueToKey(ProxyObject.getFrameType()); }
            }
        }
    }
}
