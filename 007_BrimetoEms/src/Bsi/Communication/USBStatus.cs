/*
 * Byte enumeration for a USB event, where Insert is 0 and Remove is 1.
 */
namespace Brimeto.Ems.Bsi.Communication
{
    public enum USBStatus : byte
    {
        Insert = 0, Remove
    }
}
