/*
 * Pans the map and picks features in one tool. A drag moves the map centre. A touch that stays
 * within a small threshold, scaled by screen density, selects features when the finger lifts.
 * Touch down records the start point and the current viewport. Each move recomputes the centre
 * from that saved viewport so the map follows the finger. On release without movement, the map is
 * queried around the point. Found ids go to OnSelected and, if commands were given, a command menu
 * is shown at the point. Picking a command publishes FeatureSelected with that command and the
 * ids.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Maps.Layers;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Maps.Decorations;

namespace Brimeto.Ems.Maps.Tools
{
	[Code(Developers.Peter)]
	public class PanSelectTool : BaseTool
	{
		/// <summary>
		/// Distance beyond which a touch counts as a drag, in device pixels: 6 at density 1, 12 at
		/// density 2.
		/// </summary>
		private readonly float MoveThreshold;
		private ViewPort _preView;

		private float _startX;
		private float _startY;

		public event ProtectedEventHandler<string, List<int>> FeatureSelected;

		public event Action<Coordinate, List<int>> OnSelected;

		private DcMenus dcOptions;

		private List<int> ids;

		private bool _moved;

		///<summary>Selection can include multiple features around the selection point. All features will be part of FeatureSelected pipeline event </summary>
		public bool SelectMultiple { get; set; }

		private float selectedMargin;
		///<summary>Margin size (screen pixels) around the actual selected coordinate </summary>
		public float SelectMargin
		{
			get
			{
				return selectedMargin;
			}
			set
			{
				// The value is stored already multiplied by density, so setting 5 on density 2
				// reads back as 10.
				selectedMargin = mapView.Density * value;
			}
		}

		public PanSelectTool(IMapView mapview, string[] commands = null)
			: base(mapview)
		{
			selectedMargin = mapview.Density * 8f;

			MoveThreshold = mapview.Density * 6f;

			if (commands != null && commands.Length > 0)
			{
				dcOptions = new DcMenus(0, 0, commands,
					cmd =>
					{
						// ids holds the latest selection result; every touch down resets it to
						// null.
						ProtectedEventHandlerHelper.Publish(FeatureSelected, cmd, ids);
					}, 40
				);
				dcOptions.CanBeCleared = false;
				mapView.AddDecoration(dcOptions);
			}
		}

		public override void OnTouchDown(TouchEventArgs arg)
		{
			base.OnTouchDown(arg);
			Down = true;
			_startX = arg.X;
			_startY = arg.Y;
			_preView = mapView.CurrentView;
			_moved = false;
			ids = null;
		}

		public override void OnTouchMove(TouchEventArgs arg)
		{
			base.OnTouchMove(arg);

			if (Math.Abs(arg.X - _startX) >= MoveThreshold || Math.Abs(arg.Y - _startY) >= MoveThreshold)
				_moved = true;

			if (mapView.CanPan && Down && _preView != null)
			{
				// The move is measured against _preView, the view saved at touch down. Dragging 30
				// pixels right converts screen x = width/2 − 30 into that view, so the new centre
				// lies left of the old one and the map shifts right with the finger.
				float x = mapView.CurrentWidth / 2f + _startX - arg.X;
				float y = mapView.CurrentHeight / 2f + _startY - arg.Y;
				double lon;
				double lat;
				FromScreenToLL(_preView, x, y, out lon, out lat);
				mapView.Center = new Coordinate(lat, lon);
			}
		}

		public override void OnTouchUp(TouchEventArgs arg)
		{
			base.OnTouchUp(arg);
			Down = false;

			if (!_moved)
			{
				double viewX, viewY;
				FromScreenToView(mapView.CurrentView, arg.X, arg.Y, out viewX, out viewY);
				double lon;
				double lat;
				mapView.Map.Projection.ToGeo(viewX, viewY, out lon, out lat);

				double[] left_right_X, bot_top_Y;
				// The margin on both sides gives a square 2 × SelectMargin pixels wide. Its
				// corners are converted to view space to form the selection envelope.
				FromScreenToView(mapView.CurrentView,
					new[] { arg.X - SelectMargin, arg.X + SelectMargin },
					new[] { arg.Y - SelectMargin, arg.Y + SelectMargin },
					out left_right_X, out bot_top_Y
				);

				ids = mapView.Map.Select(viewX, viewY,
					new EnvelopeD(left_right_X, bot_top_Y),
					SelectMultiple
					);

				if (ids.Count > 0)
				{
					if (OnSelected != null) OnSelected(new Coordinate(lat, lon), ids);

					if (dcOptions != null)
					{
						double x;
						double y;
						FromScreenToView(mapView.CurrentView, arg.X, arg.Y, out x, out y);
						dcOptions.MoveTo(x, y);
						dcOptions.Show();
					}
				}
			}
		}
	}
}
