/*
 * Abstract base for the Calrivo value types that holds their size in bytes and gives subclasses
 * the Globals seven-bit length coding.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace Brimeto.Types
{
    [DebuggerDisplay("Size = {m_nSizeInBytes}")]
    abstract class CalrivoTypeBase : Devices.DeviceValueType, ICalrivoTypeSerialize
    {
        protected long m_nSizeInBytes;
        public abstract Type SystemType { get; }

        public long TypeSize { get { return m_nSizeInBytes; } }

        protected void WriteLength(int length, BinaryWriter writer)
        {
            Globals.WriteLength(length, writer);
        }

        protected int ReadLength(BinaryReader reader)
        {
            return Globals.ReadLength(reader);
        }

        /// <summary>
        /// The default does nothing, so text given to a type without an override is dropped.
        /// </summary>
        public virtual void ParseString(string sValue) { }

        protected CalrivoTypeBase(long nSizeInBytes)
        {
            m_nSizeInBytes = nSizeInBytes;
        }
    }
}
