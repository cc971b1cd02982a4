using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Metadata
{
	/// <summary>
	/// Base of the metadata stores; TKeys names the store's keys.
	/// </summary>
	[Code(Developers.Peter)]
	public class Metadata<TKeys>
	{
		public Metadata(TKeys keys)
		{
			Keys = keys;
		}

		public TKeys Keys { get; private set; }
	}
}
