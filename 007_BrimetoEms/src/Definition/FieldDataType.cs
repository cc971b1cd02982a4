namespace Brimeto.Ems.Definition
{
    using System;
    using Cross;

    [Code(Developers.Peter)]
    public enum FieldDataType : byte
    {

        /// <summary>
        /// The numeric codes must stay fixed; the default 0 is Date.
        /// </summary>
        Date = 0,
        DateTime = 1,
        Double = 2,
        Float = 3,      // 32 bits
        Long = 4,       // long with int 64 length
        Text = 5,
        Short = 6,      // short with int 16 length
        Integer = 7     // int 32
    }
}
