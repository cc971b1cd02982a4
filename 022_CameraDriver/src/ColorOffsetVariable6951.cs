/*
 * Models device variable 6951 as three signed offsets for the red, green and blue channels, with a
 * binary writer and value equality. The class is declared partial. ToBinaryStream emits the
 * offsets as TS32 values in red, green, blue order. Equals compares all three offsets, and == and
 * != delegate to it after handling nulls.
 */
using System;
using System.IO;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace CameraDriver
{
    [Brimeto.Types.Variable]
	[Obsolete]
    partial class ColorOffsetVariable6951 : VariableType
    {
        #region Fields
        #region Variable Size
        private TS32 redOffset;
        private TS32 greenOffset;
        private TS32 blueOffset;
        #endregion Variable Size

        public const ushort VariableIdValue = 6951;// 0x1b27;
        #endregion Fields
        #region Constructor
        public ColorOffsetVariable6951()
        {
            // A default instance holds zero in every channel until the setters or the other
            // constructor supply values.
            this.redOffset = new TS32(0);
            this.greenOffset = new TS32(0);
            this.blueOffset = new TS32(0);
        }
        public ColorOffsetVariable6951(TS32 offsetRed, TS32 offsetGreen, TS32 offsetBlue)
        {
          this.redOffset = offsetRed;
          this.greenOffset = offsetGreen;
          this.blueOffset = offsetBlue;
        }
        #endregion Constructor

        #region Properties
        public TS32 RedOffset
        {
          get => this.redOffset;
          set => this.redOffset = value;
        }

        public TS32 GreenOffset
        {
          get => this.greenOffset;
          set => this.greenOffset = value;
        }

        public TS32 BlueOffset
        {
          get => this.blueOffset;
          set => this.blueOffset = value;
        }
        #endregion Properties

        #region Abstract Base Overrides
        public override ushort Variable_Id => VariableIdValue;

        public override ushort Category => (byte)1;

        public override byte Func_InterfaceId => (byte)27;
        #endregion Abstract Base Overrides

        #region Public methods
		/// <summary>
		/// Returning the same value for every instance keeps equal objects hashing alike no matter
		/// how the mutable offsets change.
		/// </summary>
		public override int GetHashCode()
        {
			return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
              return false;

            // A different runtime type, even a subclass, is not compared by offsets but passed to
            // the base Equals.
            if (obj.GetType() != typeof (ColorOffsetVariable6951))
              return base.Equals(obj);

            var other = (ColorOffsetVariable6951) obj;
            if (!this.redOffset.Equals(other.redOffset) || !this.greenOffset.Equals(other.greenOffset))
              return false;

            return this.blueOffset.Equals(other.blueOffset);
        }

        public static bool operator == (ColorOffsetVariable6951 left, ColorOffsetVariable6951 right)
        {
            // The object casts force reference comparison; without them these null tests would
            // re-enter this operator.
            if ((object) left == null && (object) right == null)
            return true;

            if ((object) left == null)
              return false;

            // Left is known to be non-null here, so a null right reaches Equals and returns false.
            return ((object) left).Equals(right);
        }

        public static bool operator != (ColorOffsetVariable6951 left, ColorOffsetVariable6951 right)
        {
            return !(left == right);
        }

        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            // The write order red, green, blue defines the stream layout. A failure partway leaves
            // the earlier offsets written and is rethrown as is.
            try
            {
                this.redOffset.ToBinaryStream(writer);
                this.greenOffset.ToBinaryStream(writer);
                this.blueOffset.ToBinaryStream(writer);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion Public methods
    }
}
