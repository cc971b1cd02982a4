/*
 * Draws a square sky plot: an outer circle, twelve labelled spokes every 30° measured clockwise
 * from the top, an inner circle for the elevation mask, and one labelled disc per satellite placed
 * by elevation and azimuth. The constructor builds all paints once, and OnMeasure sets ImageWidth
 * to the smaller side, which recomputes every diameter that OnDraw uses. The ElevMask, Satellites
 * and SatelliteTracked setters each call Invalidate to trigger a redraw. Attach and detach toggle
 * a flag that makes every setter drop its value while the view is off the window.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using App.Droid.Methods;
using App.Droid.Utils;
using Android.Support.V4.Content;
using System;
using System.Collections.Generic;
using System.Globalization;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Cross;

namespace App.Droid.CustomViews
{
    public class SkyPlotImage : View
    {
        /// <summary>
        /// Android context.
        /// </summary>
        private Context context;

        /// <summary>
        /// The canvas of drawing.
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// The paint of plot circle.
        /// </summary>
        private Paint paintPlotCircle;

        /// <summary>
        /// The paint of elevation mask circle.
        /// </summary>
        private Paint paintElevMaskCircle;

        /// <summary>
        /// The paint of GPS.
        /// </summary>
        private Paint paintGPS;

        /// <summary>
        /// The paint of Glonass.
        /// </summary>
        private Paint paintGlonass;

        /// <summary>
        /// The paint of Beidou.
        /// </summary>
        private Paint paintBeidou;

        /// <summary>
        /// The paint of Galileo.
        /// </summary>
        private Paint paintGalileo;

        /// <summary>
        /// The paint of QZSS.
        /// </summary>
        private Paint paintQZSS;

        /// <summary>
        /// The paint of IRNSS.
        /// </summary>
        private Paint paintIRNSS;

        /// <summary>
        /// The paint of SBAS.
        /// </summary>
        private Paint paintSBAS;

        /// <summary>
        /// The paint of satellite below the elevation mask.
        /// </summary>
        private Paint paintSatelliteExceed;

        /// <summary>
        /// The paint of unused satellite / satellite which is not used.
        /// </summary>
        private Paint paintSatelliteUnused;

        /// <summary>
        /// The paint of satellite text.
        /// </summary>
        private Paint paintTextSatellite;

        /// <summary>
        /// The paint of angle text.
        /// </summary>
        private Paint paintTextAngle;

        /// <summary>
        /// The paint of stroke.
        /// </summary>
        private Paint paintStroke;

        /// <summary>
        /// The paint of line.
        /// </summary>
        private Paint paintLine;

        /// <summary>
        /// Indicating the local virtical angle (90°).
        /// </summary>
        private float virtical = 90.0f;

        /// <summary>
        /// The diameter of plot circle.
        /// </summary>
        private float plotCircleDiameter;

        /// <summary>
        /// The diameter of elevation mask circle.
        /// </summary>
        private float elevMaskCircleDiameter;

        /// <summary>
        /// The diameter of satellite.
        /// </summary>
        private float satelliteDiameter;

        /// <summary>
        /// The display level of device.
        /// </summary>
        private DisplayLevel level = DisplayLevel.Normal;

        /// <summary>
        /// The image width.
        /// </summary>
        private float imageWidth = 300;

        /// <summary>
        /// The elevation mask radius.
        /// </summary>
        private float elevMask = 20;

        /// <summary>
        /// The satellites.
        /// </summary>
        private List<SatelliteDetails> satellites = new List<SatelliteDetails>();

        /// <summary>
        /// Whether closing display is needed if it tracked.
        /// </summary>
        private Dictionary<string, bool> satelliteTracked = new Dictionary<string, bool>();

        /// <summary>
        /// Indicates whether the view is disposed.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        protected SkyPlotImage(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        public SkyPlotImage(Android.Content.Context context) : this(context, null)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        public SkyPlotImage(Android.Content.Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        /// <param name="defStyle">Defined style.</param>
        public SkyPlotImage(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // The context must be stored before Initialize runs, because InstanceSatellite
            // resolves colour resource ids through it.
            this.context = context;

            Initialize();
        }

        /// <summary>
        /// Method to initialize.
        /// </summary>
        private void Initialize()
        {
            // The display level is computed first because both text paints size their fonts from
            // it; moving this line later would size the text for the default Normal level.
            level = BaseLayoutMethods.GetDisplayLevel(context.Resources.Configuration.ScreenLayout, context.Resources.DisplayMetrics);

            // These diameters come from the default imageWidth of 300: plot 240, satellite 20 and
            // mask circle 186.67 for a mask of 20. OnMeasure replaces them with values for the
            // real size before the first draw.
            SetCircleDiameter();

            // Circle paints take a Color value directly, while the satellite paints below take a
            // colour resource id that InstanceSatellite resolves.
            paintPlotCircle = InstanceCircle(Android.Graphics.Color.Black);
            paintElevMaskCircle = InstanceCircle(Android.Graphics.Color.DarkGreen);
            paintGPS = InstanceSatellite(Resource.Color.DarkRed);
            paintGlonass = InstanceSatellite(Resource.Color.Black);
            paintBeidou = InstanceSatellite(Resource.Color.Indigo);
            paintGalileo = InstanceSatellite(Resource.Color.DeepPink);
            paintQZSS = InstanceSatellite(Resource.Color.DarkOrange);
            paintIRNSS = InstanceSatellite(Resource.Color.Brown);
            paintSBAS = InstanceSatellite(Resource.Color.YellowGreen);
            // In OnDraw, the exceed paint is used for any satellite below the mask whatever its
            // type or Used flag, and the unused paint for satellites above the mask whose Used is
            // false.
            paintSatelliteExceed = InstanceSatellite(Resource.Color.Red);
            paintSatelliteUnused = InstanceSatellite(Resource.Color.DimGray);

            // Both text paints get their size from the display level and use centre alignment, so
            // the x passed to DrawText is the horizontal centre and y is the baseline.
            paintTextSatellite = InstanceTextSatellite();
            paintTextAngle = InstanceTextAngle();

            paintStroke = InstanceStroke();
            paintLine = InstanceLine();
        }

        /// <summary>
        /// Set color and style to the circle paint.
        /// </summary>
        private Paint InstanceCircle(Android.Graphics.Color color)
        {
            Paint paint = new Paint
            {
                Color = color,
                AntiAlias = true
            };
            // Stroke style draws outlines only, so the plot and mask circles are 2 px rings rather
            // than filled discs.
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = 2;

            return paint;
        }

        /// <summary>
        /// Set color and style to the line paint.
        /// </summary>
        private Paint InstanceLine()
        {
            Paint paint = new Paint
            {
                Color = Android.Graphics.Color.Black,
                AntiAlias = true
            };
            // No StrokeWidth is set, so spokes drawn with this paint use the Paint default
            // hairline width.
            paint.SetStyle(Paint.Style.Fill);

            return paint;
        }

        /// <summary>
        /// Set color and style to the satellite paint.
        /// </summary>
        private Paint InstanceSatellite(int color)
        {
            // ContextCompat.GetColor turns the resource id into an ARGB int, which is wrapped in a
            // Color.
            Paint paint = new Paint
            {
                Color = new Android.Graphics.Color(ContextCompat.GetColor(context, color)),
                AntiAlias = true
            };
            // FillAndStroke fills the disc and also strokes its edge in the same colour. The 2 px
            // stroke is centred on the edge, so each disc reaches about 1 px beyond
            // satelliteDiameter / 2.
            paint.SetStyle(Paint.Style.FillAndStroke);
            paint.StrokeWidth = 2;

            return paint;
        }

        /// <summary>
        /// Set color and style to the satellite text paint.
        /// </summary>
        private Paint InstanceTextSatellite()
        {
            Paint paint = new Paint
            {
                Color = Android.Graphics.Color.White,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Fill);
            // The base size of 24 is scaled by the display level through the layout helper.
            paint.TextSize = BaseLayoutMethods.GetFontSizeByDisplayLevel(level, 24);
            paint.StrokeWidth = 5;
            // Centre alignment lets OnDraw pass the satellite's centre x directly as the label
            // position.
            paint.TextAlign = Paint.Align.Center;

            return paint;
        }

        /// <summary>
        /// Set color and style to the angle text paint.
        /// </summary>
        private Paint InstanceTextAngle()
        {
            Paint paint = new Paint
            {
                Color = Android.Graphics.Color.Black,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Fill);
            paint.TextSize = BaseLayoutMethods.GetFontSizeByDisplayLevel(level, 24);
            paint.TextAlign = Paint.Align.Center;

            return paint;
        }

        /// <summary>
        /// Set color and style to the stroke paint.
        /// </summary>
        private Paint InstanceStroke()
        {
            Paint paint = new Paint
            {
                Color = Android.Graphics.Color.Purple,
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = 4;

            return paint;
        }

        /// <summary>
        /// Get or set the image width.
        /// </summary>
        public float ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                // While detached, the written value is discarded, not deferred. This also applies
                // to the write from OnMeasure, which then reports the previous width.
                if (isDisposed)
                {
                    return;
                }

                imageWidth = value;
                // Diameters are recomputed but nothing is invalidated here, so a new width shows
                // on the next draw, which in the normal flow follows measuring.
                SetCircleDiameter();
            }
        }

        /// <summary>
        /// Get or set the elevation mask radius.
        /// </summary>
        public float ElevMask
        {
            get
            {
                return elevMask;
            }
            set
            {
                if (isDisposed)
                {
                    return;
                }

                // Out-of-range values are replaced by 20, not clamped: 95 becomes 20 and -5
                // becomes 20. The values 0 and 90 are accepted, and 90 gives a mask circle of
                // diameter 0.
                if (value > 90 || value < 0)
                {
                    elevMask = 20;
                }
                else
                {
                    elevMask = value;
                }

                // Only the mask circle depends on the mask, so the plot and satellite diameters
                // stay as they are. Invalidate schedules the redraw.
                SetElevMaskCircleDiameter();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Set circle diameter.
        /// </summary>
        private void SetCircleDiameter()
        {
            // Using 80% of the width leaves a 10% margin on each side for the angle labels drawn
            // just outside the circle; for example, a width of 600 gives 480.
            plotCircleDiameter = imageWidth * 8 / 10;
            // The mask circle is derived from plotCircleDiameter, so it must be computed after
            // that line.
            SetElevMaskCircleDiameter();

            // The satellite disc scales with the view; a width of 600 gives 40.
            satelliteDiameter = imageWidth / 15;
        }

        /// <summary>
        /// Set elevation mask circle diameter.
        /// </summary>
        private void SetElevMaskCircleDiameter()
        {
            // The mask circle shrinks linearly with the mask: 240 * (90 - 20) / 90 = 186.67. This
            // is the same scale GetRadius uses, so a satellite exactly at the mask elevation lands
            // on this circle.
            elevMaskCircleDiameter = plotCircleDiameter * (virtical - ElevMask) / virtical;
        }

        /// <summary>
        /// Get or set the satellites.
        /// </summary>
        public List<SatelliteDetails> Satellites
        {
            get
            {
                return satellites;
            }
            set
            {
                if (isDisposed)
                {
                    return;
                }

                // The caller's list object itself is stored, so later edits to that list show only
                // when something next redraws the view.
                satellites = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Get or set satellite tracked.
        /// </summary>
        public Dictionary<string, bool> SatelliteTracked
        {
            get
            {
                return satelliteTracked;
            }
            set
            {
                if (isDisposed)
                {
                    return;
                }

                // An empty dictionary means every satellite is drawn. A non-empty one needs a key
                // for every satellite type that OnDraw meets.
                satelliteTracked = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Method to override when view attached to window.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            // Reattaching re-enables the setters that detaching switched off.
            isDisposed = false;
            base.OnAttachedToWindow();
        }

        /// <summary>
        /// Method to override when view detached to window.
        /// </summary>
        protected override void OnDetachedFromWindow()
        {
            // From here on, every setter returns without storing, until the view is attached
            // again.
            isDisposed = true;
            base.OnDetachedFromWindow();
        }

        /// <summary>
        /// Method to measure when view changed.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // The view is square, sized by its smaller side; a 1080 x 600 offer gives 600.
            int width = System.Math.Min(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

            ImageWidth = width;
            // The float width is truncated to whole pixels for the measured size.
            SetMeasuredDimension((int)imageWidth, (int)imageWidth);
        }

        /// <summary>
        /// Method to draw isometric circle, satellite, angle text and direction text.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            try
            {
                this.canvas = canvas;
                base.OnDraw(canvas);

                // Save and Translate are paired with the Restore after the satellite loop, so the
                // translation does not leak to later drawing on this canvas.
                canvas.Save();

                // This moves the origin to the centre. Screen y grows downward, so negative y
                // points up and the 0° spoke is drawn upward.
                canvas.Translate(imageWidth / 2, imageWidth / 2);

                canvas.DrawCircle(0, 0, (plotCircleDiameter / 2), paintPlotCircle);

                float x = 0.0f;
                // Each spoke is drawn to the circle edge at angle θ clockwise from the top, using
                // x = sin θ · r and y = −cos θ · r.
                float y = (-plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                // Each label sits at the spoke's end. Its small offsets push the text outward for
                // that quadrant, here 2 px above the top.
                canvas.DrawText(Convert.ToString(0, CultureInfo.InvariantCulture), x, y - 2, paintTextAngle);

                // For θ = 30° with r = 120, this gives x = 60 and y ≈ −103.9.
                x = ((float)System.Math.Sin(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                y = ((float)System.Math.Cos(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(30, CultureInfo.InvariantCulture), x + 10, y - 1, paintTextAngle);

                // For 60°, cos 30 is used for sin 60 and sin 30 for cos 60, so the same two
                // constants serve every spoke that is not on an axis.
                x = ((float)System.Math.Cos(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                y = ((float)System.Math.Sin(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(60, CultureInfo.InvariantCulture), x + 10, y - 1, paintTextAngle);

                // The axis spokes need no trigonometry: 90° points right, 180° down and 270° left.
                x = (plotCircleDiameter / 2);
                y = 0.0f;
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(90, CultureInfo.InvariantCulture), x + 10, y + 5, paintTextAngle);

                x = ((float)System.Math.Cos(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                y = ((float)System.Math.Sin(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(120, CultureInfo.InvariantCulture), x + 15, y + 15, paintTextAngle);

                x = ((float)System.Math.Sin(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                y = ((float)System.Math.Cos(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(150, CultureInfo.InvariantCulture), x + 15, y + 15, paintTextAngle);

                x = 0.0f;
                y = (plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(180, CultureInfo.InvariantCulture), x, y + 15, paintTextAngle);

                x = ((float)System.Math.Sin(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                y = ((float)System.Math.Cos(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(210, CultureInfo.InvariantCulture), x - 10, y + 20, paintTextAngle);

                x = ((float)System.Math.Cos(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                y = ((float)System.Math.Sin(30 * System.Math.PI / 180) * plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(240, CultureInfo.InvariantCulture), x - 20, y + 10, paintTextAngle);

                x = (-plotCircleDiameter / 2);
                y = 0.0f;
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(270, CultureInfo.InvariantCulture), x - 20, y + 5, paintTextAngle);

                x = ((float)System.Math.Cos(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                y = ((float)System.Math.Sin(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(300, CultureInfo.InvariantCulture), x - 20, y - 1, paintTextAngle);

                x = ((float)System.Math.Sin(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                y = ((float)System.Math.Cos(30 * System.Math.PI / 180) * -plotCircleDiameter / 2);
                canvas.DrawLine(0, 0, x, y, paintLine);
                canvas.DrawText(Convert.ToString(330, CultureInfo.InvariantCulture), x - 20, y - 1, paintTextAngle);

                // The mask circle is drawn after the spokes so that it sits over them.
                canvas.DrawCircle(0, 0, (elevMaskCircleDiameter / 2), paintElevMaskCircle);

                foreach (SatelliteDetails satellite in Satellites)
                {
                    // Satellites are filtered only when the tracked dictionary has entries; an
                    // empty dictionary shows all of them.
                    if (SatelliteTracked.Count > 0)
                    {
                        // The indexer throws when the mapped key is absent. The catch below then
                        // logs the exception and ends this frame's drawing.
                        if (!SatelliteTracked[AtomMiscMethods.GetSatelliteMaskParameterType(satellite.Type)])
                        {
                            continue;
                        }
                    }

                    // Both coordinates use the same radius from elevation, with azimuth clockwise
                    // from the top, matching the spoke labels.
                    float pointX = GetX(satellite.Elevation, satellite.Azimuth);
                    float pointY = GetY(satellite.Elevation, satellite.Azimuth);

                    // A satellite whose elevation equals the mask matches neither branch, so it
                    // gets no disc but still gets its label. The same holds for a used satellite
                    // whose type matches none of the seven checks.
                    if (satellite.Elevation < ElevMask)
                    {
                        canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintSatelliteExceed);
                    }
                    else if (satellite.Elevation > ElevMask)
                    {
                        if (satellite.Used)
                        {
                            if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GPS.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintGPS);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.GLONASS.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintGlonass);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.Beidou.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintBeidou);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.Galileo.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintGalileo);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.QZSS.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintQZSS);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.IRNSS.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintIRNSS);
                            }
                            else if (satellite.Type.ToUpperInvariant() == Brimeto.Ssi.Interfaces.Gnss.Satellites.SatelliteType.SBAS.ToString())
                            {
                                canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintSBAS);
                            }
                        }
                        else
                        {
                            canvas.DrawCircle(pointX, pointY, satelliteDiameter / 2, paintSatelliteUnused);
                        }
                    }

                    // The label is the abbreviation looked up by the upper-case type, followed by
                    // the number. Every type therefore needs an entry in SatelliteAbbr. Adding
                    // TextSize / 2 lowers the baseline so the white text sits roughly centred on
                    // the disc.
                    canvas.DrawText(AtomConst.SatelliteAbbr[satellite.Type.ToUpperInvariant()] + satellite.Number.ToString(CultureInfo.InvariantCulture), pointX, pointY + paintTextSatellite.TextSize / 2, paintTextSatellite);
                }

                canvas.Restore();
            }
            catch (System.Exception ex)
            {
                // Any failure while drawing is logged, and the rest of the frame is abandoned.
                this.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// For elevation 30, azimuth 90 and plot diameter 240, the radius is 80 and x = 80 · sin
        /// 90° = 80.
        /// </summary>
        private float GetX(double elev, double azimuth)
        {
            return (float)(GetRadius(elev) * System.Math.Sin(azimuth * System.Math.PI / 180));
        }

        private float GetY(double elev, double azimuth)
        {
            // The result is negated because screen y grows downward; azimuth 0 gives y = −radius,
            // at the top of the plot.
            return -(float)(GetRadius(elev) * System.Math.Cos(azimuth * System.Math.PI / 180));
        }

        private double GetRadius(double elev)
        {

            // The horizon maps to the outer circle and higher elevations move inward. Elevation 0
            // gives a factor of 1, 30 gives 2/3 (80 for a diameter of 240) and 60 gives 1/3 (40).
            double elev_virtical = 1 - ((elev % 90) / 90);
            return (plotCircleDiameter / 2) * elev_virtical;
        }
    }
}
