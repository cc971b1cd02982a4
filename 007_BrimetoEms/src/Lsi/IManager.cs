/*
 * Base contract: each manager exposes a settable Tag object and a read-only Uid string.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public interface IManager
    {
        #region Tag
        object Tag { get; set; }
        #endregion

        #region Uid
        string Uid { get; }
        #endregion
    }
}
