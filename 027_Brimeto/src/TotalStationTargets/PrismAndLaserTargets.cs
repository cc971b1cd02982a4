/*
 * Wraps driver-side target proxies in the public total-station target interfaces, so callers see
 * public enums and plain values instead of driver types. Each property gets a typed view of the
 * shared ProxyObject from TargetBase through a static ITargetProxy.getXxxTarget call and forwards
 * the get or set to it. Enum values cross the boundary through nested MappingTable subclasses:
 * MapValueToKey turns a driver value into a public one, and MapKeyToValue does the reverse.
 * Working modes and 360-degree lock modes are checked against the driver's own supported list
 * before any write. The classes form a hierarchy: plain, finelock and long-range prisms derive
 * from PrismTarget, while the ID, sized, 360-degree and foil targets build on PrismAdvancedTarget.
 */
namespace TotalStationTargets {
	/// <summary>
	/// Laser target that derives straight from TargetBase, so it has no prism working mode or lock
	/// state, only its own mode, distance and state, each read from or written to the driver on
	/// every access.
	/// </summary>
	internal class GreenHighPowerLaserTarget : TargetBase, Brimeto.Ssi.Interfaces.TotalStation.Targets.IGreenHighPowerLaserTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		/// <summary>
		/// Protected internal, so only this assembly or subclasses can build it; the proxy and
		/// target type go unchanged to TargetBase.
		/// </summary>
		protected internal GreenHighPowerLaserTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}

		/// <summary>
		/// Nothing is cached here. Each get asks the driver for its GreenHighPowerLaserModeProxy
		/// and turns it into the public mode through GreenHighPowerLaserModeMap, so the value
		/// always reflects the instrument.
		/// </summary>
		public Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode LaserMode {
			get {
				return Brimeto.Ssi.DriverCommon.MappingTable<GreenHighPowerLaserTarget.GreenHighPowerLaserModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy>.Map.MapValueToKey (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getGreenHighPowerLaserTarget (base.ProxyObject).getLaserMode ());
			}
			set {
				// The public mode is converted with MapKeyToValue and sent straight to the driver;
				// unlike TargetLockMode and WorkingMode, no supported-list check runs first.
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getGreenHighPowerLaserTarget (base.ProxyObject).setLaserMode (Brimeto.Ssi.DriverCommon.MappingTable<GreenHighPowerLaserTarget.GreenHighPowerLaserModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy>.Map.MapKeyToValue (value));
			}
		}

		/// <summary>
		/// Passed through as a raw double in both directions, with no conversion or range check in
		/// this class.
		/// </summary>
		public double Distance {
			get {
				return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getGreenHighPowerLaserTarget (base.ProxyObject).getDistance ();
			}
			set {
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getGreenHighPowerLaserTarget (base.ProxyObject).setDistance (value);
			}
		}

		/// <summary>
		/// Read from the driver on each access and mapped through GreenHighPowerLaserStateMap.
		/// Callers cannot change it, because the setter is private.
		/// </summary>
		public Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState State {
			get {
				return Brimeto.Ssi.DriverCommon.MappingTable<GreenHighPowerLaserTarget.GreenHighPowerLaserStateMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy>.Map.MapValueToKey (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getGreenHighPowerLaserTarget (base.ProxyObject).getState ());
			}
			private set {
			}
		}

		/// <summary>
		/// Pairs the three public laser modes, Off, Low and High, one-to-one with the driver's
		/// GPLM_ values. LaserMode get and set both go through this table.
		/// </summary>
		class GreenHighPowerLaserModeMap : Brimeto.Ssi.DriverCommon.MappingTable<GreenHighPowerLaserTarget.GreenHighPowerLaserModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy> {
			protected override void Fill ()
			{
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode.Off, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy.GPLM_Off);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode.Low, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy.GPLM_Low);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserMode.High, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserModeProxy.GPLM_High);
			}
		}

		/// <summary>
		/// Pairs the four public laser states with the driver's GPLS_ values. It is used only to
		/// read State.
		/// </summary>
		class GreenHighPowerLaserStateMap : Brimeto.Ssi.DriverCommon.MappingTable<GreenHighPowerLaserTarget.GreenHighPowerLaserStateMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy> {
			protected override void Fill ()
			{
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState.Ok, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy.GPLS_Ok);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState.Overheat, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy.GPLS_Overheat);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState.OverheatShutdown, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy.GPLS_OverheatShutdown);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.GreenHighPowerLaserState.Service, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.GreenHighPowerLaserStateProxy.GPLS_Service);
			}
		}
	}

	/// <summary>
	/// Sits under PrismWithSizeTarget, so it also carries TargetSize, WorkingMode and State, and
	/// adds a lock mode that the driver limits to a supported subset.
	/// </summary>
	internal class Prism360DegreeTarget : PrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrism360DegreeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal Prism360DegreeTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}

		/// <summary>
		/// Each get reads the driver's current lock mode and turns it into the public enum through
		/// TargetLockModeMap.
		/// </summary>
		public Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode TargetLockMode {
			get {
				return Brimeto.Ssi.DriverCommon.MappingTable<Prism360DegreeTarget.TargetLockModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy>.Map.MapValueToKey (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrism360DegreeTarget (base.ProxyObject).getTargetLockMode ());
			}
			set {
				// The check runs before any driver call, so an unsupported mode never reaches the
				// driver. It throws ArgumentException with parameter name "value" and leaves the
				// current mode unchanged.
				if (!IsSupportedTargetLockMode (value))
					throw new System.ArgumentException ("Value is not in list of supported target lock modes.", "value");
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrism360DegreeTarget (base.ProxyObject).setTargetLockMode (Brimeto.Ssi.DriverCommon.MappingTable<Prism360DegreeTarget.TargetLockModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy>.Map.MapKeyToValue (value));
			}
		}

		/// <summary>
		/// The driver list is fetched when this method is called. Select maps each entry lazily
		/// through TargetLockModeMap, so any mapping of the driver values happens during
		/// enumeration, not here.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode> ListSupportedTargetLockModes ()
		{
			return System.Linq.Enumerable.Select (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrism360DegreeTarget (base.ProxyObject).listSupportedTargetLockModes (), ( supportedTargetLockMode) => {
				return Brimeto.Ssi.DriverCommon.MappingTable<Prism360DegreeTarget.TargetLockModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy>.Map.MapValueToKey (supportedTargetLockMode);
			});
		}

		/// <summary>
		/// Each call asks the driver for a fresh list, so the answer follows the instrument's
		/// current support. Contains compares by default enum equality and stops at the first
		/// match.
		/// </summary>
		public bool IsSupportedTargetLockMode (Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode targetLockMode)
		{
			return System.Linq.Enumerable.Contains (ListSupportedTargetLockModes (), targetLockMode);
		}

		/// <summary>
		/// Only two lock modes are paired here: Active with PTLM_Active and ShortRangeOptimization
		/// with PTLM_ShortRangeOptimization. Reading, writing and listing lock modes all go through
		/// this table.
		/// </summary>
		class TargetLockModeMap : Brimeto.Ssi.DriverCommon.MappingTable<Prism360DegreeTarget.TargetLockModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy> {
			protected override void Fill ()
			{
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode.Active, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy.PTLM_Active);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.Prism360DegreeTargetLockMode.ShortRangeOptimization, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.Prism360DegreeTargetLockModeProxy.PTLM_ShortRangeOptimization);
			}
		}
	}

	/// <summary>
	/// Base for prisms with a selectable working mode and a locked or unlocked state. PrismIdTarget
	/// and PrismWithSizeTarget, and through it Prism360DegreeTarget and
	/// ReflectiveFoilStickerTarget, inherit both.
	/// </summary>
	internal class PrismAdvancedTarget : TargetBase, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismAdvancedTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}

		/// <summary>
		/// The get maps the driver's WorkingModeProxy to the public WorkingMode through
		/// WorkingModeMap.
		/// </summary>
		public Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode WorkingMode {
			get {
				return Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.WorkingModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy>.Map.MapValueToKey (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismAdvancedTarget (base.ProxyObject).getWorkingMode ());
			}
			set {
				// Example: if the driver lists WM_Manual and WM_Searchlock, the public list is
				// Prism and Tracking. Setting Tracking passes the check, becomes WM_Searchlock and
				// is written. Setting Prism_Autolock throws instead.
				if (!IsSupported (value))
					throw new System.ArgumentException ("Value is not in list of supported working modes.", "value");
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismAdvancedTarget (base.ProxyObject).setWorkingMode (Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.WorkingModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy>.Map.MapKeyToValue (value));
			}
		}

		/// <summary>
		/// Read-only; each access asks the driver again and maps TS_Locked or TS_Unlocked to Locked
		/// or Unlocked.
		/// </summary>
		public Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetState State {
			get {
				return Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.TargetStateMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetStateProxy>.Map.MapValueToKey (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismAdvancedTarget (base.ProxyObject).getState ());
			}
		}

		/// <summary>
		/// Same pattern as ListSupportedTargetLockModes. The driver list is taken at call time, and
		/// each entry is converted lazily with WorkingModeMap when the result is enumerated.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode> ListSupportedWorkingModes ()
		{
			return System.Linq.Enumerable.Select (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismAdvancedTarget (base.ProxyObject).listSupportedWorkingModes (), ( supportedWorkingMode) => {
				return Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.WorkingModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy>.Map.MapValueToKey (supportedWorkingMode);
			});
		}

		/// <summary>
		/// Used by the WorkingMode setter. Each call re-queries the driver list, so two calls can
		/// answer differently if the instrument's support changes between them.
		/// </summary>
		public bool IsSupported (Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode workingMode)
		{
			return System.Linq.Enumerable.Contains (ListSupportedWorkingModes (), workingMode);
		}

		/// <summary>
		/// Pairs the driver's manual, search lock and autolock modes with the public prism,
		/// tracking and prism autolock modes; WorkingMode get and set and ListSupportedWorkingModes
		/// all convert through it.
		/// </summary>
		class WorkingModeMap : Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.WorkingModeMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy> {
			protected override void Fill ()
			{
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode.Prism, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy.WM_Manual);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode.Prism_Autolock, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy.WM_Autolock);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.WorkingMode.Tracking, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.WorkingModeProxy.WM_Searchlock);
			}
		}

		/// <summary>
		/// Pairs the two public lock states with the driver's TS_ values; State uses it to read
		/// only.
		/// </summary>
		class TargetStateMap : Brimeto.Ssi.DriverCommon.MappingTable<PrismAdvancedTarget.TargetStateMap, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetState, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetStateProxy> {
			protected override void Fill ()
			{
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetState.Locked, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetStateProxy.TS_Locked);
				base.Add (Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetState.Unlocked, Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.TargetStateProxy.TS_Unlocked);
			}
		}
	}

	/// <summary>
	/// Adds no members of its own. It differs from PrismTarget only in the interfaces it exposes
	/// and the target type passed to TargetBase.
	/// </summary>
	internal class PrismFinelockLongRangeTarget : PrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismFinelockLongRangeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismFinelockTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismFinelockLongRangeTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}
	}

	/// <summary>
	/// Like PrismFinelockLongRangeTarget, a marker subclass: all its behavior comes from
	/// PrismTarget and TargetBase.
	/// </summary>
	internal class PrismFinelockTarget : PrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismFinelockTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismFinelockTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}
	}

	/// <summary>
	/// Adds a numeric target ID to the advanced prism's working mode and state.
	/// </summary>
	internal class PrismIdTarget : PrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismIdTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismIdTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}

		/// <summary>
		/// Forwarded as an int both ways. The setter does not check the value against
		/// ListSupportedTargetIds.
		/// </summary>
		public int TargetId {
			get {
				return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismIdTarget (base.ProxyObject).getTargetId ();
			}
			set {
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismIdTarget (base.ProxyObject).setTargetId (value);
			}
		}

		/// <summary>
		/// ToList copies the driver's IDs into a new List right away, so unlike the enum list
		/// methods, the result does not depend on later enumeration.
		/// </summary>
		public System.Collections.Generic.IEnumerable<int> ListSupportedTargetIds ()
		{
			return System.Linq.Enumerable.ToList<int> (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismIdTarget (base.ProxyObject).listSupportedTargetIds ());
		}
	}

	/// <summary>
	/// Marker subclass with no members; it changes only the exposed interfaces and target type.
	/// </summary>
	internal class PrismLongRangeTarget : PrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismLongRangeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismLongRangeTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}
	}

	/// <summary>
	/// Common base for the plain, finelock and long-range prisms. It adds nothing to TargetBase
	/// beyond the IPrismTarget interface.
	/// </summary>
	internal class PrismTarget : TargetBase, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}
	}

	/// <summary>
	/// Adds a size value to the advanced prism; Prism360DegreeTarget and
	/// ReflectiveFoilStickerTarget inherit it.
	/// </summary>
	internal class PrismWithSizeTarget : PrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal PrismWithSizeTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}

		/// <summary>
		/// Passed through as a raw double with no unit conversion or validation here.
		/// </summary>
		public double TargetSize {
			get {
				return Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismWithSizeTarget (base.ProxyObject).getTargetSize ();
			}
			set {
				Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy.getPrismWithSizeTarget (base.ProxyObject).setTargetSize (value);
			}
		}
	}

	/// <summary>
	/// Reuses PrismWithSizeTarget unchanged and only adds the IReflectiveFoilStickerTarget
	/// interface, so its size, working mode and state behave exactly like any sized prism's.
	/// </summary>
	internal class ReflectiveFoilStickerTarget : PrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IReflectiveFoilStickerTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismWithSizeTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismAdvancedTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.IPrismTarget, Brimeto.Ssi.Interfaces.TotalStation.Targets.ITarget {
		protected internal ReflectiveFoilStickerTarget (Brimeto.Ssi.DriverProxy.TotalStation.Wrapper.ITargetProxy proxyObject, Brimeto.Ssi.Interfaces.TotalStation.Targets.TargetType targetType) : base (proxyObject, targetType)
		{
		}
	}
}
