namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// A flags enum, so values combine; for example 1 | 8 = 9 marks two developers.
    /// </summary>
    [Flags]
    [Code(Developers.Peter)]
    public enum Developers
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
        Wesley = 64
    }
}
