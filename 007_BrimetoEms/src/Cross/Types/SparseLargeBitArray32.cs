/*
 * Models a long bit array split into equal blocks, each allocated only when one of its bits is
 * first set to true. Reading from an unallocated block returns false, and clearing a bit there
 * allocates nothing, so mostly-false arrays use little memory. Once created, blocks stay
 * allocated.
 */
using System;

namespace Brimeto.Ems.Cross.Types
{
    [Code(Developers.Peter)]
    public class SparseLargeBitArray32
    {

        private int _blockSize;
        private long _length;
        private LargeBitArray32[] _data;

        public SparseLargeBitArray32(long size, int blockSize)
        {
            if (size % 32 != 0)
                throw new ArgumentOutOfRangeException("Size has to be divisible by 32.");
            if (size % blockSize != 0)
                throw new ArgumentOutOfRangeException("Size has to be divisible by blocksize.");
            _length = size;
            _blockSize = blockSize;
            // One slot per block. For example, size 1024 with block size 256 gives 4 slots, all
            // null at first.
            _data = new LargeBitArray32[_length / _blockSize];

        }

        public bool this[long idx]
        {
            get
            {
                // For example, index 700 with block size 256 is bit 188 of block 2.
                var blockIdx = (int)(idx / _blockSize);
                if (_data[blockIdx] == null)
                    return false;
                var bitIdx = (int)(idx % _blockSize);
                return _data[blockIdx][bitIdx];
            }
            set
            {
                var blockIdx = (int)(idx / _blockSize);
                var block = _data[blockIdx];
                if (block == null)
                {
                    if (value)
                    {
                        block = new LargeBitArray32(_blockSize);
                        var bitIdx = (int)(idx % _blockSize);
                        block[bitIdx] = true;
                        _data[blockIdx] = block;
                    }
                }
                else
                {
                    var bitIdx = (int)(idx % _blockSize);
                    block[bitIdx] = value;
                }
            }
        }

        public long Length { get { return _length; } }
    }
}
