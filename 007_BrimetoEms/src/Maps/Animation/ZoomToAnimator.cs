/*
 * Moves zoom, latitude and longitude together toward target values, reporting each intermediate
 * triple through a required callback. The constructor keeps the start values and their deltas, and
 * the base timer calls DoAnimation with frame indexes 1 to times. Each frame passes index / times
 * through an ease cubic Bézier curve and applies the resulting value to all three deltas. When the
 * base stops, the optional stopped callback runs.
 */
namespace Brimeto.Ems.Maps.Animation
{
	using System;

	using Brimeto.Ems.Algorithms;
	using Brimeto.Ems.Cross;

	/**
	 * 经度、纬度、缩放级别同时调整的动画<br>
	 * 1、经度、纬度、缩放级别按照算法负责的时间间隔，自动调整到终结值，停止动画。<br>
	 * 2、动画总时长固定。动画分该段，各段间隔的时间固定。按照经度、纬度、缩放级别的调整差额，会参考算法确定负责的每段的调整幅度。<br>
	 */
	[Code(Developers.Peter)]
    internal class ZoomToAnimator : BaseAnimator
    {
         //float zoom, double lat, double lon
        readonly System.Action<float, double, double> Changed;
		readonly Action stopped;

        readonly float startZoom;
		readonly float deltaZoom;

        readonly double startLat;
		readonly double startLon;

		readonly double deltaLat;
		readonly double deltaLon;

        readonly int times;

        readonly CubicBezier cb;
        public ZoomToAnimator(
			int times, 
			int totalMilliSeconds, 
			float startZoom, 
			float endZoom,
			double startLat, 
			double endLat, 
			double startLon, 
			double endLon,
			System.Action<float, double, double> Changed,
			System.Action stopped)
			: base(times, totalMilliSeconds)
        {
            Requires.NotNull(Changed, "Changed");
			this.stopped = stopped;
            this.times = times;
            this.cb = CubicBezier.CreateEase();
			this.Changed = Changed;
            this.startZoom = startZoom;
            this.startLat = startLat;
            this.startLon = startLon;
            // Deltas are kept instead of end values so each frame is simply start + delta * v.
            this.deltaZoom = endZoom - startZoom;
            this.deltaLat = endLat - startLat;
            this.deltaLon = endLon - startLon;
            
        }

		protected override void Stopped()
		{
			// stopped is optional; only Changed is checked for null.
			if (this.stopped != null)
				this.stopped();
			base.Stopped();
		}

        protected override void DoAnimation(int index)
        {
            // x runs from 1/times up to exactly 1 on the last frame, for example 0.5 on frame 5 of
            // 10; one eased value v scales all three deltas so they move in step.
            var v = this.cb.ComputeY((double)index / this.times, 0.01);
            this.Changed((float)(this.startZoom + this.deltaZoom * v),
                              this.startLat + this.deltaLat * v,
                              this.startLon + this.deltaLon * v);
        }
    }
}
