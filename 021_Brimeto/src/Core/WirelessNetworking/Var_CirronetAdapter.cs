using System;
using System.IO;
using Brimeto.Types;
using Brimeto.Types.Devices;


namespace Brimeto.Core.WirelessNetworking
{
    /// <summary>
    /// Stored device variable holding the port name of the radio adapter, under variable id 0xFD07
    /// on interface 253.
    /// </summary>
    [Variable]
    class Var_CirronetAdapter : VariableType
    {
        public Var_CirronetAdapter()
        {
            comPortName_ = new TStringW();
        }

        /// <summary>
        /// The given string object is kept by reference, not copied.
        /// </summary>
        public Var_CirronetAdapter(TStringW comPortName)
        {
            comPortName_ = comPortName;
        }

        private  TStringW  comPortName_;

        public  TStringW  ComPortName
        {
            get 
            {
                return (TStringW)comPortName_; 
            }
            set 
            {
                comPortName_ = value; 
            }
        }

        /// <summary>
        /// Sits next to 0xFD06 on the same interface; it must stay unique among the variables on
        /// interface 253.
        /// </summary>
        public const ushort VariableId = 0xFD07;
        
        public override ushort Variable_Id
        {
            get { return VariableId; }
        }

        public override ushort Category
        {
            // Category 0x02, unlike 0x10 for the network variable, so the two are stored in
            // different categories.
            get { return 0x02; }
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
        /// A constant hash keeps the field-based Equals consistent with hashing.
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
            // A subclass or unrelated type is compared by the base rule, never by port name.
            if (obj.GetType() != typeof (Var_CirronetAdapter))
                return base.Equals(obj);

            Var_CirronetAdapter value = (Var_CirronetAdapter) obj;
            if (!this.comPortName_.Equals(value.comPortName_))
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
        public static bool operator == (Var_CirronetAdapter a, Var_CirronetAdapter b)
        {
            // The object casts stop this operator from calling itself; null equals only null.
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
        public static bool operator != (Var_CirronetAdapter a, Var_CirronetAdapter b)
        {
            return !(a == b);
        }

        public override void ToBinaryStream(BinaryWriter writer)
        {
            try
            {
                // The whole serialized form is the port name alone, so the reader below must read
                // exactly one wide string.
                comPortName_.ToBinaryStream(writer);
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
                // A read failure leaves Parsed set to Failed, and the exception still reaches the
                // caller.
                Globals.UnPack(reader, out comPortName_);
                Parsed = ParsedStatus.Complete;
            }
            catch (Exception)
            {
                Parsed = ParsedStatus.Failed;
                throw;
            }
        }
    }
}
