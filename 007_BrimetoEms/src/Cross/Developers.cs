/*
 * Flag bits identifying the contributors that Code attributes are tagged with. As a [Flags] long,
 * each member is one distinct bit, so several can combine with |, as in a Code attribute naming
 * two contributors. The bits run from 1 up to 1L << 33, beyond the range of int, which is why the
 * base type is long. Only the first seven members carry a Description attribute.
 */
namespace Brimeto.Ems.Cross
{
    using System;

    [Flags]
    [Code(Developers.Peter)]
    public enum Developers : long
    {
        [Description("Dev Alpha, dev_alpha@company.example")]
        Peter = 1,

        [Description("Dev Bravo, dev_bravo@company.example")]
        Jack = 2,

        [Description("Dev Charlie, dev_charlie@company.example")]
        Joshua = 4,

        [Description("Dev Delta, dev_delta@company.example")]
        Ryan = 8,

        [Description("Dev Echo, dev_echo@company.example")]
        Alex = 16,

        [Description("Dev Foxtrot, dev_foxtrot@company.example")]
        Jianlin = 32,

        [Description("Dev Golf, dev_golf@company.example")]
        Wesley = 64,

        Melsatix = 128,

        Richard = 256,

        Null = 512,

        Cyclone = 1024,

        ZePing = 2048,

        Valsavel = 4096,

        Kevin = 8192,

        HH = 16384,

        Drameto = 32768,

        Seldaren = 65536,

        LiuZheng = 131072,

        Ken = 262144,

        Ethan = 524288,

        Yang = 1048576,

        William = 2097152,

        Velnefen = 4194304,

        RenreDex = 8388608,

        Lorrotro = 16777216,

        Kim = 33554432,

        JonayS = 67108864,

        HL = 134217728,

        GuoYang = 268435456,

        GeophyDong = 536870912,

        Dravovik = 1073741824,

        /// <summary>
        /// Written as 1L &lt;&lt; 31 so the shift is done in long; in int the same shift would
        /// yield a negative value.
        /// </summary>
        RentaLio = 1L << 31,

        ServiceAssistedPositioning = 1L << 32,

        ServiceModuleManager = 1L << 33
    }
}
