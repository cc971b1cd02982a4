/*
 * Base class for touch-driven map tools. It holds the map view a tool acts on and converts screen
 * pixels into view coordinates or longitude/latitude through a given viewport. Its touch, undo,
 * redo and finish hooks do nothing, and subclasses override them. The one default behaviour is on
 * double tap: if the view allows zooming, it zooms on the touched point, animated when the view
 * can animate. Subclasses call the conversion helpers from their touch handlers.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Decorations;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Tools
{
	[Code(Developers.Peter)]
	public abstract class BaseTool
	{
		/// <summary>
		/// Subclasses set this while a finger is down and read it during moves.
		/// </summary>
		public bool Down { get; set; }

		protected readonly IMapView mapView;

		public BaseTool(IMapView mapView)
		{
			Requires.NotNull(mapView,"mapView");

			this.mapView = mapView;
		}

		protected void FromScreenToView(ViewPort view, float pixelX, float pixelY, out double viewX, out double viewY)
		{
			// With no viewport both outputs are zero and no conversion is made.
			if (view == null)
			{
				viewX = 0;
				viewY = 0;
				return;
			}
			view.CreateFromViewPort(mapView.CurrentWidth, mapView.CurrentHeight).Apply(pixelX, pixelY, out viewX, out viewY);
		}

		/// <summary>
		/// Both output arrays are allocated before the null check, so a null view yields
		/// zero-filled arrays. The viewport matrix is built once and applied to each index of
		/// pixelsX, which pixelsY must match in length.
		/// </summary>
		protected void FromScreenToView(ViewPort view, float[] pixelsX, float[] pixelsY, out double[] viewsX, out double[] viewsY)
		{
			viewsX = new double[pixelsX.Length];
			viewsY = new double[pixelsY.Length];

			if (view == null) return;

			var m = view.CreateFromViewPort(mapView.CurrentWidth, mapView.CurrentHeight);
			for (int i = 0; i < pixelsX.Length; i++)
			{
				m.Apply(pixelsX[i], pixelsY[i], out viewsX[i], out viewsY[i]);
			}
		}

		/// <summary>
		/// Maps the pixel into view space, then projects each axis to geographic degrees. There is
		/// no null check, so view must be set.
		/// </summary>
		protected void FromScreenToLL(ViewPort view, float pixelX, float pixelY, out double lon, out double lat)
		{
			view.CreateFromViewPort(mapView.CurrentWidth, mapView.CurrentHeight).Apply(pixelX, pixelY, out lon, out lat);
			lon = mapView.Map.Projection.ToGeoX(lon);
			lat = mapView.Map.Projection.ToGeoY(lat);
		}

		protected void FromScreenToLL(ViewPort view, float[] pixelsX, float[] pixelsY, out double[] lons, out double[] lats)
		{
			lons = new double[pixelsX.Length];
			lats = new double[pixelsY.Length];
			var m = view.CreateFromViewPort(mapView.CurrentWidth, mapView.CurrentHeight);
			for (int i = 0; i < pixelsX.Length; i++)
			{
				m.Apply(pixelsX[i], pixelsY[i], out lons[i], out lats[i]);
				lons[i] = mapView.Map.Projection.ToGeoX(lons[i]);
				lats[i] = mapView.Map.Projection.ToGeoY(lats[i]);
			}
		}

		public virtual void OnTouchDown(TouchEventArgs arg)
		{
		}

		public virtual void OnTouchMove(TouchEventArgs arg)
		{
		}

		public virtual void OnTouchUp(TouchEventArgs arg)
		{
		}

		public virtual void OnDoubleTap(TouchEventArgs arg)
		{
			if (mapView.CanZoom)
			{
				if (mapView.CanAnimate)
				{
					MapViewCalc.ZoomTo(mapView, arg.X, arg.Y);
				}
				else
				{
					MapViewCalc.ZoomAt(mapView, arg.X, arg.Y);
				}
			}
		}

		public virtual void Undo()
		{
		}

		public virtual void Redo()
		{
		}

		public virtual void Finish()
		{
		}
	}
}
