/*
 * Wraps a scanner-driver resolution proxy so the application sees angular and preset scan
 * resolutions through its common resolution types. ScanResolutionAngular keeps the base class
 * interval in step with the proxy: it copies the proxy interval at construction and in
 * UpdateFromProxy, writes through to both on set, and reads the proxy afresh on every get.
 * ScanResolutionPreset builds on SpeedResolution and translates preset kinds between the
 * application enum and the proxy enum through a two-way mapping table. Sub-levels stay local to
 * the preset object and are never sent to the proxy.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;
using Brimeto.Ssi.DriverProxy.Common.Bridge;

namespace App.Scanning
{
    #region internal class ScanResolutionAngular : ResolutionAngular, IProxyObjectHolder<IScanResolutionProxy>
    internal class ScanResolutionAngular : Brimeto.Ssi.DriverCommon.Interfaces.Scanner.ResolutionAngular, IProxyObjectHolder<IScanResolutionProxy>
    {
        private readonly IScanResolutionProxy m_ProxyObject;

        #region Public Member Methods

        public ScanResolutionAngular(IScanResolutionProxy proxyObject)
        {
            m_ProxyObject = proxyObject;
            // Runs after the field assignment because the angular accessor reads ProxyObject, so
            // the base interval starts out equal to the proxy's.
            UpdateFromProxy();
        }

        #endregion

        #region Public member properties
        public IScanResolutionProxy ProxyObject
        {
            get
            {
                return m_ProxyObject;
            }
        }
        /// <summary>
        /// The getter ignores the base value and asks the proxy each time, while the setter stores
        /// the angles in the base before pushing them to the proxy so both sides hold the same
        /// pair.
        /// </summary>
        public override SphericalAngles IntervalInRadian
        {
            get
            {
                SphericalAnglesProxy proxy = m_ProxyResolutionAngular.getIntervalInRadian();
                return new SphericalAngles(proxy.getHorizontalAngle(), proxy.getVerticalAngle());
            }
            set
            {
                base.IntervalInRadian = value;
                m_ProxyResolutionAngular.setIntervalInRadian(new SphericalAnglesProxy(value.HorizontalAngle, value.VerticalAngle));
            }
        }
        public override SphericalAngles ResolutionMax
        {
            get
            {

                // Built from the horizontal and vertical components of the proxy's maximum, each
                // read through a separate proxy call.
                return new SphericalAngles(m_ProxyResolutionAngular.getResolutionMax().getHorizontalAngle(), m_ProxyResolutionAngular.getResolutionMax().getVerticalAngle());
            }
        }
        public override SphericalAngles ResolutionMin
        {
            get
            {
                return new SphericalAngles(m_ProxyResolutionAngular.getResolutionMin().getHorizontalAngle(), m_ProxyResolutionAngular.getResolutionMin().getVerticalAngle());
            }
        }
        #endregion

        #region IProxyObjectHolder<IScanResolutionProxy> Members
        /// <summary>
        /// Looked up from ProxyObject on every access rather than cached.
        /// </summary>
        private IResolutionAngularProxy m_ProxyResolutionAngular
        {
            get
            {
                return IScanResolutionProxy.getResolutionAngular(ProxyObject);
            }
        }

        /// <summary>
        /// Writes through base.IntervalInRadian rather than the override, so refreshing from the
        /// proxy does not echo the value back to it.
        /// </summary>
        public void UpdateFromProxy()
        {
            SphericalAnglesProxy proxyInterval = m_ProxyResolutionAngular.getIntervalInRadian();
            base.IntervalInRadian = new SphericalAngles(proxyInterval.getHorizontalAngle(), proxyInterval.getVerticalAngle());
        }


        #endregion
    }
    #endregion

    #region internal class ScanResolutionPreset : SpeedResolution
    internal class ScanResolutionPreset : SpeedResolution, IResolutionPreset, IScanResolution, IEquatable<IScanResolution>
    {
        public ScanResolutionPreset(IScanResolutionProxy proxyObject)
            : base(proxyObject)
        {
            // Only sub-level 0 is offered, and SubLevel starts there; the setter stores any value
            // without checking it against this list.
            m_listSubLevels = new List<int>(new int[] { 0 });
            m_subLevel = 0;
        }

        public override ResolutionType ResolutionType
        {
            get
            {
                return ResolutionType.Preset;
            }
        }

        public IEnumerable<PresetType> ListSupportedPresetTypes
        {
            get
            {
                // Lazily enumerated, so each pass queries the proxy again and maps each proxy
                // preset back to the application enum.
                foreach (PresetTypeProxy proxyPresetType in m_proxyResolutionPreset.listSupportedPresetTypes())
                {
                    yield return PresetTypeMap.Map.MapValueToKey(proxyPresetType);
                }
            }
        }

        private IResolutionPresetProxy m_proxyResolutionPreset
        {
            get
            {
                return IScanResolutionProxy.getResolutionPreset(ProxyObject);
            }
        }


        #region Public member properties

        public PresetType PresetType
        {
            get
            {
                return PresetTypeMap.Map.MapValueToKey(m_proxyResolutionPreset.getPresetType());
            }

            set
            {
                m_proxyResolutionPreset.setPresetType(PresetTypeMap.Map.MapKeyToValue(value));
            }
        }
        #endregion

        #region IScanResolution Members
        private IEnumerable<int> m_listSubLevels;
        public IEnumerable<int> ListSupportedSubLevel
        {
            get
            {
                return m_listSubLevels;
            }
        }

        int m_subLevel;
        public int SubLevel
        {
            get
            {
                return m_subLevel;
            }
            set
            {
                m_subLevel = value;
            }
        }

       
        /// <summary>
        /// Requires a non-null other, since its ResolutionType is read first. It then requires a
        /// preset with the same PresetType and leaves the remaining comparison to the base class;
        /// SubLevel takes no part.
        /// </summary>
        bool IEquatable<IScanResolution>.Equals(IScanResolution other)
        {

            if (other.ResolutionType != ResolutionType)
                return false;


            if (!(other is IResolutionPreset) || ((other as IResolutionPreset).PresetType != PresetType))

                return false;

            return base.Equals(other);
        }

        #endregion

        #region Mapping Table
        /// <summary>
        /// The same four pairs serve both directions: MapKeyToValue when setting a preset on the
        /// proxy, and MapValueToKey when reading one back.
        /// </summary>
        private class PresetTypeMap : MappingTable<PresetTypeMap, PresetType, PresetTypeProxy>
        {
            protected override void Fill()
            {

                Add(PresetType.Coarse, PresetTypeProxy.PresetType_Coarse);
                Add(PresetType.SuperFine, PresetTypeProxy.PresetType_SuperFine);
                Add(PresetType.Standard, PresetTypeProxy.PresetType_Standard);
                Add(PresetType.Fine, PresetTypeProxy.PresetType_Fine);

            }
        }
        #endregion
    }
    #endregion
}
