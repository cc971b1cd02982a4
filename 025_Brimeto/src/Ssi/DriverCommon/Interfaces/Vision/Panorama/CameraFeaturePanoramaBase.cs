/*
 * Base class for camera panorama features. Subclasses implement starting, stopping, estimating and
 * capture-parameter support. This class supplies the three events, the State property and
 * Begin/End wrappers that hand the synchronous StartPanorama and StopPanorama to AsyncHelper.
 * Subclasses report to listeners by calling the protected Fire methods and by assigning State,
 * which raises PanoramaStateChanged only when the value actually changes. Handlers can be added or
 * removed from several threads without a lock, while the panorama is running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Camera;
using Brimeto.Ssi.Interfaces.Vision.Panorama;
using Brimeto.Ssi.Result;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Vision.Panorama
{
	public abstract class CameraFeaturePanoramaBase : ICameraFeaturePanorama
	{
        public CameraFeatureType FeatureType
        {
            get { return CameraFeatureType.Panoramic; }
        }

		public event EventHandler<PanoramaStateChangedEventArgs> PanoramaStateChanged
		{
			// The current delegate is combined with the new handler and published with
			// CompareExchange. If another thread changed the field in between, previous differs
			// from handler and the loop retries with the newer delegate, so no concurrent
			// subscription is lost. The other two events and all remove accessors follow the same
			// pattern.
			add
			{
				EventHandler<PanoramaStateChangedEventArgs> handler;
				EventHandler<PanoramaStateChangedEventArgs> previous = _PanoramaStateChanged;
				do
				{
					handler = previous;
					var updated = (EventHandler<PanoramaStateChangedEventArgs>)Delegate.Combine(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaStateChanged, updated, handler);
				} while (previous != handler);
			}
			remove
			{
				EventHandler<PanoramaStateChangedEventArgs> handler;
				EventHandler<PanoramaStateChangedEventArgs> previous = _PanoramaStateChanged;
				do
				{
					handler = previous;
					// Delegate.Remove drops the last occurrence of value. If value was never
					// added, the same delegate is written back and the loop ends after one pass.
					var updated = (EventHandler<PanoramaStateChangedEventArgs>)Delegate.Remove(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaStateChanged, updated, handler);
				} while (previous != handler);
			}
		}
		/// <summary>
		/// Holds the enum's default value until a subclass first assigns State.
		/// </summary>
		private PanoramaState _State;
		/// <summary>
		/// Written by FirePanoramaCompleteEvent and readable by subclasses.
		/// </summary>
		protected Exception Exception = null;
		private EventHandler<PanoramaUpdateEventArgs> _PanoramaImage;
		private EventHandler<PanoramaStatusUpdateEventArgs> _PanoramaStatusUpdate;
		private EventHandler<PanoramaStateChangedEventArgs> _PanoramaStateChanged;

		public event EventHandler<PanoramaUpdateEventArgs> PanoramaImage
		{
			add
			{
				EventHandler<PanoramaUpdateEventArgs> handler;
				EventHandler<PanoramaUpdateEventArgs> previous = _PanoramaImage;
				do
				{
					handler = previous;
					var updated = (EventHandler<PanoramaUpdateEventArgs>)Delegate.Combine(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaImage, updated, handler);
				} while (previous != handler);
			}
			remove
			{
				EventHandler<PanoramaUpdateEventArgs> handler;
				EventHandler<PanoramaUpdateEventArgs> previous = _PanoramaImage;
				do
				{
					handler = previous;
					var updated = (EventHandler<PanoramaUpdateEventArgs>)Delegate.Remove(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaImage, updated, handler);
				} while (previous != handler);
			}
		}

		public event EventHandler<PanoramaStatusUpdateEventArgs> PanoramaStatusUpdate
		{
			add
			{
				EventHandler<PanoramaStatusUpdateEventArgs> handler;
				EventHandler<PanoramaStatusUpdateEventArgs> previous = _PanoramaStatusUpdate;
				do
				{
					handler = previous;
					var updated = (EventHandler<PanoramaStatusUpdateEventArgs>)Delegate.Combine(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaStatusUpdate, updated, handler);
				} while (previous != handler);
			}
			remove
			{
				EventHandler<PanoramaStatusUpdateEventArgs> handler;
				EventHandler<PanoramaStatusUpdateEventArgs> previous = _PanoramaStatusUpdate;
				do
				{
					handler = previous;
					var updated = (EventHandler<PanoramaStatusUpdateEventArgs>)Delegate.Remove(handler, value);
					previous = Interlocked.CompareExchange(ref _PanoramaStatusUpdate, updated, handler);
				} while (previous != handler);
			}
		}

		protected void FirePanoramaImageUpdate(PanoramaUpdateEventArgs args)
		{
			// Copying the field to a local means a handler removed on another thread between the
			// null check and the call cannot cause a null invocation. Handlers run synchronously
			// on the calling thread.
			var del = this._PanoramaImage;
			if (del == null)
				return;
			del.Invoke(this, args);
		}

		protected void FirePanoramaStatusUpdate(PanoramaStatusUpdateEventArgs args)
		{
			var del = this._PanoramaStatusUpdate;
			if (del == null)
				return;
			del.Invoke(this, args);
		}

		/// <summary>
		/// Only records the exception in the Exception field. Passing null clears it.
		/// </summary>
		protected void FirePanoramaCompleteEvent(SsiException exception)
		{
			Exception = exception;
		}

		public virtual PanoramaState State
		{
			get
			{
				return _State;
			}
			protected set
			{
				// Assigning the current value again returns here, so no duplicate
				// PanoramaStateChanged event is raised.
				if (_State == value)
					return;

				_State = value;
				var del = this._PanoramaStateChanged;
				if (del == null)
					return;
				// Listeners receive the new state on whichever thread performed the assignment.
				del.Invoke(this, new PanoramaStateChangedEventArgs(_State));
			}
		}

		public abstract bool IsSupported(CaptureParameterType captureParameterType);

		public abstract ICaptureParameter CreateCaptureParameter(CaptureParameterType type);

		public abstract IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes();

		public virtual IAsyncResult BeginStartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters, AsyncCallback callback, object state)
		{
			// Passes the subclass's StartPanorama, its parameters, the callback and the state
			// object to AsyncHelper. The result is meant for EndStartPanorama.
			return AsyncHelper.BeginMethod(StartPanorama, captureParameters, callback, state);
		}

		public virtual IAsyncResult BeginStartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters, AsyncCallback callback)
		{
			// Convenience overload that passes null as the state object.
			return BeginStartPanorama(captureParameters, callback, null);
		}

		public abstract void StartPanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters);

		public virtual void EndStartPanorama(IAsyncResult asyncResult)
		{
			// Finishes a start operation begun by BeginStartPanorama through
			// AsyncHelper.EndMethod.
			AsyncHelper.EndMethod(asyncResult);
		}

		public virtual IAsyncResult BeginStopPanorama(AsyncCallback callback, object state)
		{
			// Same pattern as BeginStartPanorama, but for the parameterless StopPanorama. Pair it
			// with EndStopPanorama.
			return AsyncHelper.BeginMethod(StopPanorama, callback, state);
		}

		public virtual IAsyncResult BeginStopPanorama(AsyncCallback callback)
		{
			return BeginStopPanorama(callback, null);
		}

		public abstract void StopPanorama();

		public virtual void EndStopPanorama(IAsyncResult asyncResult)
		{
			AsyncHelper.EndMethod(asyncResult);
		}

		public abstract IPanoramaEstimate EstimatePanorama(IEnumerable<IPanoramicCaptureParameter> captureParameters);
	}
}
