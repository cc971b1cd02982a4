using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace Brimeto.Core.Variables
{
    /// <summary>
    /// Pairs a variable's metadata with the variable itself; the info always comes first on the
    /// wire.
    /// </summary>
    [Data]
    internal class TVariableHolder : DeviceValueType
    {
        public TVariableHolder()
        {
            varInfo_ = new TVariableInfo();
            var_ = new TVariable();
        }
        
        /// <summary>
        /// Both parts are kept by reference; a null passed here makes Equals and ToBinaryStream
        /// throw.
        /// </summary>
        public TVariableHolder(TVariableInfo varInfo, TVariable var)
        {
            varInfo_ = varInfo;
            var_ = var;
        }

        private  TVariableInfo  varInfo_;
        private  TVariable  var_;

        public  TVariableInfo  VarInfo
        {
            get 
            {
                return (TVariableInfo)varInfo_; 
            }
            set 
            {
                varInfo_ = value; 
            }
        }

        public  TVariable  Var
        {
            get 
            {
                return (TVariable)var_; 
            }
            set 
            {
                var_ = value; 
            }
        }

        
        /// <summary>
        /// Type id 0x25, following the ids of its two parts.
        /// </summary>
        public const ushort TypeId = 0x25;
        
        public override ushort Type_Id
        {
            get { return TypeId; }
        }

        /// <summary>
        /// The same constant hash as its parts, in line with the field-wise Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
        /// <summary>
        /// <para lang="en">
        /// Evaluates if the specified object is equal to the current object.
        /// </para> 
        /// 
        /// <para lang="pl">
        /// Porównywanie z innym obiektem.
        /// </para> 
        /// </summary>
        /// <param name="obj"><para lang="en">The object to compare with the current object.</para><para lang="pl">Obiekt do porównania z bieżącym obiektem.</para></param>
        /// <returns><para lang="en">
        /// <see langword="true" /> if the specified <see cref="System.Object" /> is equal to the current <see cref="System.Object" />; otherwise, <see langword="false" />.
        /// </para> 
        /// 
        /// <para lang="pl">
        /// <see langword="true" /> jeśli podane obiekty są identyczne; <see langword="false" /> w przeciwnym przypadku.
        /// </para> </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof (TVariableHolder))
                return base.Equals(obj);

            TVariableHolder value = (TVariableHolder) obj;
            // Info is compared before the variable, so a differing checksum or time ends the
            // comparison without comparing the data blob.
            if (!this.varInfo_.Equals(value.varInfo_))
                return false;
            if (!this.var_.Equals(value.var_))
                return false;

            return true;
        }
        
        /// <summary>
        /// <para lang="en">
        /// Equality operator
        /// </para> 
        /// 
        /// <para lang="pl">
        /// Operator równości
        /// </para> 
        /// </summary>
        /// <param name="a"><para lang="en">Left object.</para> <para lang="pl">Obiekt lewy.</para> </param>
        /// <param name="b"><para lang="en">Right object.</para> <para lang="pl">Obiekt prawy.</para> </param>
        /// <returns><para lang="en">
        /// Returns <see langword="true" /> if to objects are eqal; <see langword="false" /> otherwise.
        /// </para> 
        /// 
        /// <para lang="pl">
        /// Zwraca <see langword="true" /> jeśli podane obiekty są identyczne; <see langword="false" /> w przeciwnym przypadku.
        /// </para> </returns>
        public static bool operator == (TVariableHolder a, TVariableHolder b)
        {
            if (((object) a == null) && ((object) b == null))
                return true;
            if (((object) a == null) || ((object) b == null))
                return false;
            return a.Equals(b);
        }
        /// <summary>
        /// <para lang="en">
        /// Unequality operator
        /// </para> 
        /// 
        /// <para lang="pl">
        /// Operator nierówności
        /// </para> 
        /// </summary>
        /// <param name="a"><para lang="en">Left object.</para> <para lang="pl">Obiekt lewy.</para> </param>
        /// <param name="b"><para lang="en">Right object.</para> <para lang="pl">Obiekt prawy.</para> </param>
        /// <returns><para lang="en">
        /// Returns <see langword="true" /> if to objects are not eqal; <see langword="false" /> otherwise.
        /// </para> 
        /// 
        /// <para lang="pl">
        /// Zwraca <see langword="true" /> jeśli podane obiekty nie są identyczne; <see langword="false" /> w przeciwnym przypadku.
        /// </para> </returns>
        public static bool operator != (TVariableHolder a, TVariableHolder b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // Info is written before the variable, which is the order ParseBinaryStream
                // expects when reading.
                varInfo_.ToBinaryStream(writer);
                var_.ToBinaryStream(writer);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                // Each part unpacks itself with its own reader; count is not passed on or checked.
                Globals.UnPack(reader, out varInfo_);
                Globals.UnPack(reader, out var_);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is set before rethrowing; a part that was already unpacked stays
                // replaced.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
