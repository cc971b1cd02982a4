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
    internal class LinkTypeWrap : Types.Devices.DeviceValueType
    {
        private LinkTypes type;

        /// <summary>
        /// Type ID constant
        /// </summary>
        public const UInt16 TypeId = 65289;

        /// <summary>
        /// Instantiate an instance of TLinkTypeWrap.
        /// </summary>
        public LinkTypeWrap()
        {
            type = LinkTypes.Invalid;
        }

        /// <summary>
        /// Instantiate an instance of TLinkTypeWrap with the given type.
        /// </summary>
        /// <param name="type">Type</param>
        public LinkTypeWrap(LinkTypes type)
        {
            this.type = type;
        }

        /// <summary>
        /// Type (see enum TLinkTypes)
        /// </summary>
        public LinkTypes Type
        {
            get { return this.type; }
            set { this.type = value; }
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
            // A constant hash keeps hashing consistent with Equals even though Type can be changed
            // through its setter.
            return 0;
        }
        /// <summary>
        /// Overriden to return if value contained in object is identical.
        /// </summary>
        /// <param name="obj">Value to anlyze against this one for identicalness.</param>
        /// <returns>True if values identical.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)  return false;
            // Only an object of exactly this runtime type is compared by link type; any other type
            // falls through to the base comparison.
            if (obj.GetType() == typeof(LinkTypeWrap))
            {
                LinkTypeWrap other = (LinkTypeWrap)obj;
                // Equality rests on the link type alone, since this type carries no other data.
                if (!this.type.Equals(other.type)) return false;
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
        public static bool operator ==(LinkTypeWrap a, LinkTypeWrap b)
        {
            // The casts to object keep these null checks from calling this operator again.
            if ((object)a == null && (object)b == null) return true;
            if ((object)a == null) return false;
            else return a.Equals(b);
        }
        /// <summary>
        /// Overridden Not equals operator to compare values.
        /// </summary>
        /// <param name="a">First to compare.</param>
        /// <param name="b">Second to compare.</param>
        /// <returns>True if type and values not equal.</returns>
        public static bool operator !=(LinkTypeWrap a, LinkTypeWrap b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Serializes to binary stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The link type is the whole payload, written in the same encoding that ReadEnum
                // expects in ParseBinaryStream.
                WriteEnum<LinkTypes>(type, writer);
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, with its stack trace kept.
                throw;
            }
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
                // The cast of the value from ReadEnum is kept so the result is typed as LinkTypes.
                type = (LinkTypes)ReadEnum<LinkTypes>(reader);
                this.Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the exception leaves, so the parse state never stays
                // at a prior Complete after a failed read.
                this.Parsed = ParsedStatus.Failed;
                throw;
            }
        }
                
    }
}
