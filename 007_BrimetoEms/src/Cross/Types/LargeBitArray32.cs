/*
 * Packs a fixed number of bits into 32-bit words, with bit i stored in word i/32 at position i%32.
 */
using System;

namespace Brimeto.Ems.Cross.Types
{
    [Code(Developers.Peter)]
    public class LargeBitArray32
    {

        private uint[] _array;
        private long _length;

        public LargeBitArray32(long size)
        {
            _length = size;
            // Rounds up to whole words, so a size of 33 gets 2 words.
            _array = new uint[(int)Math.Ceiling(size / 32.0)];
        }

        public bool this[long idx]
        {
            get
            {
                // For example, index 70 is bit 6 of word 2. The mask is built as a long and cast
                // back to uint when stored.
                int wordIndex = (int)(idx >> 5);
                int bit = (int)(idx % 32);
                long mask = 1L << bit;
                return (_array[wordIndex] & mask) != 0;
            }
            set
            {
                int wordIndex = (int)(idx >> 5);
                int bit = (int)(idx % 32);
                long mask = 1L << bit;
                if (value)
                {
                    _array[wordIndex] = (uint)(mask | _array[wordIndex]);
                }
                else
                {
                    _array[wordIndex] = (uint)(~mask & _array[wordIndex]);
                }
            }
        }
        public long Length { get { return _length; } }
    }
}
