/*
 * Carries one variable with a fixed id, made of two TU32 counters whose fields are named for
 * system uptime and last service uptime. An instance is built either empty or from both values, is
 * compared field by field, and is written to a binary stream by ToBinaryStream with system uptime
 * first. Any reader of that data has to take the two counters in the same order.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;

namespace Brimeto.Core.Supervisor
{
    [Variable]
    internal partial class SystemTimeCounters : VariableType
    {
        TU32 systemUptime;
        TU32 lastServiceUptime;
        public const ushort VariableId = 65289;

        /// <summary>
        /// Instance access to the variable type
        /// </summary>
        public SystemTimeCounters()
        {
            // Both fields get new instances so neither is null, which Equals and ToBinaryStream
            // rely on because they call into each field without checks.
            this.systemUptime = new TU32();
this.lastServiceUptime = new TU32();

        }

        /// <summary>
        /// Constructor used by parsers and recorders, to construct a variable type with all fields.
        /// </summary>
        public SystemTimeCounters(TU32 systemUptime
, TU32 lastServiceUptime)
        {
            // Stored as given with no null check; a null here fails later inside Equals or
            // ToBinaryStream.
            this.systemUptime = systemUptime;
this.lastServiceUptime = lastServiceUptime;

        }



        public TU32 SystemUptime
        {
            get
            {
                return this.systemUptime;
            }
            set
            {
                this.systemUptime = value;
            }
        }
public TU32 LastServiceUptime
        {
            get
            {
                return this.lastServiceUptime;
            }
            set
            {
                this.lastServiceUptime = value;
            }
        }


        #region VariableType implementation

        /// <summary>
        /// The unique varid for this variable.
        /// </summary>
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            get { return 4;  }
        }

        public override byte Func_InterfaceId
        {
            get { return 255; }
        }

        #endregion



        #region Object overrides

        /// <summary>
        /// Constant 0 for every instance, so equal instances always hash alike, while hash-based
        /// collections compare every entry with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
        	    return false;

            // Only the exact type gets the field comparison; derived and unrelated types go to
            // VariableType's Equals.
            if (obj.GetType() != typeof(SystemTimeCounters))
                return base.Equals(obj);

            var v = (SystemTimeCounters)obj;
            // True only when both counters are equal by their own Equals, with systemUptime
            // checked first.
            return (this.systemUptime.Equals(v.systemUptime)==true
&& this.lastServiceUptime.Equals(v.lastServiceUptime)==true
);
        }

        public static bool operator ==(SystemTimeCounters a, SystemTimeCounters b) 
        {
            // Casting to object keeps these checks from calling the operator again; null equals
            // only null, and a non-null left side defers to Equals.
            if ((object)a == null) 
            {
                if ((object)b == null)
                    return true;
            }
            if ((object)a == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(SystemTimeCounters a, SystemTimeCounters b) 
        {
            return ! (a == b);
        }
#endregion

#region NotificationVariable necessary operations


        /// <summary>
        /// Writes this variable type's data in binary format to the stream.
        /// </summary>
        /// <param name="writer">System.IO.BinaryWriter for output</param>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                
                // systemUptime is written before lastServiceUptime, and this order is the layout
                // any reader must follow.
                this.systemUptime.ToBinaryStream(writer);
                
                this.lastServiceUptime.ToBinaryStream(writer);
                
            }
            catch (Exception)
            {
                // The bare throw passes the original exception and stack trace to the caller
                // unchanged.
                throw;
            }
        }


        #endregion
    }
}
