/*
 * Pairs two TD64 arrays under a fixed identifier and serializes them as one variable, first array
 * before second. ToBinaryStream and ParseBinaryStream must use the same field order, because the
 * stream carries no field names between the two arrays. Equality compares both arrays only for
 * objects of exactly this type, and the operators settle the null cases before calling Equals.
 */
using System;
using System.Runtime.CompilerServices;

namespace CameraDriver
{
    [Brimeto.Types.Variable]
    internal class ArrayPairVariableTwo : Brimeto.Types.Devices.VariableType
    {
        private Brimeto.Types.TArray<Brimeto.Types.TD64> _Residuals_1;

        private Brimeto.Types.TArray<Brimeto.Types.TD64> _Residuals_2;

        public const ushort VariableIdValue = 6977;

        /// <summary>
        /// Assigns new TArray instances to both fields so a default-built object already has both
        /// arrays set when it is serialized or compared.
        /// </summary>
        public ArrayPairVariableTwo()
        {
            this._Residuals_1 = (new Brimeto.Types.TArray<Brimeto.Types.TD64>());
            this._Residuals_2 = (new Brimeto.Types.TArray<Brimeto.Types.TD64>());
        }

        /// <summary>
        /// Stores the passed instances directly, with no validation.
        /// </summary>
        public ArrayPairVariableTwo(Brimeto.Types.TArray<Brimeto.Types.TD64> rv1, Brimeto.Types.TArray<Brimeto.Types.TD64> rv2)
        {
            this._Residuals_1 = rv1;
            this._Residuals_2 = rv2;
        }

        /// <summary>The _Residuals_1.</summary>
        public Brimeto.Types.TD64[] FirstArray
        {
            // Conversions go through the library's explicit operators between TArray and TD64
            // arrays, in both the getter and the setter.
            get
            {
                return (Brimeto.Types.TD64[])this._Residuals_1;
            }
            set
            {
                this._Residuals_1 = (Brimeto.Types.TArray<Brimeto.Types.TD64>)value;
            }
        }

        /// <summary>The _Residuals_2.</summary>
        public Brimeto.Types.TD64[] SecondArray
        {
            get
            {
                return (Brimeto.Types.TD64[])this._Residuals_2;
            }
            set
            {
                this._Residuals_2 = (Brimeto.Types.TArray<Brimeto.Types.TD64>)value;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Variable ID
        /// </summary>
        public override ushort Variable_Id
        {
            // Must equal VariableIdValue; the constant and this getter are separate literals.
            get
            {
                return 6977;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Category/Subsystem
        /// </summary>
        public override ushort Category
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets a value indicating the object's Function Interface Id
        /// </summary>
        public override byte Func_InterfaceId
        {
            get
            {
                return 27;
            }
        }

        /// <summary>Override of Object.GetHashCode()</summary>
        public override int GetHashCode()
        {
            // A constant hash keeps equal objects on the same hash code no matter what their
            // arrays contain.
            return 0;
        }

        /// <summary>Override of Object.Equals(object)</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            bool result;
            if (obj.GetType() == typeof(ArrayPairVariableTwo))
            {
                ArrayPairVariableTwo other = (ArrayPairVariableTwo)obj;
                // The second arrays are checked only when the first pair matched; both pairs must
                // match for true.
                if (!this._Residuals_1.Equals(other._Residuals_1))
                {
                    result = false;
                }
                else
                {
                    if (this._Residuals_2.Equals(other._Residuals_2))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            else
            {
                // Objects of any other type, including subclasses, are judged by the base class
                // Equals.
                result = base.Equals(obj);
            }
            return result;
        }

        /// <summary>Equality operator</summary>
        public static bool operator ==(ArrayPairVariableTwo a, ArrayPairVariableTwo b)
        {
            // a is held as object so the null test compares references rather than calling this
            // operator recursively.
            object obj = a;
            bool result;
            if (obj != null)
            {
                if ((object)b == null)
                {
                    result = false;
                    return result;
                }
            }
            else
            {
                // With a null, the result is true only when b is also null.
                result = (object)b == null;
                return result;
            }
            result = a.Equals(b);
            return result;
        }

        /// <summary>Inequality operator</summary>
        public static bool operator !=(ArrayPairVariableTwo a, ArrayPairVariableTwo b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Writes the first array and then the second; the order must match ParseBinaryStream.
        /// </summary>
        public override void ToBinaryStream(System.IO.BinaryWriter writer)
        {
            try
            {
                this._Residuals_1.ToBinaryStream(writer);
                this._Residuals_2.ToBinaryStream(writer);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads the two arrays back in write order through out parameters into the fields.
        /// </summary>
        public override void ParseBinaryStream(System.IO.BinaryReader reader, int count)
        {
            try
            {
                Brimeto.Types.Globals.UnPack(reader, out this._Residuals_1);
                Brimeto.Types.Globals.UnPack(reader, out this._Residuals_2);
                // Reached only when both reads succeed, so Parsed reports success only for a
                // complete read.
                base.Parsed = Brimeto.Types.ParsedStatus.Parsed;
            }
            catch
            {
                // Any exception sets ParseFailed and is then rethrown unchanged.
                base.Parsed = Brimeto.Types.ParsedStatus.ParseFailed;
                throw;
            }
        }
    }
}
