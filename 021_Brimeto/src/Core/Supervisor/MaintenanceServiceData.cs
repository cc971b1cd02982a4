/*
 * Records maintenance data as a VariableType with id 65293: a TU32 service period and a list of
 * TSyncTime entries for performed services. ToBinaryStream writes the two fields in that order.
 * Equals compares them in the same order, and the == and != operators add null handling.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;
using Brimeto.Types.MetaInformation;
using System.IO;
namespace Brimeto.Core.Supervisor
{
	[Variable]
	internal partial class MaintenanceServiceData : VariableType
	{
		/// <summary>
		/// ServicePeriod exposes this field directly as a TU32, while the list's property converts
		/// it to a plain array.
		/// </summary>
		private TU32 servicePeriod;
		private TArray<TSyncTime> performedServices;
		public const ushort VariableId = 65293;
		/// <summary>
		/// Gives both fields non-null starting values, so Equals and ToBinaryStream can call into
		/// them.
		/// </summary>
		public MaintenanceServiceData()
		{
			servicePeriod = new TU32();
			performedServices = new TArray<TSyncTime>();
		}
		/// <summary>
		/// Stores both arguments by reference and does not check them for null.
		/// </summary>
		public MaintenanceServiceData(TU32 servicePeriod, TArray<TSyncTime> performedServices)
		{
			this.servicePeriod = servicePeriod;
			this.performedServices = performedServices;
		}
		public TU32 ServicePeriod
		{
			get
			{
				return servicePeriod;
			}
			set
			{
				servicePeriod = value;
			}
		}
		public TSyncTime[] PerformedServices
		{
			get
			{
				return (TSyncTime[])performedServices;
			}
			set
			{
				performedServices = (TArray<TSyncTime>)value;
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
		public override int GetHashCode()
		{
			return 0;
		}
		/// <summary>
		/// Another instance of exactly MaintenanceServiceData is equal only when both the period
		/// and the list match. Null gives false, and other types go to base.Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj.GetType() != typeof(MaintenanceServiceData))
			{
				return base.Equals(obj);
			}
			MaintenanceServiceData maintenanceServiceData = (MaintenanceServiceData)obj;
			if (!servicePeriod.Equals(maintenanceServiceData.servicePeriod) || !performedServices.Equals(maintenanceServiceData.performedServices))
			{
				return false;
			}
			return true;
		}
		public static bool operator ==(MaintenanceServiceData a, MaintenanceServiceData b)
		{
			if (object.ReferenceEquals(a, null))
			{
				return object.ReferenceEquals(b, null);
			}
			return a.Equals(b);
		}
		/// <summary>
		/// Defined as the negation of ==, so its null handling is the same.
		/// </summary>
		public static bool operator !=(MaintenanceServiceData a, MaintenanceServiceData b)
		{
			return !(a == b);
		}
		/// <summary>
		/// Writes the period before the list, so a reader of this stream has to take them in that
		/// order; exceptions pass through unchanged.
		/// </summary>
		public override void ToBinaryStream(System.IO.BinaryWriter writer)
		{
			try
			{
				servicePeriod.ToBinaryStream(writer);
				performedServices.ToBinaryStream(writer);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
