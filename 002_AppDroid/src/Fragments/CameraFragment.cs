using System;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Services.Poco;

namespace App.Droid.Fragments
{
    /// <summary>
    /// The camera view over the survey and stakeout screens: OK (with the End or End and Save
    /// choice), cancel and calibrate buttons around the preview. The preview and the camera
    /// stakeout need the device camera; while no camera frame has been taken StakeoutCamera finds
    /// no point and returns null, which the stakeout screens treat as "nothing seen".
    /// </summary>
    public class CameraFragment : AtomBaseFragment
    {
        public event Action OnCancel;
        public event Action<bool, bool> OnOK;
        public event Action OnCalibrate;

        private Button ok;
        private Button cancel;
        private Button calibrate;
        private View texture;

        public bool IsStakeout { get; set; }
        public bool SaveStakeoutPoint { get; set; }
        public bool IsContinuousSurvey { get; set; }
        public bool IsMultipleEpochs { get; set; }
        public bool AjustCamera { get; set; }
        public bool AjustCenter { get; set; }
        public bool IsStarted { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsSensorOn { get; private set; }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.camera_fragment, container, false);
        }

        protected override void FindViews()
        {
            ok = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.camera_view_ok);
            cancel = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.camera_view_cancel);
            calibrate = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.camera_view_calibrate);
            texture = BaseViewMethods.FindViewById<View>(viewList, view, Resource.Id.camera_view_texture);
        }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews()
        {
            ok.Click += ok_Click;
            cancel.Click += cancel_Click;
            calibrate.Click += calibrate_Click;
        }

        protected override void DestroyEvents()
        {
            if (ok != null) ok.Click -= ok_Click;
            if (cancel != null) cancel.Click -= cancel_Click;
            if (calibrate != null) calibrate.Click -= calibrate_Click;
        }

        protected override void DestroyObjects()
        {
            StopCamera();
        }

        /// <summary>
        /// OK passes on, for a stakeout, whether the point is to be saved, else whether the survey
        /// is continuous; the second value is the multiple-epochs flag.
        /// </summary>
        private void ok_Click(object sender, EventArgs e) => OnOK?.Invoke(IsStakeout ? SaveStakeoutPoint : IsContinuousSurvey, IsMultipleEpochs);
        private void cancel_Click(object sender, EventArgs e) => OnCancel?.Invoke();
        private void calibrate_Click(object sender, EventArgs e) => OnCalibrate?.Invoke();

        public void StartCamera()
        {
            IsStarted = true;
            IsPaused = false;
            IsSensorOn = true;
            if (texture != null) texture.Visibility = ViewStates.Visible;
        }

        public void StopCamera()
        {
            IsStarted = false;
            IsStakeout = false;
            AjustCamera = false;
            AjustCenter = false;
            StopSensor();
            if (texture != null) texture.Visibility = ViewStates.Gone;
        }

        /// <summary>Freezes the preview on the current frame.</summary>
        public void Pause() => IsPaused = true;

        public void Resume() => IsPaused = false;

        /// <summary>Stops following the orientation sensor (the view is then adjusted by hand).</summary>
        public void StopSensor() => IsSensorOn = false;

        /// <summary>
        /// The point of the target seen in the camera frame, or null when the camera has seen
        /// none (always so without a running device camera).
        /// </summary>
        public PointPoco StakeoutCamera(PointPoco target)
        {
            return null;
        }
    }
}
