/*
 * Moves an on-screen bubble over a reference crosshair as the device tilts, and flags both as
 * level when the bubble sits inside the level circle. The constructor inflates a layout holding a
 * BubbleLevelingBubble and a BubbleLevelingReference, then registers for orientation-sensor
 * events. Each event places the reference centre at a pixel point worked out from the camera view
 * parameters and AntennaHeight. It then shifts the bubble from that point in proportion to roll
 * and pitch, animates the bubble there and redraws the reference. Calibrate reloads the camera
 * parameters, and Dispose unregisters the sensor listener.
 */
using System;
using Android.Content;
using Android.Hardware;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Brimeto.Ems.Cross;
using App.Droid.Utils;
using App.Services.Utils;
using Android.Views;
using App.Services.Poco;

namespace App.Droid.CustomViews
{
    public class BubbleLeveling : FrameLayout, Android.Hardware.ISensorEventListener
    {
        private BubbleLevelingBubble bubble;
        private BubbleLevelingReference reference;
        /// <summary>
        /// Tilt in degrees at which the bubble reaches the edge of its travel; any larger tilt is
        /// clamped to that edge.
        /// </summary>
        private float maxAngle = 45.0f;

        Context context;

        SensorManager sensorManager;
        Sensor orientationSensor;

        /// <summary>
        /// Remembers the last level state so that the children's IsLeveled, which redraws them, is
        /// set only when the state flips.
        /// </summary>
        bool lastLevelState = false;

        /// <summary>
        /// Fallback pixel position used only when no camera view parameters were loaded.
        /// </summary>
        private float XPixel { get; set; } = 360.0f;
        private float YPixelA { get; set; } = 80.0f;
        private float YPixel { get; set; } = 691.0f;

        /// <summary>
        /// Set by the caller; it drives where the reference centre is placed on screen.
        /// </summary>
        public double AntennaHeight { get; set; }
        float xBubbleCenter;                  //The xcoordinate of the bubble center
        float yBubbleCenter;                  //The y coordinate of the bubble center
        float xReferenceCenter;              //The x-coordinate of the reference circle center
        float yReferenceCenter;              //The y-coordinate of the reference circle center
        /// <summary>
        /// Distance from this layout's top-left corner to the reference view's top-left corner when
        /// the reference is centred in it; recomputed on every sensor event.
        /// </summary>
        float xOffset;
        float yOffset;
        CameraViewParameter cameraViewParameter;

        protected BubbleLeveling(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public BubbleLeveling(Context context) : this(context, attrs: null)
        {
            this.context = context;
        }
        public BubbleLeveling(Context context, IAttributeSet attrs) : this(context, attrs , defStyle: 0)
        {
            this.context = context;
        }
        /// <summary>
        /// Only this constructor inflates the layout and initializes the view; the other
        /// constructors chain into it.
        /// </summary>
        public BubbleLeveling(Context context, IAttributeSet attrs , int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;

            Inflate(context, Resource.Layout.bubble_leveling, this);

            Initialize();
        }

        /// <summary>
        /// Unregisters the listener so sensor callbacks stop reaching a disposed view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (orientationSensor != null)
                    sensorManager.UnregisterListener(this, orientationSensor);

            base.Dispose(disposing);
        }
        /// <summary>
        /// FindViews must run before InitFields, so bubble and reference are set before the
        /// listener that uses them is registered.
        /// </summary>
        private void Initialize()
        {
            FindViews();
            InitFields();
            InitConfig();
            InitViews();
        }
        private void FindViews()
        {
            bubble = FindViewById<BubbleLevelingBubble>(Resource.Id.sensorBubble);
            reference = FindViewById<BubbleLevelingReference>(Resource.Id.sensorReference);
        }
        private void InitFields()
        {
            sensorManager = (SensorManager)context.GetSystemService(Context.SensorService);
            // GetDefaultSensor returns null on a device without an orientation sensor; the view
            // then registers nothing and the bubble never moves.
            orientationSensor = sensorManager.GetDefaultSensor(SensorType.Orientation);

            if (orientationSensor != null)
                sensorManager.RegisterListener(this, orientationSensor, SensorDelay.Ui);
        }
        private void InitConfig()
        {
            // May return null; CalcCameraViewXYPixel then uses the fixed fallback pixels.
            this.cameraViewParameter = PlateauService.utilService.GetCameraViewParameters();
        }
        private void InitViews()
        {

        }
        public void OnSensorChanged(SensorEvent sensorEvent)
        {
            try
            {
                if (sensorEvent.Sensor.Type == SensorType.Orientation)
                {
                    // For the orientation sensor, Values[1] is pitch and Values[2] is roll, both
                    // in degrees. The +20 means a raw pitch of -20 maps to the centre.
                    float pitch = sensorEvent.Values[1] + 20;
                    float roll = sensorEvent.Values[2];

                    // Ties the bubble size to the level circle: 60 - 15 gives a 45-pixel bubble
                    // radius.
                    bubble.Radius = reference.LevelRadius - 15;

                    xOffset = (Width - reference.Width) / 2f;
                    yOffset = (Height - reference.Height) / 2f;

                    // The camera point is in this layout's coordinates. Subtracting the offsets
                    // converts it into the reference view's own coordinates, where the reference
                    // draws its crosshair.
                    CalcCameraViewXYPixel(out var xCameraViewXy, out var yCameraViewXy);

                    xReferenceCenter = xCameraViewXy - xOffset;           //Center x coordinate of the reference circle
                    yReferenceCenter = yCameraViewXy - yOffset;

                    reference.XTranslate = xReferenceCenter;
                    reference.YTranslate = yReferenceCenter;

                    xBubbleCenter = xReferenceCenter;
                    yBubbleCenter = yReferenceCenter;

                    // r is half the bubble's measured width, and t is how far the bubble centre
                    // may travel from the reference centre.
                    int r = bubble.Width / 2;                                   //Bar radius_size
                    float t = reference.Radius - r;

                    // With t = 90: a roll of 22.5 moves the bubble +45, a roll of 60 clamps to
                    // +90, and a roll of -60 clamps to -90. Pitch below is handled the same way on
                    // y.
                    if (Math.Abs(roll) <= maxAngle)
                    {
                        xBubbleCenter += t * roll / maxAngle;
                    }
                    else
                    {
                        if (roll > maxAngle)
                        {
                            xBubbleCenter += t;
                        }
                        else
                        {
                            xBubbleCenter -= t;
                        }
                    }

                    if (Math.Abs(pitch) <= maxAngle)
                    {
                        yBubbleCenter += t * pitch / maxAngle;
                    }
                    else
                    {
                        if (pitch > maxAngle)
                        {
                            yBubbleCenter += t;
                        }
                        else
                        {
                            yBubbleCenter -= t;
                        }
                    }

                    // Children are updated only on a transition, which avoids invalidating them on
                    // every sensor event.
                    if (IsLeveled())
                    {
                        if (!lastLevelState)
                        {
                            bubble.IsLeveled = true;
                            reference.IsLeveled = true;

                            lastLevelState = true;
                        }
                    }
                    else
                    {
                        if (lastLevelState)
                        {
                            bubble.IsLeveled = false;
                            reference.IsLeveled = false;

                            lastLevelState = false;
                        }
                    }

                    // Converts the bubble centre back into layout coordinates and then to the
                    // bubble's top-left corner, animating the move over 60 ms.
                    bubble.Animate().SetDuration(60).X(xBubbleCenter - r + xOffset).Y(yBubbleCenter - r + yOffset).Start();
                    // Redraws the reference at its new translation.
                    reference.Invalidate();
                }
            }
            catch (Exception ex)
            {
                Brimeto.Ems.Cross.Log.Logger<BubbleLeveling>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// True when the whole bubble fits inside the level circle. The bubble centre must be
        /// within LevelRadius minus half the bubble width of the reference centre, and that half
        /// width uses integer division.
        /// </summary>
        bool IsLeveled()
        {
            float circleRadius = reference.LevelRadius - bubble.Width / 2;
            double distance = Math.Sqrt(Math.Pow(xReferenceCenter - xBubbleCenter, 2) + Math.Pow(yReferenceCenter - yBubbleCenter, 2));

            return (distance <= circleRadius);
        }

        /// <summary>
        /// Without parameters, y = 80 * AntennaHeight + 691; for example, a height of 1.5 gives 811
        /// and x stays 360. With parameters, each axis computes A / h² + B, then scales it and adds
        /// an offset.
        /// </summary>
        private void CalcCameraViewXYPixel(out float x, out float y)
        {
            if (cameraViewParameter == null)
            {
                x = XPixel;
                y = (float)(YPixelA * AntennaHeight + YPixel);

                return;
            }
            // A zero height is replaced with 0.1 to avoid dividing by zero. The property keeps 0.1
            // afterwards.
            if (Math.Abs(AntennaHeight) < double.Epsilon)
                AntennaHeight = 0.1;

            // For a height of 2 this gives Ax / 4 + Bx, so the point moves toward Bx as the height
            // grows.
            var XValue = cameraViewParameter.Ax / Math.Pow(AntennaHeight, 2) + cameraViewParameter.Bx;
            var YValue = cameraViewParameter.Ay / Math.Pow(AntennaHeight, 2) + cameraViewParameter.By;

            x = (float)(cameraViewParameter.Scale * XValue + cameraViewParameter.Tx);
            y = (float)(cameraViewParameter.Scale * YValue + cameraViewParameter.Ty);
        }
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {

        }

        /// <summary>
        /// Returns 0 when the poco or its antenna is missing.
        /// </summary>
        public double GetAntennaHeightByAntennaPoco(AntennaPoco antennaPoco)
        {
            if (antennaPoco == null || antennaPoco.antenna == null)
                return 0;

            return antennaPoco.antenna.AntennaHeight;
        }
        /// <summary>
        /// Takes effect on the next sensor event, which reads cameraViewParameter again.
        /// </summary>
        public void Calibrate()
        {
            this.cameraViewParameter = PlateauService.utilService.GetCameraViewParameters();
        }

    }
}
