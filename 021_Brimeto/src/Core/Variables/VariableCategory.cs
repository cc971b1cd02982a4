/* Generated File. Do not modify. */

namespace Brimeto.Core.Variables
{
    // MetaEnumInternal
    internal enum VariableCategory : ushort
    {
        /// <summary>
        /// Categories 1–64 are single bits; All (65535) sets every bit of the ushort, so it matches
        /// any category mask.
        /// </summary>
        None = 0,
        FactoryCalibration = 1,
        FactoryConfiguration = 2,
        OperationalStatus = 4,
        UserCalibration = 8,
        UserConfiguration = 16,
        Test = 32,
        Constant = 64,
        All = 65535
    }
}
