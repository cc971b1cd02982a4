/*
 * Describes the request that configures line stretch for a camera. It holds a camera id, an on/off
 * TBool and five unsigned 32-bit settings: minimum high level, maximum low level, two thresholds
 * and a step. The constructors fill these values and the properties read and replace them.
 * Function id 9 on interface 0x33, named SetLineStretch, matches SetLineStretchResponse.
 */
using System.ComponentModel;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Sally.CameraS;

namespace CameraDriver
{
	[Request]
	class SetLineStretchRequest : DeviceRequest<SetLineStretchRequest>
	{
		#region Properties

		private CameraId mCameraId;
		public CameraId CameraId
		{
			get { return mCameraId; }
			set { mCameraId = value; }
		}

		/// <summary>
		/// Backing field for Enable.
		/// </summary>
		private TBool mIsOn;
		public TBool Enable
		{
			get { return mIsOn; }
			set { mIsOn = value; }
		}

		private TU32 mMinHigh;
		public TU32 MinHighLevel
		{
			get { return mMinHigh; }
			set { mMinHigh = value; }
		}

		private TU32 mMaxLow;
		public TU32 MaxLowLevel
		{
			get { return mMaxLow; }
			set { mMaxLow = value; }
		}

		private TU32 mFirstThreshold;
		public TU32 Threshold1
		{
			get { return mFirstThreshold; }
			set { mFirstThreshold = value; }
		}

		private TU32 mSecondThreshold;
		public TU32 Threshold2
		{
			get { return mSecondThreshold; }
			set { mSecondThreshold = value; }
		}

		private TU32 mIntensityStep;
		public TU32 Step
		{
			get { return mIntensityStep; }
			set { mIntensityStep = value; }
		}

		/// <summary>
		/// (internal command not directly used by client software)
		/// </summary>
		[DefaultValue(false)]
		public override bool IsInternal
		{
			// Returns a constant false, matching its DefaultValue attribute.
			get { return false; }
		}

		#endregion


		#region Func_Id, Func_Name, Func_InterfaceId

		public const byte FunctionId = 9;

		public override byte Func_Id
		{
			get { return FunctionId; }
		}

		public override string Func_Name
		{
			get { return "SetLineStretch"; }
		}

		public override byte Func_InterfaceId
		{
			get { return 0x33; }
		}

		#endregion


		#region Common

		public override TU16 DefaultTimeOut
		{
			get { return new TU16(0); }
		}
		
		#endregion


		#region Constructors
		
		/// <summary>
		/// Defaults are IllegalCameraId, stretch on, min high 15360, max low 512, both thresholds
		/// 15000 and step 32. The min high default is therefore thirty times the max low default.
		/// </summary>
		public SetLineStretchRequest()
		{
			mCameraId = CameraId.IllegalCameraId;
			mIsOn = new TBool(true);
			mMinHigh = new TU32(0x3C00u); // 15*1024
			mMaxLow = new TU32(0x0200u); // 0.5*1024 
			mFirstThreshold = new TU32(15000u);
			mSecondThreshold = new TU32(15000u);
			mIntensityStep = new TU32(32u);
		}

		/// <summary>
		/// Stores the arguments as given. Nothing here checks that MaxLowLevel stays below
		/// MinHighLevel or that the two thresholds are ordered.
		/// </summary>
		public SetLineStretchRequest(CameraId cameraId, TBool enable, TU32 minHighLevel, TU32 maxLowLevel, TU32 threshold1, TU32 threshold2, TU32 step)
		{
			mCameraId = cameraId;
			mIsOn = enable;
			mMinHigh = minHighLevel;
			mMaxLow = maxLowLevel;
			mFirstThreshold = threshold1;
			mSecondThreshold = threshold2;
			mIntensityStep = step;
		}

		#endregion
	}
}
