/*
 * Reports a fixed internal-only management mode and an instrument file folder that starts empty
 * and is freely reassigned.
 */
using Brimeto.Ssi.Interfaces.Scanner;

namespace ProductInfo
{
	class ScanManager : IManagementInternalStorage, IScanManagement
	{
		string instrumentFileFolder;
		/// <summary>
		/// Set only in the constructor, so NextScanId always returns 0.
		/// </summary>
		readonly int nextScanId;

		public ScanManager()
		{
			this.instrumentFileFolder = string.Empty;
			this.nextScanId = 0;
		}


		public ScanManageType ScanManageType { get { return ScanManageType.InternalManageOnly; } }
		public string InstrumentFileFolder { get { return instrumentFileFolder; } set { instrumentFileFolder = value; } }
		public int NextScanId { get { return nextScanId; } }

	}
}
