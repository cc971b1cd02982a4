using Brimeto.Xnp.Common.HelpClasses;

namespace Brimeto.Xnp.Common.Models
{
	/// <summary>
	/// Status log text interface
	/// </summary> 
	internal interface ILogModel
	{
		/// <summary>
		/// Gets or sets status string
		/// </summary>
		LogMessage StatusString { get; set; }

		/// <summary>
		/// Gets or sets log message of last xnp transport command sent
		/// </summary>
		LogMessage LogString { get; set; }
	}
}
