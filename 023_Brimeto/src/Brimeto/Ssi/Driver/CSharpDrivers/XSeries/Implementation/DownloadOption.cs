/*
 * Stores download settings for IDownloadOption: an auto-download flag and a destination folder,
 * both unchecked read-write properties.
 */
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Implementation
{
	public class DownloadOption : IDownloadOption
	{
		bool autoDownloadFile;
		
		public DownloadOption()
		{
		}

		public bool AutoDownloadFile
		{
			get
			{
				return autoDownloadFile;
			}
			set
			{
				autoDownloadFile = value;
			}
		}

		/// <summary>
		/// Stays null until DownloadFileFolder is assigned.
		/// </summary>
		string downloadFileFolder;

		public string DownloadFileFolder
		{
			get
			{
				return downloadFileFolder;
			}
			set
			{
				downloadFileFolder = value;
			}
		}
	}
}
