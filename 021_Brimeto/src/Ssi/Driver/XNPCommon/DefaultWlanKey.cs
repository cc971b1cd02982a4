using Brimeto.Types;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    /// <summary>
    /// The Wi-Fi key an instrument's access point has from the factory, as hex nibbles. The key is
    /// not known from these files, so none is set here and the value stays empty.
    /// </summary>
    internal class DefaultWlanKey
    {
        public TStringA HexNibbleValue { get; } = new TStringA(string.Empty);
    }
}
