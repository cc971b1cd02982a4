/*
 * Picks features as soon as a finger touches the map. The touch point and a small box around it
 * are converted to view coordinates and passed to the map's selection. If anything is found, a
 * command menu is moved to the point and shown when the finger lifts. Choosing a command publishes
 * FeatureSelected with that command and the selected ids.
 */
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Maps.Decorations;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Tools
{
	[Code(Developers.Peter)]
	public class SelectTool : BaseTool
	{
		private bool selected = false;

		/// <summary>
		/// This margin is in raw pixels and is not scaled by density, so the search box is 4 pixels
		/// wide on any screen.
		/// </summary>
		private const float SelectMargin = 2f;

		public ProtectedEventHandler<string, List<int>> FeatureSelected;

		private DcMenus dcOptions;

		private List<int> ids;

		protected bool _multipleSelect;

		public SelectTool(IMapView mapview, string[] commands)
			: base(mapview)
		{
			dcOptions = new DcMenus(0, 0, commands,
				cmd =>
				{
					ProtectedEventHandlerHelper.Publish(FeatureSelected, cmd, ids);
				}, 40
				);

			mapView.AddDecoration(dcOptions);
		}

		public override void OnTouchDown(TouchEventArgs arg)
		{
			base.OnTouchDown(arg);

			selected = false;
			ids = null;

			double x;
			double y;
			FromScreenToView(mapView.CurrentView, arg.X, arg.Y, out x, out y);
			double[] tLeftX, bRightX;
			FromScreenToView(mapView.CurrentView,
				new[] {arg.X - SelectMargin, arg.X + SelectMargin},
				new[] {arg.Y - SelectMargin, arg.Y + SelectMargin},
				out tLeftX, out bRightX
				);
			ids = mapView.Map.Select(x, y,
				new EnvelopeD(tLeftX, bRightX),
				_multipleSelect
				);
			if (ids.Count > 0)
			{
				selected = true;
				double xx;
				double yy;
				FromScreenToView(mapView.CurrentView, arg.X, arg.Y, out xx, out yy);
				dcOptions.MoveTo(xx, yy);
			}
			else
			{
				// An empty result is stored as null, so a command chosen afterwards publishes null
				// ids.
				ids = null;
			}
		}

		public override void OnTouchMove(TouchEventArgs arg)
		{
			base.OnTouchMove(arg);
		}

		public override void OnTouchUp(TouchEventArgs arg)
		{
			base.OnTouchUp(arg);

			if (selected)
			{
				dcOptions.Show();
			}
		}
	}
}
