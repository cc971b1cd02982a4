using System;

namespace ProductInfo
{
	/// <summary>
	/// The tag that specify the compatible version of host SDK.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	internal class SdkVersionAttribute : Attribute
	{
		/// <summary>
		/// Rejects a null version with ArgumentNullException, so Version is never null when read.
		/// </summary>
		public SdkVersionAttribute(string version)
		{
			if (version == null)
			{
				throw (new ArgumentNullException("version"));
			}
			
			compatibleVersion = version;
		}
		
		private string compatibleVersion;

		/// <summary>
		/// The setter is private, so the version can only be set through the constructor.
		/// </summary>
		public string Version
		{
			get
			{
				return compatibleVersion;
			}
			private set
			{
				compatibleVersion = value;
			}
		}
	}
}
