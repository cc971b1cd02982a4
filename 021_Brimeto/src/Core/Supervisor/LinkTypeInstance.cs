using System;
using System.ComponentModel;
using System.IO;
using Brimeto.Types;

namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// Encapsulates LinkTypes
    /// </summary>
    [Data(Description = "Supervisor.I.LinkTypes", Length = 4)]
    internal class LinkTypeInstance : Types.Devices.DeviceValueType
    {
        private LinkTypes type;
        private TStringW adapterName;
        private TStringW adapterDescription;

        /// <summary>
        /// Type ID constant
        /// </summary>
        public const UInt16 TypeId = 65290;

        /// <summary>
        /// Instantiate an instance of TLinkTypeInstance.
        /// </summary>
        public LinkTypeInstance()
        {
            type = LinkTypes.Invalid;
            adapterName = new TStringW();
            adapterDescription = new TStringW();
        }

        /// <summary>
        /// Instantiate an instance of TLinkTypeInstance moving a string (ownership move)
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="adapterName">strAdapterName</param>
        /// <param name="adapterDescription">strAdapterDescription</param>
        public LinkTypeInstance(LinkTypes type, TStringW adapterName, TStringW adapterDescription)
        {
            this.type = type;
            this.adapterName = adapterName;
            this.adapterDescription = adapterDescription;
        }

        /// <summary>
        /// Type (see enum TLinkTypes)
        /// </summary>
        public LinkTypes Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        public TStringW AdapterName
        {
            get { return this.adapterName; }
            set { this.adapterName = value; }
        }
        public TStringW AdapterDescription
        {
            get { return this.adapterDescription; }
            set { this.adapterDescription = value; }
        }
 
        /// <summary>
        /// Type of Device Value.
        /// </summary>
        public override UInt16 Type_Id
        {
            get { return TypeId; }
        }
 
        public override int GetHashCode()
        {
            // A constant hash stays consistent with the value-based Equals whatever the fields
            // hold, and setters can change those fields after the object is stored, so the hash
            // never goes stale. Every instance lands in the same bucket of a hash table.
            return 0;
        }
        /// <summary>
        /// Overriden to return if value contained in object is identical.
        /// </summary>
        /// <param name="obj">Value to anlyze against this one for identicalness.</param>
        /// <returns>True if values identical.</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, so a.Equals(null) from the == operator yields false.
            if (obj == null)  return false;
            // Only an object of exactly this runtime type gets the field-by-field comparison; a
            // derived type or any other type falls through to the base comparison.
            if (obj.GetType() == typeof(LinkTypeInstance))
            {
                LinkTypeInstance other = (LinkTypeInstance)obj;
                // All three fields must match, compared by value through their own Equals, so two
                // instances built separately with the same type, name and description count as
                // equal.
                if (!this.type.Equals(other.type)) return false;
                if (!this.adapterName.Equals(other.adapterName)) return false;
                if (!this.adapterDescription.Equals(other.adapterDescription)) return false;
                return true;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Overriden equivalence operator to compare values.
        /// </summary>
        /// <param name="a">First to compare.</param>
        /// <param name="b">Second to compare.</param>
        /// <returns>True if types and values identical.</returns>
        public static bool operator ==(LinkTypeInstance a, LinkTypeInstance b)
        {
            // The casts to object keep these null checks from calling this operator again.
            if ((object)a == null && (object)b == null) return true;
            // A null left side with a non-null right side is unequal; a non-null left side goes to
            // Equals, which handles a null right side.
            if ((object)a == null) return false;
            else return a.Equals(b);
        }
        /// <summary>
        /// Overridden Not equals operator to compare values.
        /// </summary>
        /// <param name="a">First to compare.</param>
        /// <param name="b">Second to compare.</param>
        /// <returns>True if type and values not equal.</returns>
        public static bool operator !=(LinkTypeInstance a, LinkTypeInstance b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Parses the specified binary reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="count">The count.</param>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Fields are read in wire order: link type first, then adapter name, then adapter
                // description. Changing this order misreads every field after the first.
                type = (LinkTypes)ReadEnum<LinkTypes>(reader);
                // The out parameters replace the strings created by the constructor, so the values
                // read here become the instance's fields.
                Globals.UnPack(reader, out this.adapterName);
                Globals.UnPack(reader, out this.adapterDescription);
                // Complete is set only after all three reads succeed; a short or bad stream leaves
                // it unset here.
                this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // The state is marked Failed before rethrowing, so callers that catch the
                // exception can still see that the parse did not finish. Fields read before the
                // failure keep their new values.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
                
    }
}
