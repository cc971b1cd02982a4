/*
 * Identifies a map tile by column, row and zoom level together with its row numbering; TMS and OSM
 * differ only in which end the rows are counted from. To flips rows between the two numberings.
 * QuadTree and the string constructor convert to and from quadkey text. Parent, Children and Move
 * step through the tile pyramid. Equality, ordering and hashing look only at column, row and
 * level, never at the numbering.
 */
using System;
using System.Globalization;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    [Code(Developers.Peter)]
    public class TileIndex : IComparable, IEquatable<TileIndex>
    {
        #region Properties

        public Int32 X { get; private set; }
        public Int32 Y { get; private set; }
        public Int32 Level { get; private set; }
        public TileSystem System { get; private set; }

        public TileIndex(Int32 x, Int32 y, Int32 level, TileSystem system = TileSystem.TMS)
        {
            X = x;
            Y = y;
            Level = level;
            System = system;
        }

        /// <summary>
        /// Each digit adds one bit per level, with the first digit most significant: bit 1 goes to
        /// X and bit 2 to Y. For "21" at level 2, '2' adds 2 to Y and '1' adds 1 to X, giving X 1
        /// and Y 2. The row then flips to 3 - 2 = 1, stored as TMS.
        /// </summary>
        public TileIndex(String quadtree)
        {
            System = TileSystem.TMS;
            X = 0;
            Y = 0;
            Level = quadtree.Length;

            for (int i = Level; i >= 1; i--)
            {
                var ch = quadtree[Level - i];

                // get the mask for which bit should be changed
                int mask = 1 << (i - 1);

                // compare value as digit, not ascii value
                int val = ch - '0';

                // 0 - no change
                // 1 - X change
                // 2 - Y change
                // 3 - X & Y change;
                if ((val & 1) != 0)
                    X += mask;

                if ((val & 2) != 0)
                    Y += mask;
            }

            Y = (1 << Level) - 1 - Y;
        }
        #endregion
        #region Methods

        public String QuadTree
        {
            get
            {
                var tms = To(TileSystem.TMS);
                StringBuilder sb = new StringBuilder();
                // The quadkey needs rows counted from the other end, so the TMS row is flipped
                // back. This is the inverse of the string constructor: TMS (1, 1) at level 2 gives
                // "21".
                int tmsY = (1 << Level) - 1 - tms.Y;
                for (int i = Level; i >= 1; i--)
                {
                    char digit = '0';
                    int mask = 1 << (i - 1);
                    if ((tms.X & mask) != 0)
                        digit++;

                    if ((tmsY & mask) != 0)
                    {
                        digit++;
                        digit++;
                    }

                    sb.Append(digit);
                }

                return sb.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Returns this same instance when it is already in the requested numbering. Otherwise it
        /// returns a new index with the row mirrored as 2^level - 1 - y, so at level 3 row 1
        /// becomes 6. An unrecognised target returns this unchanged.
        /// </summary>
        public TileIndex To(TileSystem system)
        {
            if (System == system) return this;

            switch (system)
            {
                case TileSystem.TMS:
                    return new TileIndex(X, (1 << Level) - 1 - Y, Level, TileSystem.TMS);
                case TileSystem.OSM:
                    return new TileIndex(X, (1 << Level) - 1 - Y, Level, TileSystem.OSM);
                default:
                    return this;
            }
        }
        public override String ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}", System, X, Y, Level);
        }



        #region IComparable Members

        /// <summary>
        /// The cast below needs obj to be a TileIndex; the type test is passed to Requires.Argument
        /// before the cast runs.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            Requires.Argument(obj is TileIndex, "obj", "object of type TileAddress was expected");

            return CompareTo((TileIndex)obj);
        }

        #endregion

        #region IComparable<TileIndex> Members

        /// <summary>
        /// Orders by X, then Y, then Level. System is not compared, so the same numbers in TMS and
        /// OSM compare as equal.
        /// </summary>
        public Int32 CompareTo(TileIndex index)
        {
            if (X < index.X)
                return -1;
            if (X > index.X)
                return 1;
            if (Y < index.Y)
                return -1;
            if (Y > index.Y)
                return 1;

            if (Level > index.Level)
                return 1;
            if (Level < index.Level)
                return -1;


            return 0;
        }

        #endregion

        #region Object Overrides

        public override Boolean Equals(Object obj)
        {
            if (!(obj is TileIndex)) return false;

            return Equals((TileIndex)obj);
        }

        #endregion

        #region IEquatable<TileIndex> Members

        /// <summary>
        /// System is ignored, so TMS (1, 2, 3) and OSM (1, 2, 3) are equal.
        /// </summary>
        public Boolean Equals(TileIndex index)
        {
            return X == index.X && Y == index.Y && Level == index.Level;
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Hashes the same three values that Equals compares, so equal indexes hash alike. Distinct
        /// ones can collide: (1, 2, 3) and (0, 0, 0) both give 0.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return X ^ Y ^ Level;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Object.Equals handles null on either side before it calls the overridden Equals.
        /// </summary>
        public static Boolean operator ==(TileIndex key1, TileIndex key2)
        {
            return Object.Equals(key1, key2);
        }

        public static Boolean operator !=(TileIndex key1, TileIndex key2)
        {
            return !Object.Equals(key1, key2);
        }

        public static Boolean operator <(TileIndex key1, TileIndex key2)
        {
            return key1.CompareTo(key2) < 0;
        }

        public static Boolean operator >(TileIndex key1, TileIndex key2)
        {
            return key1.CompareTo(key2) > 0;
        }
        #endregion

        /// <summary>
        /// Adds the offsets to X and Y at the same level; the result is tagged TMS whatever this
        /// index's System is.
        /// </summary>
        public TileIndex Move(int x, int y)
        {
            return new TileIndex(X + x, Y + y, Level,TileSystem.TMS);
        }

        /// <summary>
        /// Integer halving gives the enclosing tile one level up: (5, 3) at level 3 has parent (2,
        /// 1) at level 2.
        /// </summary>
        public TileIndex Parent
        {
            get { return new TileIndex(X / 2, Y / 2, Level - 1, System); }
        }

        /// <summary>
        /// The four tiles at the next level that share this index as Parent, listed as (2x, 2y),
        /// (2x+1, 2y), (2x, 2y+1), (2x+1, 2y+1), all in this index's System.
        /// </summary>
        public TileIndex[] Children
        {
            get
            {
                var baseX = 2 * X;
                var baseY = 2 * Y;
                var baseLevel = Level + 1;
                return new []
                {
                    new TileIndex(baseX, baseY, baseLevel, System),
                    new TileIndex(baseX + 1, baseY, baseLevel, System),

                    new TileIndex(baseX, baseY + 1, baseLevel, System),
                    new TileIndex(baseX + 1, baseY + 1, baseLevel, System),
                };
            }
        }
    }

}
