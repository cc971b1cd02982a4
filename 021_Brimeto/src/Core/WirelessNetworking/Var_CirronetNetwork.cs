using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Stored device variable holding the radio network number and lockout key; it is identified by
    /// variable id 0xFD06 on interface 253.
    /// </summary>
    [Variable]
    class Var_CirronetNetwork : VariableType
    {
        public Var_CirronetNetwork()
        {
            networkNumber_ = new TS8();
            lockoutKey_ = new TU8();
        }

        /// <summary>
        /// Both arguments are kept as given, not copied, so later changes made through them show up
        /// here.
        /// </summary>
        public Var_CirronetNetwork(TS8 networkNumber, TU8 lockoutKey)
        {
            networkNumber_ = networkNumber;
            lockoutKey_ = lockoutKey;
        }

        private  TS8  networkNumber_;
        private  TU8  lockoutKey_;

        public  TS8  NetworkNumber
        {
            get 
            {
                return (TS8)networkNumber_; 
            }
            set 
            {
                networkNumber_ = value; 
            }
        }

        public  TU8  LockoutKey
        {
            get 
            {
                return (TU8)lockoutKey_; 
            }
            set 
            {
                lockoutKey_ = value; 
            }
        }

        /// <summary>
        /// The id written to the device; changing it makes this type miss variables already stored
        /// under 0xFD06.
        /// </summary>
        public const ushort VariableId = 0xFD06;
        
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            get { return 0x10; }
        }

        /// <summary>
        /// <para lang="en">
        /// Returns the function/interface ID of the device to use for this variable
        /// </para> 
        /// <para lang="pl">
        /// Zwraca identyfikator interfejsu używanego urządzenia dla tej zmiennej
        /// </para> 
        /// </summary>
        public override byte Func_InterfaceId
        {
            get { return 253; }
        }

        /// <summary>
        /// Every instance returns the same hash, so Equals can compare fields without breaking
        /// hashing rules, but hashed collections of these fall back to linear search.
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
            // Objects of another type, including subclasses, go to the base comparison instead of
            // being cast, so the cast below cannot fail.
            if (obj.GetType() != typeof (Var_CirronetNetwork))
                return base.Equals(obj);

            Var_CirronetNetwork value = (Var_CirronetNetwork) obj;
            // Fields are compared in declaration order and the first mismatch ends the comparison.
            if (!this.networkNumber_.Equals(value.networkNumber_))
                return false;
            if (!this.lockoutKey_.Equals(value.lockoutKey_))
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
        public static bool operator == (Var_CirronetNetwork a, Var_CirronetNetwork b)
        {
            // The casts to object avoid calling this operator recursively; two nulls are equal,
            // and one null against a non-null is not.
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
        public static bool operator != (Var_CirronetNetwork a, Var_CirronetNetwork b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The network number is written before the lockout key, and ParseBinaryStream
                // reads them in that same order; both sides must change together.
                networkNumber_.ToBinaryStream(writer);
                lockoutKey_.ToBinaryStream(writer);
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
                // The count argument is not used; each field reads its own fixed size from the
                // stream.
                Globals.UnPack(reader, out networkNumber_);
                Globals.UnPack(reader, out lockoutKey_);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                // Failed is recorded before the exception is rethrown, so callers can tell a
                // partial read, where the fields may already be overwritten, from a complete one.
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
