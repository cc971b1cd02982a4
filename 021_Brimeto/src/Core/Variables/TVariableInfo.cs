using System;
using System.IO;
using Brimeto.Core.CommonTypes;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace Brimeto.Core.Variables
{
    /// <summary>
    /// Metadata of a stored variable: its category, storage time and checksum.
    /// </summary>
    [Data]
    internal class TVariableInfo : DeviceValueType
    {
        public TVariableInfo()
        {
            category_ = new TU16();
            storageTime_ = new TSyncTime();
            // The checksum starts at an explicit zero, unlike the other fields, which use their
            // default constructors.
            checkSum_ = new TU32(0u);
        }
        
        /// <summary>
        /// The arguments are stored as given, with no check that the checksum matches any data.
        /// </summary>
        public TVariableInfo(TU16 category, TSyncTime storageTime, TU32 checkSum)
        {
            category_ = category;
            storageTime_ = storageTime;
            checkSum_ = checkSum;
        }

        /// <summary>
        /// <para lang="en">
        /// Category the variable belongs to
        /// </para> 
        /// </summary>
        private  TU16  category_;
        /// <summary>
        /// <para lang="en">
        /// The UTC time when the current value was stored, and not when SynchTime was called
        /// If never stored, it is set to (midnight, January 1, 1970)
        /// </para> 
        /// </summary>
        private  TSyncTime  storageTime_;
        /// <summary>
        /// <para lang="en">
        /// Variable value checksum
        /// </para> 
        /// </summary>
        private  TU32  checkSum_;

        /// <summary>
        /// Category the variable belongs to
        /// </summary>
        public  TU16  Category
        {
            get 
            {
                return (TU16)category_; 
            }
            set 
            {
                category_ = value; 
            }
        }

        /// <summary>
        /// The UTC time when the current value was stored, and not when SynchTime was called
        ///  
        ///         If never stored, it is set to (midnight, January 1, 1970)
        /// </summary>
        public  TSyncTime  StorageTime
        {
            get 
            {
                return (TSyncTime)storageTime_; 
            }
            set 
            {
                storageTime_ = value; 
            }
        }

        /// <summary>
        /// Variable value checksum
        /// </summary>
        public  TU32  CheckSum
        {
            get 
            {
                return (TU32)checkSum_; 
            }
            set 
            {
                checkSum_ = value; 
            }
        }

        
        /// <summary>
        /// Type id 0x24, between TVariable (0x23) and TVariableHolder (0x25).
        /// </summary>
        public const ushort TypeId = 0x24;
        
        public override ushort Type_Id
        {
            get { return TypeId; }
        }

        /// <summary>
        /// A constant hash keeps it consistent with Equals over three mutable fields.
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
            // A different runtime type is handed to the base Equals rather than being cast.
            if (obj.GetType() != typeof (TVariableInfo))
                return base.Equals(obj);

            TVariableInfo value = (TVariableInfo) obj;
            if (!this.category_.Equals(value.category_))
                return false;
            // The storage time takes part in equality, so the same data stored at different times
            // compares unequal.
            if (!this.storageTime_.Equals(value.storageTime_))
                return false;
            if (!this.checkSum_.Equals(value.checkSum_))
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
        public static bool operator == (TVariableInfo a, TVariableInfo b)
        {
            // Casting to object avoids recursing into this operator; two nulls compare equal.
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
        public static bool operator != (TVariableInfo a, TVariableInfo b)
        {
            return !(a == b);
        }

        
        /// <summary>
        /// The read order is category, storage time, then checksum, and it must match the device
        /// layout; count is ignored.
        /// </summary>
        public override void ParseBinaryStream(BinaryReader reader, int count)
        {
            try
            {
                Globals.UnPack(reader, out category_);
                Globals.UnPack(reader, out storageTime_);
                Globals.UnPack(reader, out checkSum_);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Status goes to Failed before rethrowing, and fields read before the error keep
                // their new values.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
