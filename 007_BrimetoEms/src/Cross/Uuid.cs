namespace Brimeto.Ems.Cross
{
    using System;

    /// <summary>
    /// New unique ids as 32 hex digits.
    /// </summary>
    [Code(Developers.Peter)]
    public static class Uuid
    {
        public static string NewUuid()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
