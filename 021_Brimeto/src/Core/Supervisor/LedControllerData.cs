/*
 * Holds the LED blink patterns for the supervisor as a VariableType identified by VariableId: one
 * list of LedCycleDuty entries for each of seven device states and two battery modes. Values come
 * in through the constructors or the array properties. ToBinaryStream writes the nine lists, and
 * ParseBinaryStream restores them, so the two must read and write the lists in the same order.
 * Equals compares the nine lists one by one, and the == and != operators build on it with null
 * handling.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.MetaInformation;
using System.IO;
namespace Brimeto.Core.Supervisor
{
	[Variable]
	internal class LedControllerData : VariableType
	{
		/// <summary>
		/// Pattern lists for the seven states, one per state. Each is a TArray, which writes itself
		/// with ToBinaryStream and is read back through Globals.UnPack.
		/// </summary>
		private TArray<LedCycleDuty> stateOff;
		private TArray<LedCycleDuty> stateBoot;
		private TArray<LedCycleDuty> stateConfigure;
		private TArray<LedCycleDuty> statePowerSave;
		private TArray<LedCycleDuty> stateRun;
		private TArray<LedCycleDuty> stateService;
		private TArray<LedCycleDuty> stateUpdate;
		/// <summary>
		/// Pattern lists for the two battery modes, serialized after the seven state lists.
		/// </summary>
		private TArray<LedCycleDuty> modeBatteryWarning;
		private TArray<LedCycleDuty> modeBatteryCritical;
		/// <summary>
		/// Returned by Variable_Id. The supervisor variables in this folder take ids 65291 to
		/// 65294, and this one has the highest.
		/// </summary>
		public const ushort VariableId = 65294;
		/// <summary>
		/// Starts every list empty, so Equals and ToBinaryStream, which call methods on each field,
		/// do not meet a null field on a fresh instance.
		/// </summary>
		public LedControllerData()
		{
			stateOff = new TArray<LedCycleDuty>();
			stateBoot = new TArray<LedCycleDuty>();
			stateConfigure = new TArray<LedCycleDuty>();
			statePowerSave = new TArray<LedCycleDuty>();
			stateRun = new TArray<LedCycleDuty>();
			stateService = new TArray<LedCycleDuty>();
			stateUpdate = new TArray<LedCycleDuty>();
			modeBatteryWarning = new TArray<LedCycleDuty>();
			modeBatteryCritical = new TArray<LedCycleDuty>();
		}
		/// <summary>
		/// Keeps the given lists by reference and does not check them for null. A null argument
		/// makes Equals and ToBinaryStream throw when they reach that field.
		/// </summary>
		public LedControllerData(TArray<LedCycleDuty> stateOff, TArray<LedCycleDuty> stateBoot, TArray<LedCycleDuty> stateConfigure, TArray<LedCycleDuty> statePowerSave, TArray<LedCycleDuty> stateRun, TArray<LedCycleDuty> stateService, TArray<LedCycleDuty> stateUpdate, TArray<LedCycleDuty> modeBatteryWarning, TArray<LedCycleDuty> modeBatteryCritical)
		{
			this.stateOff = stateOff;
			this.stateBoot = stateBoot;
			this.stateConfigure = stateConfigure;
			this.statePowerSave = statePowerSave;
			this.stateRun = stateRun;
			this.stateService = stateService;
			this.stateUpdate = stateUpdate;
			this.modeBatteryWarning = modeBatteryWarning;
			this.modeBatteryCritical = modeBatteryCritical;
		}
		/// <summary>
		/// Each list property converts between the stored TArray and a plain array through TArray's
		/// explicit casts. Callers work with LedCycleDuty[] while the field stays a serializable
		/// TArray.
		/// </summary>
		public LedCycleDuty[] StateOff
		{
			get
			{
				return (LedCycleDuty[])stateOff;
			}
			set
			{
				stateOff = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StateBoot
		{
			get
			{
				return (LedCycleDuty[])stateBoot;
			}
			set
			{
				stateBoot = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StateConfigure
		{
			get
			{
				return (LedCycleDuty[])stateConfigure;
			}
			set
			{
				stateConfigure = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StatePowerSave
		{
			get
			{
				return (LedCycleDuty[])statePowerSave;
			}
			set
			{
				statePowerSave = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StateRun
		{
			get
			{
				return (LedCycleDuty[])stateRun;
			}
			set
			{
				stateRun = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StateService
		{
			get
			{
				return (LedCycleDuty[])stateService;
			}
			set
			{
				stateService = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] StateUpdate
		{
			get
			{
				return (LedCycleDuty[])stateUpdate;
			}
			set
			{
				stateUpdate = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] ModeBatteryWarning
		{
			get
			{
				return (LedCycleDuty[])modeBatteryWarning;
			}
			set
			{
				modeBatteryWarning = (TArray<LedCycleDuty>)value;
			}
		}
		public LedCycleDuty[] ModeBatteryCritical
		{
			get
			{
				return (LedCycleDuty[])modeBatteryCritical;
			}
			set
			{
				modeBatteryCritical = (TArray<LedCycleDuty>)value;
			}
		}
		public override ushort Variable_Id
		{
			get
			{
				return VariableId;
			}
		}
		public override ushort Category
		{
			get
			{
				return 2;
			}
		}
		public override byte Func_InterfaceId
		{
			get
			{
				return 255;
			}
		}
		/// <summary>
		/// A constant hash stays consistent with the field-wise Equals, whatever the lists hold.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}
		/// <summary>
		/// Another instance of exactly LedControllerData is equal only when all nine lists are
		/// equal. They are checked in declaration order, and the check stops at the first mismatch.
		/// Null gives false, and any other type, a subclass included, goes to base.Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj.GetType() != typeof(LedControllerData))
			{
				return base.Equals(obj);
			}
			LedControllerData ledControllerData = (LedControllerData)obj;
			if (!stateOff.Equals(ledControllerData.stateOff) || !stateBoot.Equals(ledControllerData.stateBoot) || !stateConfigure.Equals(ledControllerData.stateConfigure) || !statePowerSave.Equals(ledControllerData.statePowerSave) || !stateRun.Equals(ledControllerData.stateRun) || !stateService.Equals(ledControllerData.stateService) || !stateUpdate.Equals(ledControllerData.stateUpdate) || !modeBatteryWarning.Equals(ledControllerData.modeBatteryWarning) || !modeBatteryCritical.Equals(ledControllerData.modeBatteryCritical))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Two null references are equal, and null against an instance is not; otherwise the result
		/// is a.Equals(b).
		/// </summary>
		public static bool operator ==(LedControllerData a, LedControllerData b)
		{
			if (object.ReferenceEquals(a, null))
			{
				return object.ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		public static bool operator !=(LedControllerData a, LedControllerData b)
		{
			return !(a == b);
		}
		/// <summary>
		/// Writes the nine lists back to back in declaration order, with no separator between them,
		/// and ParseBinaryStream relies on exactly this order. Exceptions pass through unchanged.
		/// </summary>
		public override void ToBinaryStream(System.IO.BinaryWriter writer)
		{
			try
			{
				stateOff.ToBinaryStream(writer);
				stateBoot.ToBinaryStream(writer);
				stateConfigure.ToBinaryStream(writer);
				statePowerSave.ToBinaryStream(writer);
				stateRun.ToBinaryStream(writer);
				stateService.ToBinaryStream(writer);
				stateUpdate.ToBinaryStream(writer);
				modeBatteryWarning.ToBinaryStream(writer);
				modeBatteryCritical.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Reads the nine lists in the order ToBinaryStream writes them. Parsed is marked Complete
		/// only after the last list is read; any exception sets it to Failed and is rethrown to the
		/// caller.
		/// </summary>
		public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
		{
			try
			{
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateOff);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateBoot);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateConfigure);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out statePowerSave);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateRun);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateService);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out stateUpdate);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out modeBatteryWarning);
				Globals.UnPack<TArray<LedCycleDuty>>(reader, out modeBatteryCritical);
				Parsed = ParsedStatus.Complete;
			}
			catch (Exception)
			{
				Parsed = ParsedStatus.Failed;
				throw;
			}
		}
	}
}
