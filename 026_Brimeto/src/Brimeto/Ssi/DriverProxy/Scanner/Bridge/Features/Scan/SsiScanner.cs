/*
 * Adapts the driver proxy's scanner to the public SsiScannerBase API. Commands such as start,
 * stop, suspend and resume are passed straight to the scanner proxy. Subscriptions to the three
 * public events go through listener bridge containers built on the proxy's matching add and remove
 * methods. Proxy callbacks arrive at the nested bridge classes, which convert proxy values into
 * public event args and enqueue them on the attached invoke queue. Scan states and point formats
 * are translated between proxy and public enums through MappingTable subclasses.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::Android.Runtime;
using global::Brimeto.Ssi.Interfaces.Scanner;
using global::Brimeto.Ssi.Interfaces.Scanner.Points;
using global::Brimeto.Ssi.DriverCommon.Interfaces.Scanner;
using global::Brimeto.Ssi.DriverCommon;
using global::Brimeto.Ssi.Core;
using global::Brimeto.Ssi.DriverProxy.Common.Wrapper;
using global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper;
using global::Brimeto.Ssi.DriverProxy.Common.Bridge;
using global::Brimeto.Ssi.Interfaces.Utilities.Point;
using global::Brimeto.Ssi.Interfaces.Utilities.Scanning;

namespace Brimeto.Ssi.DriverProxy.Scanner.Bridge.Features.Scan
{

	public class SsiScanner : SsiScannerBase
	{
		/// <summary>
		/// Scanner-specific view of the interface proxy; every command, query and listener
		/// registration in this class goes through it.
		/// </summary>
		private ISsiScannerProxy ssiScannerProxy;
		private ListenerBridgeContainer<ScanProgressEventArgs, ScanProgressListenerBridge> scanProgressListenerBridgeContainer;
		private ListenerBridgeContainer<ScanStateChangeEventArgs, ScanStateListenerBridge> scanStateChangedListenerBridgeContainer;
		private ListenerBridgeContainer<ScanDataEventArgs, ScanDataListenerBridge> scanDataListenerBridgeContainer;
		private global::App.Scanning.ScanParameter lastScanParameter;

		public SsiScanner(global::Brimeto.Ssi.DriverCommon.SensorBase sensor, ISsiInterfaceProxy proxy)
			: base(sensor)
		{
			// The scanner proxy is obtained before the containers are built, because each
			// container captures this proxy's add and remove listener methods.
			this.ssiScannerProxy = ISsiScannerProxy.getSsiScanner(proxy);

			// Each container pairs one event-args type with its bridge class and the proxy methods
			// that register and unregister that bridge.
			scanProgressListenerBridgeContainer = new ListenerBridgeContainer<ScanProgressEventArgs, ScanProgressListenerBridge>(sensor,
				this.ssiScannerProxy.addScanProgressListener, this.ssiScannerProxy.removeScanProgressListener);

			scanDataListenerBridgeContainer = new ListenerBridgeContainer<ScanDataEventArgs, ScanDataListenerBridge>(sensor,
				this.ssiScannerProxy.addScanDataListener, this.ssiScannerProxy.removeScanDataListener);

			scanStateChangedListenerBridgeContainer = new ListenerBridgeContainer<ScanStateChangeEventArgs, ScanStateListenerBridge>(sensor,
				this.ssiScannerProxy.addScanStateListener, this.ssiScannerProxy.removeScanStateListener);
	     }

		/// <summary>
		/// Delegates are not stored in this class; adding or removing a handler is handed to the
		/// matching container, which owns the proxy-side registration.
		/// </summary>
		public override event EventHandler<ScanDataEventArgs> ScanData
		{
			add { scanDataListenerBridgeContainer.Add(value); }
			remove { scanDataListenerBridgeContainer.Remove(value); }
		}

		public override event EventHandler<ScanProgressEventArgs> ScanProgress
		{
			add { scanProgressListenerBridgeContainer.Add(value); }
			remove { scanProgressListenerBridgeContainer.Remove(value); }
		}

		public override event EventHandler<ScanStateChangeEventArgs> ScanStateChanged
		{
			add { scanStateChangedListenerBridgeContainer.Add(value); }
			remove { scanStateChangedListenerBridgeContainer.Remove(value); }
		}

		/// <summary>
		/// Only the App.Scanning.ScanParameter implementation is accepted, because its ProxyObject
		/// is what the proxy's startScan takes; any other IScanParameter, or null, raises
		/// ArgumentException before the proxy is called.
		/// </summary>
		public override void StartScan(global::Brimeto.Ssi.Interfaces.Scanner.IScanParameter scanParameter)
		{
			var proxyScanParameter = scanParameter as global::App.Scanning.ScanParameter;

			if (proxyScanParameter == null)
			{
				throw new ArgumentException("Unknown subclass of IScanParameter", "scanParameter");
			}

			this.lastScanParameter = proxyScanParameter;

			this.ssiScannerProxy.startScan(proxyScanParameter.ProxyObject);
		}

		public override ScanState ScanningState
		{
			// The state is not cached; each read asks the proxy and maps the proxy value back to
			// the public ScanState key through ScanStateMap.
			get { return MappingTable<ScanStateMap, ScanState, ScanStateProxy>.Map.MapValueToKey(this.ssiScannerProxy.getScanningState()); }
			protected set {  }
		}

		public override void StopScan()
		{
			this.ssiScannerProxy.stopScan();
		}

		public override void SuspendScan()
		{
			this.ssiScannerProxy.suspendScan();
		}

		public override void ResumeScan()
		{
			this.ssiScannerProxy.resumeScan();
		}

		/// <summary>
		/// Wrapping the proxy's newly created parameter in App.Scanning.ScanParameter yields
		/// exactly the type StartScan accepts, so parameters from this method pass its type check.
		/// </summary>
		public override IScanParameter CreateScanParameter()
		{
			return new global::App.Scanning.ScanParameter(this.ssiScannerProxy.createScanParameter());
		}

		/// <summary>
		/// Pairs each public ScanState with its proxy counterpart by name, seven pairs in all, one
		/// for every ScanStateProxy member; both the ScanningState getter and the state listener
		/// read it in the value-to-key direction.
		/// </summary>
		class ScanStateMap : MappingTable<ScanStateMap, Brimeto.Ssi.Interfaces.Scanner.ScanState, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy>
		{
			protected override void Fill()
			{
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.IDLE, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Idle);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.STARTING, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Starting);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.RUNNING, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Running);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.SUSPENDING, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Suspending);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.SUSPENDED, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Suspended);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.RESUMING, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Resuming);
				Add(global::Brimeto.Ssi.Interfaces.Scanner.ScanState.STOPPING, global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateProxy.ScanState_Stopping);
			}
		}

		class ScanProgressListenerBridge : IScanProgressListenerProxy, IListenerBridge<ScanProgressEventArgs>
		{
			public IEventInvokeQueue<ScanProgressEventArgs> EventInvokeQueue { get; set; }
			public EventHandler<ScanProgressEventArgs> EventHandler { get; set; }

			/// <summary>
			/// Called by the proxy on scan progress; the estimate is converted with
			/// ScanParameter.ToEstimate and passed on with the percentage done.
			/// </summary>
			public override void onScanProgress(global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanProgressUpdateProxy scanProgressUpdate)
			{
				// The queue is read once into a local, so a reset of the property between the null
				// check and Enqueue cannot cause a null dereference; with no queue attached the
				// update is dropped.
				var q = this.EventInvokeQueue;
				if (q == null)
					return;
				q.Enqueue(new ScanProgressEventArgs(global::App.Scanning.ScanParameter.ToEstimate(scanProgressUpdate.getEstimate()), scanProgressUpdate.getPercentageDone()));
			}
		}

		class ScanStateListenerBridge : IScanStateListenerProxy, IListenerBridge<ScanStateChangeEventArgs>
		{
			public IEventInvokeQueue<ScanStateChangeEventArgs> EventInvokeQueue { get; set; }
			public EventHandler<ScanStateChangeEventArgs> EventHandler { get; set; }

			public override void onScanStateChange(global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanStateUpdateProxy scanStateUpdate)
			{
				var q = this.EventInvokeQueue;
				if (q == null)
					return;
				// The proxy's state is translated to the public ScanState through ScanStateMap
				// before being enqueued.
				q.Enqueue(new ScanStateChangeEventArgs(MappingTable<ScanStateMap, Brimeto.Ssi.Interfaces.Scanner.ScanState, ScanStateProxy>.Map.MapValueToKey(scanStateUpdate.getScanState())));
			}
		}

		class ScanDataListenerBridge : IScanDataListenerProxy, IListenerBridge<ScanDataEventArgs>
		{
			public IEventInvokeQueue<ScanDataEventArgs> EventInvokeQueue { get; set; }
			public EventHandler<ScanDataEventArgs> EventHandler { get; set; }

			public override void onScanDataUpdate(global::Brimeto.Ssi.DriverProxy.Scanner.Wrapper.ScanDataUpdateProxy scanDataUpdate)
			{
				var q = this.EventInvokeQueue;
				if (q == null)
					return;
				// The point format is read twice from the update: once to pick how Fill decodes
				// each point, and once to map it to the public PointFormatType through
				// ScanParameter.PointFormatKey.
				q.Enqueue(new ScanDataEventArgs(Fill(scanDataUpdate.getPointSet(), scanDataUpdate.getPointFormatType()),
					MappingTable<global::App.Scanning.ScanParameter.PointFormatKey, Brimeto.Ssi.Interfaces.Scanner.Points.PointFormatType, PointFormatTypeProxy>.Map.MapValueToKey(scanDataUpdate.getPointFormatType())));
			}

			/// <summary>
			/// An iterator, so no point is converted when the event is enqueued; the proxy point
			/// set is walked only when the handler enumerates the points. Each proxy point yields
			/// one public point whose shape follows the format, and a format outside the three
			/// cases yields nothing for that point.
			/// </summary>
			IEnumerable<I3DPoint> Fill(I3DPointVectorSCANNER pointSet, PointFormatTypeProxy pointFormatType)
			{
				foreach (I3DPointProxy pointProxy in pointSet)
				{
					switch (pointFormatType)
					{
						case PointFormatTypeProxy.PointFormat_CartesianCoordinates:
						{
							var caartesian3DPointProxy = I3DPointProxy.getCartesian3DPoint(pointProxy);
							yield return new Cartesian3DPoint(caartesian3DPointProxy.getX(), caartesian3DPointProxy.getY(),
								caartesian3DPointProxy.getZ());
						}
						break;

						case PointFormatTypeProxy.PointFormat_CartesianCoordinatesAndLuminance:
						{
							var caartesian3DPointProxy = I3DPointProxy.getCartesian3DPoint(pointProxy);
							var luminanceProxy = I2DPointProxy.getLuminance(pointProxy);
							// Luminance is taken from the point's one-byte luminance proxy, so
							// each point here carries four values: X, Y, Z and luminance.
							yield return new Cartesian3DPointAndLuminance(caartesian3DPointProxy.getX(), caartesian3DPointProxy.getY(),
								caartesian3DPointProxy.getZ(), ILuminanceProxy.getOneByteLuminance(luminanceProxy).getLuminance());
						}
						break;

						case PointFormatTypeProxy.PointFormat_CartesianCoordinatesLuminanceRGB:
						{
							var caartesian3DPointProxy = I3DPointProxy.getCartesian3DPoint(pointProxy);
							var luminanceProxy = I2DPointProxy.getLuminance(pointProxy);
							var rgbColorModelProxy = IColorProxy.getRGBColorModel(I2DPointProxy.getColor(pointProxy));
							// This format adds red, green and blue from the RGB color model,
							// giving seven values per point: X, Y, Z, luminance, red, green and
							// blue.
							yield return new Cartesian3DPointLuminanceRgb(caartesian3DPointProxy.getX(), caartesian3DPointProxy.getY(),
								caartesian3DPointProxy.getZ(), ILuminanceProxy.getOneByteLuminance(luminanceProxy).getLuminance(),
								rgbColorModelProxy.getRed(), rgbColorModelProxy.getGreen(), rgbColorModelProxy.getBlue());
						}
						break;
					}
				}
			}
		}
	}
}
