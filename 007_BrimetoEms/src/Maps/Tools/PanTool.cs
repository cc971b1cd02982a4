/*
 * Drag-only tool that moves the map centre with the finger while panning is allowed, then queues a
 * redraw on release.
 */
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Layers;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Tools
{
	[Code(Developers.Peter)]
	public class PanTool : BaseTool
	{
		private ViewPort _preView;

		private float _startX;
		private float _startY;

		public PanTool(IMapView mapview)
			: base(mapview)
		{
		}

		public override void OnTouchDown(TouchEventArgs arg)
		{
			base.OnTouchDown(arg);
			if (mapView.CanPan)
			{
				_startX = arg.X;
				_startY = arg.Y;
				Down = true;
				// Moves are converted against this saved viewport, not the view that earlier moves
				// have already changed.
				_preView = mapView.CurrentView;
			}
		}

		public override void OnTouchMove(TouchEventArgs arg)
		{
			base.OnTouchMove(arg);

			if (mapView.CanPan && Down && _preView != null)
			{
				float x = mapView.CurrentWidth / 2f + _startX - arg.X;
				float y = mapView.CurrentHeight / 2f + _startY - arg.Y;
				double lon ;
				double lat ;
				FromScreenToLL(_preView, x, y, out lon, out lat);
				mapView.Center = new Coordinate(lat, lon);
			}
		}

		public override void OnTouchUp(TouchEventArgs arg)
		{
			base.OnTouchUp(arg);

			// Down is cleared and a redraw queued only when panning is allowed, matching the guard
			// on touch down.
			if (mapView.CanPan)
			{
				Down = false;
				mapView.QueueInvalidate();
			}
		}
	}
}
