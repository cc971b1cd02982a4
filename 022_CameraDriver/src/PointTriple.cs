/*
 * Holds three TD64 values as a plain point with no camera attached, and writes them to a binary
 * stream in first, second, third order. Equals compares the three values field by field, and the
 * == and != operators reach it after handling nulls.
 */
namespace CameraDriver
{
    using System;

    [Brimeto.Types.Data]
    internal class PointTriple : Brimeto.Types.Devices.DeviceValueType
    {
        private Brimeto.Types.TD64 first;

        private Brimeto.Types.TD64 second;

        private Brimeto.Types.TD64 third;

        public const UInt16 TypeId = 0x1b08;

        public PointTriple()
            : base()
        {
            // A default instance is the point with all three values zero.
            this.first = new Brimeto.Types.TD64(0d);
            this.second = new Brimeto.Types.TD64(0d);
            this.third = new Brimeto.Types.TD64(0d);
        }

        public PointTriple(Brimeto.Types.TD64 x, Brimeto.Types.TD64 y, Brimeto.Types.TD64 z)
            : base()
        {
            this.first = x;
            this.second = y;
            this.third = z;
        }

        public Brimeto.Types.TD64 First {
            get {
                return this.first;
            }
            set {
                this.first = value;
            }
        }

        public Brimeto.Types.TD64 Second {
            get {
                return this.second;
            }
            set {
                this.second = value;
            }
        }

        public Brimeto.Types.TD64 Third {
            get {
                return this.third;
            }
            set {
                this.third = value;
            }
        }

        public override UInt16 Type_Id {
            get {
                return TypeId;
            }
        }

        public override int GetHashCode()
        {
            // All instances share one hash value, which cannot contradict Equals for any field
            // values.
            return 0;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Only objects whose runtime type is exactly PointTriple are compared by field;
            // derived types and other objects go to the base comparison.
            if (obj.GetType() != typeof(PointTriple))
            {
                return base.Equals(obj);
            }
            PointTriple other;
            other = ((PointTriple)(obj));
            // Fields are compared in order and the first difference returns false.
            if ((this.first.Equals(other.first) == false))
            {
                return false;
            }
            if ((this.second.Equals(other.second) == false))
            {
                return false;
            }
            if ((this.third.Equals(other.third) == false))
            {
                return false;
            }
            return true;
        }

        public static bool operator ==(PointTriple a, PointTriple b)
        {
            // The object casts make these reference checks rather than recursive calls of this
            // operator; two nulls are equal, one null is unequal.
            if ((((object)(a)) == null) && (((object)(b)) == null))
            {
                return true;
            }
            if ((((object)(a)) == null) || (((object)(b)) == null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(PointTriple a, PointTriple b)
        {
            return (!(a == b));
        }

        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                // The values are written in the fixed order first, second, third, so whatever
                // reads this output has to consume them in the same order.
                this.first.ToBinaryStream(writer);
                this.second.ToBinaryStream(writer);
                this.third.ToBinaryStream(writer);
            }
            catch (System.Exception)
            {
                // Any exception from writing is passed to the caller unchanged.
                throw;
            }
        }
    }
}
