/*
 * Message box contract whose Show returns the MessageBoxResult; the one-argument overload takes
 * neither caption nor button set.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Platform
{
    [Code(Developers.Peter)]
    public enum MessageBoxButton : byte
    {
        /// <summary>
        /// OK is 0, so a default MessageBoxButton value offers a single OK button.
        /// </summary>
        OK = 0,
        OKCancel,
        YesNo,
        YesNoCancel
    }
    [Code(Developers.Peter)]
    public enum MessageBoxResult : byte
    {
        /// <summary>
        /// Cancel is 0, so a default MessageBoxResult reads as Cancel, not None.
        /// </summary>
        Cancel = 0,
        No,
        None,
        OK,
        Yes
    }
    [Code(Developers.Peter)]
    public interface IMessageBox
    {
        MessageBoxResult Show(string messageBoxText);
        MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button);
    }
}
