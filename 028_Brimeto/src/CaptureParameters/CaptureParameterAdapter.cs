/*
 * Adapts a capture-parameter proxy to the ICaptureParameterFrame interface, converting between
 * interface frame types and proxy frame types through FrameBridge's mapping table. Each member
 * reaches the frame-specific proxy by deriving it again from the stored proxy object, so no typed
 * proxy reference is kept. The selected frame is cached in _frame after it is first read or set,
 * and setting it also writes through to the proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using FrameBridge = Brimeto.Ssi.DriverProxy.Common.Bridge.Utilities.Frame.Frame;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Utilities.Frame;
using Brimeto.Ssi.Interfaces.Utilities.Types;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;

namespace CaptureParameters
{
    class CaptureParameterAdapter : ICaptureParameterFrame, IProxyObjectHolder<ICaptureParameterProxy>
    {
        #region Private members
        /// <summary>
        /// Assigned once in the constructor, and every proxy call starts from it.
        /// </summary>
        private readonly ICaptureParameterProxy _proxy;

        private ICaptureParameterFrameProxy ProxyCaptureParameter
        {
            get
            {
                // Derived from the stored proxy on each access instead of being held in a field.
                return ICaptureParameterProxy.getCaptureParameterFrame(ProxyObject);
            }
        }

        /// <summary>
        /// Cached wrapper of the selected frame; it stays null until the Frame getter or setter
        /// first runs, and UpdateFromProxy does not refresh it.
        /// </summary>
        private IFrame _frame;
        #endregion

        #region Constructor
        public CaptureParameterAdapter(ICaptureParameterProxy proxyObject)
        {
            _proxy = proxyObject;
        }
        #endregion

        // -------------------------------------------------------------
        #region ICaptureParameter members
        public CaptureParameterType Type
        {
            get
            {
                return CaptureParameterType.Frame;
            }
        }
        #endregion ICaptureParameter members

        #region ICaptureParameterFrame
        /// <summary>
        /// Lazy iterator: the proxy list is fetched only when enumeration starts, and each proxy
        /// frame type is mapped back to its interface key as it is yielded.
        /// </summary>
        public IEnumerable<FrameType> ListAllFrameTypes()
        {
            FrameTypeVector frameTypeVector = ProxyCaptureParameter.listAllFrameTypes();

            FrameTypeVector.FrameTypeVectorEnumerator vectorEnumerator = frameTypeVector.GetEnumerator();

            // The finally block also runs when a caller stops early, for example when Contains
            // finds a match, so the enumerator is disposed either way.
            try
            {
                while (vectorEnumerator.MoveNext())
                {
                    FrameTypeProxy currentItem = vectorEnumerator.Current;

                    yield return FrameBridge.FrameTypeMap.Map.MapValueToKey(currentItem);
                }
            }
            finally
            {   // Force dispose to the enumerator object
                if (vectorEnumerator != null)
                {
                    ((IDisposable)vectorEnumerator).Dispose();
                }
            }

            vectorEnumerator = null;
        }

        public IFrame CreateFrame(FrameType frameType)
        {
            // Walks the supported list before calling the proxy, so an unsupported type fails here
            // with ArgumentException and never reaches createFrame.
            if (!(ListAllFrameTypes().Contains(frameType)))
            {
                throw new ArgumentException("Unsupported frame type.");
            }

            var frame = ProxyCaptureParameter.createFrame(FrameBridge.FrameTypeMap.Map.MapKeyToValue(frameType));

            // Each call returns a new wrapper that is not stored in _frame; to make it the
            // selected frame, assign it to Frame.
            return FrameBridge.MapFrame(frame);
        }

        public IFrame Frame
        {
            get
            {
                if (_frame == null)
                {
                    IFrameProxy proxyFrame = ProxyCaptureParameter.getFrame();
                    // When the proxy has no frame yet, a clone of its default frame is used
                    // instead.
                    if (proxyFrame == null)
                    {
                        proxyFrame = ProxyCaptureParameter.getDefaultFrame().clone();
                    }
                    _frame = FrameBridge.MapFrame(proxyFrame);

                    // Writes the frame back, so from here on the proxy and the cached wrapper
                    // refer to the same proxy frame.
                    ProxyCaptureParameter.setFrame(proxyFrame);
                }
                return _frame;
            }
            set
            {
                // Only wrappers that expose their proxy frame can be passed on; any other IFrame
                // implementation is rejected before the cache or the proxy changes.
                IProxyObjectHolder<IFrameProxy> proxyFrame = value as IProxyObjectHolder<IFrameProxy>;

                if (proxyFrame == null)
                {
                    throw new ArgumentException("Unknown IFrame subclass");
                }
                _frame = value;
                ProxyCaptureParameter.setFrame(proxyFrame.ProxyObject);
            }
        }
        #endregion ICaptureParameterFrame

        // -------------------------------------------------------------
        #region Internal members

        public ICaptureParameterProxy ProxyObject
        {
            get
            {
                return _proxy;
            }
        }

        public void UpdateFromProxy()
        {
            // Nothing to do...
        }
        #endregion Internal members

    }
}
