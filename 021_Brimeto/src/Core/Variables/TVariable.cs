using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace Brimeto.Core.Variables
{
    /// <summary>
    /// A device variable as read back: the interface it came from, its id, and its raw data as a
    /// blob for the caller to decode by id.
    /// </summary>
    [Data]
    internal class TVariable : DeviceValueType
    {
        public TVariable()
        {
            interfaceId_ = new TU8();
            id_ = new TU16();
            data_ = new TBlob();
        }
        
        /// <summary>
        /// The arguments are kept by reference, so two holders built from the same objects share
        /// them.
        /// </summary>
        public TVariable(TU8 interfaceId, TU16 id, TBlob data)
        {
            interfaceId_ = interfaceId;
            id_ = id;
            data_ = data;
        }

        /// <summary>
        /// <para lang="en">
        /// Interface id that was used to get this variable
        /// </para> 
        /// </summary>
        private  TU8  interfaceId_;
        /// <summary>
        /// <para lang="en">
        /// The requested variable Id
        /// </para> 
        /// </summary>
        private  TU16  id_;
        /// <summary>
        /// <para lang="en">
        /// Variable data as Blob
        /// </para> 
        /// </summary>
        private  TBlob  data_;

        /// <summary>
        /// Interface id that was used to get this variable
        /// </summary>
        public  TU8  InterfaceId
        {
            get 
            {
                return (TU8)interfaceId_; 
            }
            set 
            {
                interfaceId_ = value; 
            }
        }

        /// <summary>
        /// The requested variable Id
        /// </summary>
        public  TU16  Id
        {
            get 
            {
                return (TU16)id_; 
            }
            set 
            {
                id_ = value; 
            }
        }

        /// <summary>
        /// Variable data as Blob
        /// </summary>
        public  TBlob  Data
        {
            get 
            {
                return (TBlob)data_; 
            }
            set 
            {
                data_ = value; 
            }
        }

        
        /// <summary>
        /// Type id 0x23; TVariableInfo and TVariableHolder use 0x24 and 0x25, so each value is
        /// distinct.
        /// </summary>
        public const ushort TypeId = 0x23;
        
        public override ushort Type_Id
        {
            get { return TypeId; }
        }

        /// <summary>
        /// The hash is always 0, which fits the field-wise Equals but puts every instance in one
        /// hash bucket.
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
            // Only an exact TVariable is compared field by field; any other type goes to the base
            // comparison.
            if (obj.GetType() != typeof (TVariable))
                return base.Equals(obj);

            TVariable value = (TVariable) obj;
            if (!this.interfaceId_.Equals(value.interfaceId_))
                return false;
            if (!this.id_.Equals(value.id_))
                return false;
            // Comparing the data last means the cheap id checks reject most mismatches before the
            // blob is compared.
            if (!this.data_.Equals(value.data_))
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
        public static bool operator == (TVariable a, TVariable b)
        {
            // The object casts bypass this overload so that null checks do not recurse.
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
        public static bool operator != (TVariable a, TVariable b)
        {
            return !(a == b);
        }

        
        /// <summary>
        /// Fields are read in the order interface id, id, then data; count is not used here.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out interfaceId_);
                Globals.UnPack(reader, out id_);
                Globals.UnPack(reader, out data_);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Marks the object as failed, while fields unpacked before the error keep their
                // new values.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
