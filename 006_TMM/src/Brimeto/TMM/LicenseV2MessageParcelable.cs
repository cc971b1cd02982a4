/*
 * Carries one license message across Binder. WriteToParcel writes Id, Source, Status, Detail and
 * Error in that order, and the private parcel constructor reads them back in the same order
 * through ReadFromParcel. GetCreator supplies the factory that parcel readers use to rebuild
 * instances.
 */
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
	// Parcelable class.
	public class LicenseV2MessageParcelable : Java.Lang.Object, IParcelable, ILicenseV2Message
	{
		public virtual string Id { get; set; }

		public virtual string Source { get; set; }

		/// <summary>
		/// The status can be 0 (RED), 1 (YELLOW) or 2 (GREEN).
		/// </summary>
		public virtual int Status { get; set; }

		public virtual string Detail { get; set; }

		/// <summary>
		/// The cause of the Status being RED.
		/// </summary>
		public virtual string Error { get; set; }

		public LicenseV2MessageParcelable()
		{
		}


        private LicenseV2MessageParcelable(Parcel source)
		{
            ReadFromParcel(source);
		}


        /// <summary>
        /// No file descriptors are written, so the content flags are 0.
        /// </summary>
        public int DescribeContents()
		{
			return 0;
		}

        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
			dest.WriteString(Id);
			dest.WriteString(Source);
			dest.WriteInt(Status);
			dest.WriteString(Detail);
			dest.WriteString(Error);
		}


		/// <summary>
		/// Must read exactly the types and order WriteToParcel writes; swapping Status with a
		/// string field would shift every later read.
		/// </summary>
		private void ReadFromParcel(Parcel source)
		{
			Id = source.ReadString();
			Source = source.ReadString();
			Status = source.ReadInt();
			Detail = source.ReadString();
			Error = source.ReadString();
		}


		[ExportField("CREATOR")]
		public static GenericParcelableCreator<LicenseV2MessageParcelable> GetCreator()
		{
			return new GenericParcelableCreator<LicenseV2MessageParcelable>((parcel) => new LicenseV2MessageParcelable(parcel));
		}
	}
}
