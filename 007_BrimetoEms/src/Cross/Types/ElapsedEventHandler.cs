/*
 * Internal handler signature that takes a sender and an ElapsedEventArgs.
 */
namespace Brimeto.Ems.Cross.Types
{
    [Code(Developers.Peter)]
    internal delegate void ElapsedEventHandler(object sender, ElapsedEventArgs e);
}
