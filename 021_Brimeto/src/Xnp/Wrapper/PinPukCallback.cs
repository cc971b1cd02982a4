using Brimeto.Core.SupervisorManagement;

namespace Brimeto.Xnp.Wrapper
{
	/// <summary>
	/// Defines the delegate for callback function which returns the pin or puk code.
	/// </summary>
	/// <param name="pinPukStatus">The current pin/puk status.</param>
	/// <param name="triesRemaining">The number of tries remaining.</param>
	internal delegate string PinPukCallback(PinPukStatus pinPukStatus, byte triesRemaining);
}
