using System;
using System.Collections.Generic;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using CaptureParameterTypeProxy = Brimeto.Ssi.DriverProxy.Vision.Wrapper.CaptureParameterTypeProxy;
using CaptureParameterTypePortable = Brimeto.Ssi.Interfaces.Vision.CaptureParameter.CaptureParameterType;

namespace CaptureParameters
{
/// <summary>
/// <para>Camera feature proxy for a camera driver</para>
/// </summary>
internal class CameraFeature : ICameraFeature, IProxyObjectHolder<ICameraFeatureProxy>
    {

        readonly CameraFeatureType m_cameraFeatureType;
        readonly ICameraFeatureProxy m_proxyObject;

        /// <summary>
        /// <para>Instantiates a new camera feature proxy.</para>
        /// </summary>
        /// <param name="featureType" />
        /// <param name="proxyObject" />
        public CameraFeature(CameraFeatureType featureType, ICameraFeatureProxy proxyObject)
        {
            m_cameraFeatureType = featureType;
            m_proxyObject = proxyObject;
        }

        /// <summary>
        /// <para>Type of the feature which is represented by this instance.</para>
        /// </summary>
        public CameraFeatureType FeatureType { get { return m_cameraFeatureType; } }

        /// <summary>
        /// <para>Indicates if the specified capture parameter type is supported by this feature. 
        /// If this method return <see langword="true"/> the camera feature can be controlled using the specified capture parameter type.</para>
        /// </summary>
        /// <param name="captureParameterType">Capture parameter type of which the support should be checked.</param>
        /// <returns>
        /// <para><see langword="true"/> if the specified capture parameter type is supported for this feature, otherwise<see langword="false"/>.</para>
        /// </returns>
        /// <remarks>Use <see cref="ICameraFeature.ListSupportedCaptureParameterTypes()"/> to retrieve all supported parameters.</remarks>
        public bool IsSupported(CaptureParameterTypePortable captureParameterType)
        {
            // Types without an entry in the mapping table are reported as unsupported without
            // calling the driver, and the short-circuit means MapKeyToValue is only reached for
            // mapped types.
            return MappingTable<CameraAdapter.CaptureParameterTypeMap, CaptureParameterTypePortable, CaptureParameterTypeProxy>.Map.HasValueForKey(captureParameterType) &&
                ProxyObject.isSupported(MappingTable<CameraAdapter.CaptureParameterTypeMap, CaptureParameterTypePortable, CaptureParameterTypeProxy>.Map.MapKeyToValue(captureParameterType));
        }

        /// <summary>
        /// <para>Creates and returns a new capture parameter of the specified type. The specified type should be supported by this feature.</para>
        /// </summary>
        /// <param name="type">Type of the capture paramter which should be returned.</param>
        /// <returns>
        /// <para>New capture parameter which is specialized for the specified type.</para>
        /// </returns>
        public ICaptureParameter CreateCaptureParameter(CaptureParameterTypePortable type)
        {
            // The type is mapped before the driver call with no support check, so an unmapped type
            // fails here rather than in the driver; callers should check IsSupported first.
            return CameraAdapter.WrapCaptureParameter(ProxyObject.createCaptureParameter(MappingTable<CameraAdapter.CaptureParameterTypeMap, CaptureParameterTypePortable, CaptureParameterTypeProxy>.Map.MapKeyToValue(type)));
        }

        /// <summary>
        /// <para>Lists all capture parameter types supported by this camera feature.</para>
        /// </summary>
        /// <returns>
        /// <para>All supported capture parameter types.</para>
        /// </returns>
        public IEnumerable<CaptureParameterTypePortable> ListSupportedCaptureParameterTypes()
        {
            // The driver's list is filtered lazily, so the driver is queried only when the result
            // is enumerated, and again on each new enumeration.
            foreach (var captureParameterType in ProxyObject.listSupportedCaptureParameterTypes())
            {
                // Driver types with no portable equivalent are skipped instead of failing, so the
                // result can be shorter than the driver's list.
                if (!MappingTable<CameraAdapter.CaptureParameterTypeMap, CaptureParameterTypePortable, CaptureParameterTypeProxy>.Map.HasKeyForValue(captureParameterType))
                    continue;

                yield return MappingTable<CameraAdapter.CaptureParameterTypeMap, CaptureParameterTypePortable, CaptureParameterTypeProxy>.Map.MapValueToKey(captureParameterType);
            }
        }

        #region IProxyObjectHolder

        /// <summary>
        /// Exposes the base proxy interface; ImageCameraFeature keeps its own typed reference to
        /// the same object for the capture calls.
        /// </summary>
        public ICameraFeatureProxy ProxyObject { get { return m_proxyObject; } }

        /// <summary>
        /// Left empty: this class caches no state from the proxy beyond the constructor arguments,
        /// so there is nothing to refresh.
        /// </summary>
        public void UpdateFromProxy()
        {
        }

        #endregion
    }
}
