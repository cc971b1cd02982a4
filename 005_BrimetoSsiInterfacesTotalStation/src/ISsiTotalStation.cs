/*
 * Declares the capability interfaces of a total station, each an ISsiInterface: track light,
 * reticle, reference circle, horizontal angle offset, laser plummet, face, idle angles, servo
 * focus and target-id scanning. Each operation comes both as a blocking call and as a Begin/End
 * pair in the .NET asynchronous programming model. A caller passes the IAsyncResult from Begin to
 * the matching End to finish the call and receive its result. Idle angles can also be streamed,
 * with events raised for new angles and for changes of streaming state. Several capability
 * interfaces declare no members and mark support only.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.TotalStation
{
    public enum InstrumentFace
    {
        /// <summary>
        /// The four members are separate values 0 to 3; ListSupportedInstrumentFaces tells which
        /// ones an instrument uses.
        /// </summary>
        Face1,
        Face2,
        FaceOne,
        FaceTwo
    }

    /// <summary>
    /// An error of the instrument's axes or optics that it corrects for.
    /// </summary>
    public interface IInstrumentError
    {
    }

    public interface ISsiTrackLight : ISsiInterface
    {
        TrackLightState GetTrackLightState();
        /// <summary>
        /// The state object passed here comes back through the IAsyncResult, so the callback can
        /// tell its calls apart.
        /// </summary>
        IAsyncResult BeginGetTrackLightState(AsyncCallback callback, object state);
        TrackLightState EndGetTrackLightState(IAsyncResult asyncResult);

        void SetTrackLightState(TrackLightState state);
        IAsyncResult BeginSetTrackLightState(TrackLightState state, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Must receive the IAsyncResult from BeginSetTrackLightState; under the model, failures of
        /// the operation surface when End is called.
        /// </summary>
        void EndSetTrackLightState(IAsyncResult asyncResult);
    }

    public interface ISsiReticle : ISsiInterface
    {
        /// <summary>
        /// Brightness is a plain int level; its range is set by the instrument, not by this
        /// interface.
        /// </summary>
        int GetReticleBrightness();
        IAsyncResult BeginGetReticleBrightness(AsyncCallback callback, object state);
        int EndGetReticleBrightness(IAsyncResult asyncResult);

        void SetReticleBrightness(int level);
        IAsyncResult BeginSetReticleBrightness(int level, AsyncCallback callback, object state);
        void EndSetReticleBrightness(IAsyncResult asyncResult);
    }

    public interface ISsiReferenceCircle : ISsiInterface
    {
        void SetHorizontalAngle(double angle);
        IAsyncResult BeginSetHorizontalAngle(double angle, AsyncCallback callback, object state);
        void EndSetHorizontalAngle(IAsyncResult asyncResult);
    }

    public interface ISsiHorizontalAngleAdjustment : ISsiInterface
    {
        /// <summary>
        /// Reads the offset that SetHorizontalAngleOffset writes.
        /// </summary>
        double GetHorizontalAngleOffset();
        IAsyncResult BeginGetHorizontalAngleOffset(AsyncCallback callback, object state);
        double EndGetHorizontalAngleOffset(IAsyncResult asyncResult);

        void SetHorizontalAngleOffset(double angleOffset);
        IAsyncResult BeginSetHorizontalAngleOffset(double angleOffset, AsyncCallback callback, object state);
        void EndSetHorizontalAngleOffset(IAsyncResult asyncResult);
    }

    public interface ISsiLaserPlummet : ISsiInterface
    {
    }

    public interface ISsiFace : ISsiInterface
    {
        /// <summary>
        /// Lets a caller check which faces exist before calling GetFace or ChangeFace.
        /// </summary>
        IEnumerable<InstrumentFace> ListSupportedInstrumentFaces();

        InstrumentFace GetFace();
        IAsyncResult BeginGetFace(AsyncCallback callback, object state);
        InstrumentFace EndGetFace(IAsyncResult asyncResult);

        /// <summary>
        /// Takes no target face, so it switches to the other face from whatever GetFace reports.
        /// </summary>
        void ChangeFace();
        IAsyncResult BeginChangeFace(AsyncCallback callback, object state);
        void EndChangeFace(IAsyncResult asyncResult);
    }

    public interface ISsiIdleAngles : ISsiInterface
    {
        /// <summary>
        /// Raised while streaming runs; StartStreamingIdleAngles and StopStreamingIdleAngles
        /// bracket it, and StreamingStateChanged reports each switch.
        /// </summary>
        event EventHandler<IdleAnglesEventArgs> IdleAnglesChanged;

        event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        StreamingState CurrentStreamingState { get; }

        void StartStreamingIdleAngles();

        void StopStreamingIdleAngles();

        /// <summary>
        /// A single read of the angles, usable with streaming on or off.
        /// </summary>
        SphericalAngles GetIdleAngles();
        IAsyncResult BeginGetIdleAngles(AsyncCallback callback, object state);
        SphericalAngles EndGetIdleAngles(IAsyncResult asyncResult);
    }

    public interface ISsiServoFocus : ISsiInterface
    {
        /// <summary>
        /// Focuses for the given slope distance.
        /// </summary>
        void SetFocusDistance(double slopeDistance);
        IAsyncResult BeginSetFocusDistance(double slopeDistance, AsyncCallback callback, object state);
        void EndSetFocusDistance(IAsyncResult asyncResult);
    }

    public interface ISsiServoFocusAdvanced : ISsiInterface
    {
    }

    public interface ISsiTargetIdScanning : ISsiInterface
    {
    }

    /// <summary>
    /// No member has an explicit value, so Off = 0, Rough = 1, On = 2.
    /// </summary>
    public enum TrackLightState
    {
        Off,
        Rough,
        On
    }
}
