/*
 * Holds one client's record (a 16-bit address, a name, an access level and the 16-bit identifiers
 * of the devices it is registered to) as a DeviceValueType that can compare itself with another
 * record and write itself to a binary stream. The constructors fill the four fields, the
 * properties read and replace them, Equals compares them one by one, and ToBinaryStream emits them
 * in a fixed order that any reader of this type must follow.
 */
using System;
using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Core.CommonTypes;
namespace Brimeto.Core.Supervisor
{
    [Data]
    internal partial class ClientInfo : DeviceValueType
    {
        /// <summary>
        /// Reported through Type_Id as this class's type number.
        /// </summary>
        public const UInt16 TypeId = 35969;
        

        private Brimeto.Types.TU16 address;
        private Brimeto.Types.TStringA name;
        private Brimeto.Core.CommonTypes.InstrumentAccessLevel accessLevel;
        private Brimeto.Types.TArray<Brimeto.Types.TU16> registeredToDevices;

        public ClientInfo()
        {
            address = new Brimeto.Types.TU16();
            name = new TStringA();
            // A record built without arguments starts at the Locked access level, with freshly
            // constructed address, name and device list, so no field is null.
            accessLevel = Brimeto.Core.CommonTypes.InstrumentAccessLevel.Locked;
            registeredToDevices = new TArray<Brimeto.Types.TU16>();
        }

        /// <summary>
        /// Stores the four arguments as given, with no checks, so a null argument leaves that field
        /// null.
        /// </summary>
        public ClientInfo(Brimeto.Types.TU16 address, Brimeto.Types.TStringA name, Brimeto.Core.CommonTypes.InstrumentAccessLevel accessLevel, Brimeto.Types.TArray<Brimeto.Types.TU16> registeredToDevices)
        {
            this.address = address;
            this.name = name;
            this.accessLevel = accessLevel;
            this.registeredToDevices = registeredToDevices;
        }

        public Brimeto.Types.TU16 Address
        {
            get
            {
                return address;
            }
            set
            {
                //input=value
                //output=address
                address = value;
            }
        }

        public Brimeto.Types.TStringA Name
        {
            get
            {
                return name;
            }
            set
            {
                //input=value
                //output=name
                name = value;
            }
        }

        public Brimeto.Core.CommonTypes.InstrumentAccessLevel AccessLevel
        {
            get
            {
                return accessLevel;
            }
            set
            {
                //input=value
                //output=accessLevel
                accessLevel = value;
            }
        }

        public Brimeto.Types.TU16[] RegisteredToDevices
        {
            get
            {
                // The field is kept as a TArray; the getter and setter convert through TArray's
                // casts so callers see a plain TU16[].
                return (Brimeto.Types.TU16[])registeredToDevices;
            }
            set
            {
                //input=value
                //output=registeredToDevices
                registeredToDevices = (TArray<Brimeto.Types.TU16>)value;
            }
        }

        public override UInt16 Type_Id
        {
            //return the int, that was given to this type.
            get
            {
                return TypeId;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // An object of any other exact type, subclasses included, is handed to base.Equals
            // instead of being compared field by field.
            if (typeof(ClientInfo) != obj.GetType())
                return base.Equals(obj);
            else
            {
                ClientInfo arg = (ClientInfo)obj;
                // Fields are compared in declaration order; the first mismatch returns false, and
                // true needs all four to match.
                if (!(address.Equals(arg.address)))
                {
                    return false;
                }
                if (!(name.Equals(arg.name)))
                {
                    return false;
                }
                if (!(accessLevel.Equals(arg.accessLevel)))
                {
                    return false;
                }
                if (!(registeredToDevices.Equals(arg.registeredToDevices)))
                {
                    return false;
                }
                return true;
            }
        }

        public static bool operator ==(ClientInfo a, ClientInfo b)
        {
            // The casts to object make these reference null checks rather than recursive calls to
            // this operator: two nulls are equal.
            if ((object)a == null)
            {
                return (object)b == null;
            }

            // A non-null a with a null b ends here too, and Equals answers false for null.
            return a.Equals(b);
        }
        public static bool operator !=(ClientInfo a, ClientInfo b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // Order is address, name, access level, then device list; the enum goes through
                // the WriteEnum helper.
                address.ToBinaryStream(writer);
                name.ToBinaryStream(writer);
                Brimeto.Types.Devices.CalrivoSerializeRoot.WriteEnum<InstrumentAccessLevel>(accessLevel, writer);
                registeredToDevices.ToBinaryStream(writer);
            }
            catch (System.Exception)
            {
                // Any exception from a field's writer reaches the caller unchanged, even after
                // part of the record was written.
                throw;
            }
        }
    }
}
