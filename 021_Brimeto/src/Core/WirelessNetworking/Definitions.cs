/*
 * Defines four wireless-networking variables, each a VariableType subclass that carries a few
 * typed fields, reports a fixed identifier, category and interface id, and converts itself to and
 * from a binary stream. Writing goes field by field through each field's own ToBinaryStream or
 * through CalrivoSerializeRoot.WriteEnum for enums. Reading goes through Globals.UnPack and
 * CalrivoSerializeRoot.ReadEnum in the same field order, then sets Parsed. Equality compares the
 * fields one by one, and every instance has the same hash code, so equal objects always hash
 * alike.
 */
namespace Brimeto.Core.WirelessNetworking
{
    using System;
    using System.IO;
    using System.ComponentModel;

    using Brimeto.Types;
    using Brimeto.Types.Devices;
    using Brimeto.Types.Collections;
    using Brimeto.Core.Supervisor;

    /// <summary>
    /// Holds a radio frequency, an array of 16-bit channel numbers and one server channel, and
    /// serializes them as variable 64770.
    /// </summary>
    [Brimeto.Types.Variable]
    internal class Var_ChannelRange : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Core.WirelessNetworking.RadioFrequency frequency;
        private Brimeto.Types.TArray<Brimeto.Types.TU16> channels;
        private Brimeto.Types.TU16 serverChannel;
        /// <summary>
        /// This constant and the literal returned by Variable_Id are separate copies of 64770, so
        /// they must be edited together or callers using the constant and the property will see
        /// different ids.
        /// </summary>
        public const ushort VariableId = 64770;

        public Var_ChannelRange()
        {
            // A new instance starts with frequency Invalid, an empty channel array and a default
            // TU16, so it can be written or compared before any property is set.
            this.frequency = Brimeto.Core.WirelessNetworking.RadioFrequency.Invalid;
            this.channels = new Brimeto.Types.TArray<Brimeto.Types.TU16>();
            this.serverChannel = new Brimeto.Types.TU16();
        }

        /// <summary>
        /// Stores the arguments as given without checks; a null array or channel only fails later,
        /// when ToBinaryStream or Equals reaches that field.
        /// </summary>
        public Var_ChannelRange(Brimeto.Core.WirelessNetworking.RadioFrequency frequency, Brimeto.Types.TArray<Brimeto.Types.TU16> channels, Brimeto.Types.TU16 serverChannel)
        {
            this.frequency = frequency;
            this.channels = channels;
            this.serverChannel = serverChannel;
        }

        public RadioFrequency Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// Each get and set converts between the stored TArray&lt;TU16&gt; and a plain TU16[] by
        /// cast, so callers deal in arrays while serialization keeps working on the TArray.
        /// </summary>
        public TU16[] Channels
        {
            get { return (TU16[])this.channels; }
            set { this.channels = (TArray<TU16>)value; }
        }

        public TU16 ServerChannel
        {
            get { return this.serverChannel; }
            set { this.serverChannel = value; }
        }

        /// <summary>
        /// The identifier of the variable. For this variable, the identifier value is 64770.
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                return 64770;
            }
        }

        /// <summary>
        /// Category and Func_InterfaceId are fixed per class: all four classes here return 253 for
        /// the interface id, while the category is 16 for this class and Var_UserCredentials and 2
        /// for the other two.
        /// </summary>
        public override ushort Category
        {
            get
            {
                return 16;
            }
        }

        public override byte Func_InterfaceId
        {
            get
            {
                return 253;
            }
        }

        /// <summary>
        /// Every instance hashes to 0, which stays consistent with the field-wise Equals below even
        /// after properties change, since equal objects must share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Returns false for null, passes any object whose runtime type is not exactly
        /// Var_ChannelRange (a subclass included) to base.Equals, and otherwise compares frequency,
        /// channels and server channel in turn, returning false at the first difference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(Brimeto.Core.WirelessNetworking.Var_ChannelRange))
            {
                return base.Equals(obj);
            }
            Brimeto.Core.WirelessNetworking.Var_ChannelRange var_ChannelRange = ((Brimeto.Core.WirelessNetworking.Var_ChannelRange)(obj));
            if (!this.frequency.Equals(var_ChannelRange.frequency))
            {
                return false;
            }
            // The arrays are compared with TArray's own Equals, so whether two arrays holding the
            // same channels match is decided by TArray.
            if (!this.channels.Equals(var_ChannelRange.channels))
            {
                return false;
            }
            if (!this.serverChannel.Equals(var_ChannelRange.serverChannel))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With a null a the result is true only when b is also null; otherwise a.Equals(b)
        /// decides, and that returns false for a null b.
        /// </summary>
        public static bool operator ==(Brimeto.Core.WirelessNetworking.Var_ChannelRange a, Brimeto.Core.WirelessNetworking.Var_ChannelRange b)
        {
            if ((object)a == null)
            {
                return ((object)b == null);
            }
            return a.Equals(b);
        }

        /// <summary>
        /// Defined as the negation of ==, so both operators share the same null handling.
        /// </summary>
        public static bool operator !=(Brimeto.Core.WirelessNetworking.Var_ChannelRange a, Brimeto.Core.WirelessNetworking.Var_ChannelRange b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Variable to binary stream
        /// </summary>
        /// <param name="writer">Binary Stream</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The layout written is frequency, then channels, then server channel;
                // ParseBinaryStream reads back in exactly this order, so the two methods must
                // change together or later fields will be misread.
                CalrivoSerializeRoot.WriteEnum<RadioFrequency>(this.frequency, writer);
                this.channels.ToBinaryStream(writer);
                this.serverChannel.ToBinaryStream(writer);
                return;
            }
            catch (Exception)
            {
                // The bare throw rethrows the same exception with its stack trace, so a write
                // failure reaches the caller unchanged.
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // ReadEnum's result is cast to RadioFrequency, so the first value in the stream is
                // taken as the frequency.
                this.frequency = (Brimeto.Core.WirelessNetworking.RadioFrequency)(CalrivoSerializeRoot.ReadEnum<RadioFrequency>(reader));
                Globals.UnPack(reader, out this.channels);
                Globals.UnPack(reader, out this.serverChannel);
                // Parsed becomes Complete only after all three fields have been read; if any read
                // throws, the catch marks the variable Failed and rethrows, and fields read before
                // the failure keep their new values.
                this.Parsed = Brimeto.Types.ParsedStatus.Complete;
            }
            catch (Exception)
            {
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }

    /// <summary>
    /// Carries a wide-string name and a blob password as variable 64771, written and read in that
    /// order.
    /// </summary>
    [Brimeto.Types.Variable]
    internal class Var_UserCredentials : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Types.TStringW name;
        private Brimeto.Types.TBlob password;
        public const ushort VariableId = 64771;

        public Var_UserCredentials()
        {
            // Both fields start as empty TStringW and TBlob objects so a default instance can be
            // serialized and compared without null fields.
            this.name = new Brimeto.Types.TStringW();
            this.password = new Brimeto.Types.TBlob();
        }

        public Var_UserCredentials(Brimeto.Types.TStringW name, Brimeto.Types.TBlob password)
        {
            this.name = name;
            this.password = password;
        }

        public TStringW Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public TBlob Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// The identifier of the variable. For this variable, the identifier value is 64771.
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                return 64771;
            }
        }

        public override ushort Category
        {
            get
            {
                return 16;
            }
        }

        public override byte Func_InterfaceId
        {
            get
            {
                return 253;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Follows the same scheme as Var_ChannelRange: null gives false, a different exact type
        /// goes to base.Equals, then name and then password are compared with their own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(Brimeto.Core.WirelessNetworking.Var_UserCredentials))
            {
                return base.Equals(obj);
            }
            Brimeto.Core.WirelessNetworking.Var_UserCredentials var_UserCredentials = ((Brimeto.Core.WirelessNetworking.Var_UserCredentials)(obj));
            if (!this.name.Equals(var_UserCredentials.name))
            {
                return false;
            }
            if (!this.password.Equals(var_UserCredentials.password))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(Brimeto.Core.WirelessNetworking.Var_UserCredentials a, Brimeto.Core.WirelessNetworking.Var_UserCredentials b)
        {
            if ((object)a == null)
            {
                return ((object)b == null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(Brimeto.Core.WirelessNetworking.Var_UserCredentials a, Brimeto.Core.WirelessNetworking.Var_UserCredentials b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Variable to binary stream
        /// </summary>
        /// <param name="writer">Binary Stream</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Name is written before password; ParseBinaryStream unpacks them in the same
                // order, so swapping either side breaks round-tripping.
                this.name.ToBinaryStream(writer);
                this.password.ToBinaryStream(writer);
                return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out this.name);
                Globals.UnPack(reader, out this.password);
                // Complete is set only after both fields unpack; a failure in either marks the
                // variable Failed and rethrows.
                this.Parsed = Brimeto.Types.ParsedStatus.Complete;
            }
            catch (Exception)
            {
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }

    /// <summary>
    /// Wraps a single LinkTypeInstance as variable 64772, leaving its wire format entirely to that
    /// instance.
    /// </summary>
    [Brimeto.Types.Variable]
    internal class Var_ActiveAdapter : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Core.Supervisor.LinkTypeInstance adapter;
        public const ushort VariableId = 64772;

        public Var_ActiveAdapter()
        {
            // Starts with a new LinkTypeInstance so the field is not null on a default instance.
            this.adapter = new Brimeto.Core.Supervisor.LinkTypeInstance();
        }

        public Var_ActiveAdapter(Brimeto.Core.Supervisor.LinkTypeInstance adapter)
        {
            this.adapter = adapter;
        }

        public LinkTypeInstance Adapter
        {
            get { return this.adapter; }
            set { this.adapter = value; }
        }

        /// <summary>
        /// The identifier of the variable. For this variable, the identifier value is 64772.
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                return 64772;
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
                return 253;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(Brimeto.Core.WirelessNetworking.Var_ActiveAdapter))
            {
                return base.Equals(obj);
            }
            Brimeto.Core.WirelessNetworking.Var_ActiveAdapter var_ActiveAdapter = ((Brimeto.Core.WirelessNetworking.Var_ActiveAdapter)(obj));
            // With one field, equality for a same-type object comes down to
            // LinkTypeInstance.Equals on the adapter.
            if (!this.adapter.Equals(var_ActiveAdapter.adapter))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(Brimeto.Core.WirelessNetworking.Var_ActiveAdapter a, Brimeto.Core.WirelessNetworking.Var_ActiveAdapter b)
        {
            if ((object)a == null)
            {
                return ((object)b == null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(Brimeto.Core.WirelessNetworking.Var_ActiveAdapter a, Brimeto.Core.WirelessNetworking.Var_ActiveAdapter b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Variable to binary stream
        /// </summary>
        /// <param name="writer">Binary Stream</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The adapter writes itself, so the bytes of this variable are exactly those
                // produced by LinkTypeInstance.ToBinaryStream.
                this.adapter.ToBinaryStream(writer);
                return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Reads the adapter back with Globals.UnPack; Parsed is then set to Complete, or
                // to Failed if the unpack throws.
                Globals.UnPack(reader, out this.adapter);
                this.Parsed = Brimeto.Types.ParsedStatus.Complete;
            }
            catch (Exception)
            {
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }

    /// <summary>
    /// Holds two channel arrays, stored as band24GHz and band5GHz, together with a regulatory
    /// domain, as variable 64773.
    /// </summary>
    [Brimeto.Types.Variable]
    internal class Var_AllowedChannels : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Types.TArray<Brimeto.Types.TU16> band24GHz;
        private Brimeto.Types.TArray<Brimeto.Types.TU16> band5GHz;
        private Brimeto.Core.WirelessNetworking.RegulatoryDomain regulatoryDomain;
        public const ushort VariableId = 64773;

        public Var_AllowedChannels()
        {
            this.band24GHz = new Brimeto.Types.TArray<Brimeto.Types.TU16>();
            this.band5GHz = new Brimeto.Types.TArray<Brimeto.Types.TU16>();
            // The default regulatory domain is WorldWide, whereas Var_ChannelRange starts its enum
            // field at Invalid.
            this.regulatoryDomain = Brimeto.Core.WirelessNetworking.RegulatoryDomain.WorldWide;
        }

        public Var_AllowedChannels(Brimeto.Types.TArray<Brimeto.Types.TU16> band24GHz, Brimeto.Types.TArray<Brimeto.Types.TU16> band5GHz, Brimeto.Core.WirelessNetworking.RegulatoryDomain regulatoryDomain)
        {
            this.band24GHz = band24GHz;
            this.band5GHz = band5GHz;
            this.regulatoryDomain = regulatoryDomain;
        }

        /// <summary>
        /// Like Channels above, both band properties cast between TU16[] and the stored
        /// TArray&lt;TU16&gt; on each access.
        /// </summary>
        public TU16[] Band24GHz
        {
            get { return (TU16[])this.band24GHz; }
            set { this.band24GHz = (TArray<TU16>)value; }
        }

        public TU16[] Band5GHz
        {
            get { return (TU16[])this.band5GHz; }
            set { this.band5GHz = (TArray<TU16>)value; }
        }

        public RegulatoryDomain RegulatoryDomain
        {
            get { return this.regulatoryDomain; }
            set { this.regulatoryDomain = value; }
        }

        /// <summary>
        /// The identifier of the variable. For this variable, the identifier value is 64773.
        /// </summary>
        public override ushort Variable_Id
        {
            get
            {
                return 64773;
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
                return 253;
            }
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != typeof(Brimeto.Core.WirelessNetworking.Var_AllowedChannels))
            {
                return base.Equals(obj);
            }
            Brimeto.Core.WirelessNetworking.Var_AllowedChannels var_AllowedChannels = ((Brimeto.Core.WirelessNetworking.Var_AllowedChannels)(obj));
            // Fields are compared in the order band24GHz, band5GHz, regulatory domain, and the
            // first mismatch returns false.
            if (!this.band24GHz.Equals(var_AllowedChannels.band24GHz))
            {
                return false;
            }
            if (!this.band5GHz.Equals(var_AllowedChannels.band5GHz))
            {
                return false;
            }
            if (!this.regulatoryDomain.Equals(var_AllowedChannels.regulatoryDomain))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(Brimeto.Core.WirelessNetworking.Var_AllowedChannels a, Brimeto.Core.WirelessNetworking.Var_AllowedChannels b)
        {
            if ((object)a == null)
            {
                return ((object)b == null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(Brimeto.Core.WirelessNetworking.Var_AllowedChannels a, Brimeto.Core.WirelessNetworking.Var_AllowedChannels b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Variable to binary stream
        /// </summary>
        /// <param name="writer">Binary Stream</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Here the enum is written last, after both arrays, the reverse of
                // Var_ChannelRange where the enum comes first; ParseBinaryStream mirrors this
                // order.
                this.band24GHz.ToBinaryStream(writer);
                this.band5GHz.ToBinaryStream(writer);
                CalrivoSerializeRoot.WriteEnum<RegulatoryDomain>(this.regulatoryDomain, writer);
                return;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out this.band24GHz);
                Globals.UnPack(reader, out this.band5GHz);
                // The domain is read only after both arrays, matching the order in ToBinaryStream.
                this.regulatoryDomain = (Brimeto.Core.WirelessNetworking.RegulatoryDomain)(CalrivoSerializeRoot.ReadEnum<RegulatoryDomain>(reader));
                // Complete is set only once all three fields are read; any exception leaves the
                // variable marked Failed and is rethrown.
                this.Parsed = Brimeto.Types.ParsedStatus.Complete;
            }
            catch (Exception)
            {
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
