/*
 * Exposes a driver scan resolution proxy as a preset-type resolution. A nested lookup table
 * translates between the outer PresetType enumeration and the wrapper's PresetTypeProxy values.
 * Preset reads and writes, and the supported-preset list, go to the preset sub-proxy taken from
 * ProxyObject. The sub-level is held only in this object. Equality compares the resolution type,
 * then the preset type when the other side is a preset, and leaves the rest to the base class.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Scanner;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverProxy.Scanner.Wrapper;

namespace App.Scanning
{
    /// <summary>
    /// The implementation of the ResolutionPreset.
    /// </summary>
    internal class ScanResolutionAdapter : ScanResolutionAngular
                                 , Brimeto.Ssi.Interfaces.Scanner.IResolutionPreset
                                 , Brimeto.Ssi.Interfaces.Scanner.IScanResolution
                                 , IEquatable<Brimeto.Ssi.Interfaces.Scanner.IScanResolution>
    {
		/// <summary>
        /// A map to map from the inner API PresetType to outer API.
        /// </summary>
        private class PresetTypeMap : MappingTable<PresetTypeMap, Brimeto.Ssi.Interfaces.Scanner.PresetType, Brimeto.Ssi.DriverProxy.Scanner.Wrapper.PresetTypeProxy>
        {
            /// <summary>
            /// Registers the four one-to-one pairs, used in both directions: MapValueToKey turns a
            /// proxy value into the outer enum on reads, and MapKeyToValue turns the outer enum
            /// into a proxy value on writes.
            /// </summary>
            protected override void Fill()
            {
                this.Add(Brimeto.Ssi.Interfaces.Scanner.PresetType.Coarse, PresetTypeProxy.PresetType_Coarse);
                this.Add(Brimeto.Ssi.Interfaces.Scanner.PresetType.Standard, PresetTypeProxy.PresetType_Standard);
                this.Add(Brimeto.Ssi.Interfaces.Scanner.PresetType.Fine, PresetTypeProxy.PresetType_Fine);
                this.Add(Brimeto.Ssi.Interfaces.Scanner.PresetType.SuperFine, PresetTypeProxy.PresetType_SuperFine);
            }
        }

        /// <summary>
        /// Only level 0 is offered; this list is set in the constructor and never changes.
        /// </summary>
        private readonly IEnumerable<int> _subLevels;
        private int _subLevel;

		/// <summary>
        /// Constructs an intance of the ResolutionPreset.
        /// </summary>
        public ScanResolutionAdapter(Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy proxyObject)
            :base(proxyObject)
        {
            _subLevels = new[] {0};
            _subLevel = 0;
        }

        #region Overrides of ResolutionBase

        public override Brimeto.Ssi.Interfaces.Scanner.ResolutionType ResolutionType
        {
            get { return Brimeto.Ssi.Interfaces.Scanner.ResolutionType.Preset; }
        }

        public IEnumerable<Brimeto.Ssi.Interfaces.Scanner.PresetType> ListSupportedPresetTypes
        {
            get
            {
                // Runs lazily: the proxy is asked for its supported presets only when the sequence
                // is enumerated, and asked again on every enumeration.
                foreach (PresetTypeProxy presetType in _ResolutionPresetProxy.listSupportedPresetTypes())
                    yield return PresetTypeMap.Map.MapValueToKey(presetType);
            }
        }

        public IEnumerable<int> ListSupportedSubLevel
        {
            get
            {
                return _subLevels;
            }
        }

        public int SubLevel
        {
            get
            {
                return _subLevel;
            }
            set
            {
                // Stored locally without a check against ListSupportedSubLevel and without being
                // passed to the proxy.
                _subLevel = value;
            }
        }

        #endregion Overrides of ResolutionBase

        #region Private members

        private Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IResolutionPresetProxy _ResolutionPresetProxy
        {
            // Looked up from ProxyObject on every access rather than cached, so each read or write
            // makes its own call to obtain the preset sub-proxy.
            get { return Brimeto.Ssi.DriverProxy.Scanner.Wrapper.IScanResolutionProxy.getResolutionPreset(ProxyObject); }
        }

        #endregion Private members

        #region Implements IEntitiePreset

        public Brimeto.Ssi.Interfaces.Scanner.PresetType PresetType
        {
            get { return PresetTypeMap.Map.MapValueToKey(_ResolutionPresetProxy.getPresetType()); }
            set { _ResolutionPresetProxy.setPresetType(PresetTypeMap.Map.MapKeyToValue(value)); }
        }

        #endregion

        bool IEquatable<IScanResolution>.Equals(IScanResolution other)
        {
            // ResolutionType is always Preset here, so any non-preset resolution is rejected
            // before the preset and base comparisons.
            if (other.ResolutionType != ResolutionType)
                return false;

            if (other is IResolutionPreset)
            {
                if ((other as IResolutionPreset).PresetType != PresetType)
                    return false;
            }

            return base.Equals(other);
        }
    }
}
