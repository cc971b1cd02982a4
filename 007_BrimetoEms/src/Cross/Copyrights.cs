namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// Each member's notice text is held in its Description attribute.
    /// </summary>
    [Code(Developers.Peter)]
    public enum Copyrights : byte
    {
        [Description("Copyright © 2014, Brimeto Corp.")]
        Brimeto,

        [Description("Copyright © 2014, Sample Regional Office Co., Ltd.")]
        EMS,

        [Description("None Copyright")]
        None
    }
}
