using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Brimeto.Ssi;

namespace Brimeto.TMM
{
    /// <summary>
    /// One licence in a group; only Source, HasExpired and UTCExpiryDateTime cross the process
    /// boundary.
    /// </summary>
    public class LicenseInfoParcelable : Java.Lang.Object, IParcelable, ILicenseInfo
    {
		/// <summary>
		/// Gets or sets the source.
		/// </summary>
		/// <value>The source.</value>
		public string Source { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Brimeto.TMM.LicenseInfoParcelable"/> has expired.
		/// </summary>
		/// <value><c>true</c> if has expired; otherwise, <c>false</c>.</value>
		public bool HasExpired { get; set; }

		/// <summary>
		/// Gets or sets the expiry date.
		/// </summary>
		/// <value>The expiry date.</value>
		public string UTCExpiryDateTime { get; set; }

		public ILicenseFeatureInfo GetLicenseFeature(string name)
		{
			return GetLicenseFeatureInfoFunc.Invoke(name);  
		}

		/// <summary>
		/// Not parcelled, so on a received instance it stays the default lambda and
		/// GetLicenseFeature returns null until a caller sets it.
		/// </summary>
		public Func<string, ILicenseFeatureInfo> GetLicenseFeatureInfoFunc { get; set; } = (name) => null;

		public LicenseInfoParcelable()
		{
		}


		private LicenseInfoParcelable(Parcel source)
		{
            ReadFromParcel(source);
		}


		public int DescribeContents()
		{
            return 0;
		}

		/// <summary>
		/// Source, the expiry flag as an int, then the expiry string; ReadFromParcel reads them in
		/// this order.
		/// </summary>
		public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
            dest.WriteString(Source);
            dest.WriteInt(HasExpired ? 1 : 0);
            dest.WriteString(UTCExpiryDateTime);
		}


		private void ReadFromParcel(Parcel source)
		{
			Source = source.ReadString();
			// Only the value 1 counts as expired; any other int reads as false.
			HasExpired = source.ReadInt() == 1;
			UTCExpiryDateTime = source.ReadString();
		}


		[ExportField("CREATOR")]
		public static GenericParcelableCreator<LicenseInfoParcelable> GetCreator()
		{
			return new GenericParcelableCreator<LicenseInfoParcelable>((parcel) => new LicenseInfoParcelable(parcel));
		}
	}
}
