/*
 * Describes a rectangular block of tiles at one level by its first column and row plus counts, and
 * enumerates it row by row as TileIndex values. The bounds are inclusive: LastX and LastY are
 * derived from the counts. A zero or negative count makes the range empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    [Code(Developers.Peter)]
    public class TileRange : IEnumerable<TileIndex>
    {
        #region Properties

        public Int32 MinX { get; private set; }
        public Int32 MinY { get; private set; }
        public Int32 XCount { get; private set; }
        public Int32 YCount { get; private set; }
        public Int32 Level { get; private set; }

        public int LastX
        {
            get { return MinX + XCount - 1; }
        }

        public int LastY
        {
            get { return MinY + YCount - 1; }
        }

        public int Count
        {
            get { return XCount * YCount; }
        }

        #endregion

        #region Constructors

        public TileRange(Int32 firstX, Int32 firstY, Int32 level, Int32 xCount = 1, Int32 yCount = 1)
        {
            MinX = firstX;
            MinY = firstY;
            XCount = xCount;
            YCount = yCount;
            Level = level;
        }

        /// <summary>
        /// The counts come from inclusive corners at minTile's level: (2, 3) to (4, 3) gives XCount
        /// 3 and YCount 1. If maxTile lies before minTile on an axis, that count drops to zero or
        /// below and IsEmpty reports true.
        /// </summary>
        public TileRange(TileIndex minTile, TileIndex maxTile)
        {
            MinX = minTile.X;
            MinY = minTile.Y;
            XCount = maxTile.X - minTile.X + 1;
            YCount = maxTile.Y - minTile.Y + 1;
            Level = minTile.Level;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Membership needs the same level and inclusive bounds on both axes; the tile's System is
        /// not checked.
        /// </summary>
        public Boolean Contains(TileIndex t)
        {
            return (t.Level == Level &&
                    t.X >= MinX && t.X <= LastX &&
                    t.Y >= MinY && t.Y <= LastY);
        }

        public Boolean IsEmpty
        {
            get { return Count <= 0; }
        }

        #region Object Overrides

        public override Boolean Equals(Object obj)
        {
            if (!(obj is TileRange)) return false;

            return Equals((TileRange)obj);
        }

        #endregion

        public Boolean Equals(TileRange tileRange)
        {
            return (MinX == tileRange.MinX && XCount == tileRange.XCount &&
                    MinY == tileRange.MinY && YCount == tileRange.YCount && Level == tileRange.Level);
        }

        #region Object Overrides

        public override Int32 GetHashCode()
        {
            // Combines the same five fields that Equals compares, so equal ranges hash alike.
            return MinX ^ XCount ^ MinY ^ YCount ^ Level;
        }

        #endregion

        #region Operators

        public static Boolean operator ==(TileRange tileRange1, TileRange tileRange2)
        {
            return Object.Equals(tileRange1, tileRange2);
        }

        public static Boolean operator !=(TileRange tileRange1, TileRange tileRange2)
        {
            return !Object.Equals(tileRange1, tileRange2);
        }

        #endregion

        #region IEnumerable<TileIndex> Members

        /// <summary>
        /// Y runs in the outer loop and X in the inner one. MinX 2 and MinY 5 with two by two gives
        /// (2, 5), (3, 5), (2, 6), (3, 6). The yielded indexes carry the constructor's default TMS
        /// tag, and non-positive counts yield nothing.
        /// </summary>
        public IEnumerator<TileIndex> GetEnumerator()
        {
            for (int i = 0; i < YCount; i++)
                for (int j = 0; j < XCount; j++)
                    yield return new TileIndex(j + MinX, i + MinY, Level);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #endregion
    }
}
