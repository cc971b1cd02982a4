/*
 * Carries a touch position in screen pixels, fixed when it is constructed, to the tool handlers.
 */
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Layers;


namespace Brimeto.Ems.Maps.Tools
{
	[Code(Developers.Peter)]
	public class TouchEventArgs
	{
		public float X { get; private set; }
		public float Y { get; private set; }

		public TouchEventArgs(float x, float y)
		{
			X = x;
			Y = y;
		}
	}
}
