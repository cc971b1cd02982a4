using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Licence group sent from the service to clients, holding status messages, dates, ids, expiry
    /// counters and the licences themselves.
    /// </summary>
    public class LicenseGroupParcelable : Java.Lang.Object, IParcelable, ILicenseGroup
    {
		public IList<ILicenseV2Message> Messages => messages;

		/// <summary>
		/// Gets or sets the issued.
		/// </summary>
		/// <value>The issued.</value>
		public string Issued { get; set; }

		/// <summary>
		/// Gets or sets the expires.
		/// </summary>
		/// <value>The expires.</value>
		public string Expires { get; set; }

		/// <summary>
		/// Gets or sets the app I.
		/// </summary>
		/// <value>The app I.</value>
		public string AppID { get; set; }

		/// <summary>
		/// Gets or sets the user identifier.
		/// </summary>
		/// <value>The user identifier.</value>
		public string UserID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Brimeto.TMM.LicenseGroupParcelable"/> has expired.
		/// </summary>
		/// <value><c>true</c> if has expired; otherwise, <c>false</c>.</value>
		public bool HasExpired { get; set; }

		/// <summary>
		/// Gets or sets the days until expired.
		/// </summary>
		/// <value>The days until expired.</value>
		public int DaysUntilExpired { get; set; }

		/// <summary>
		/// Gets or sets the days since last fetched.
		/// </summary>
		/// <value>The days since last fetched.</value>
		public int DaysSinceLastFetched { get; set; }

		public IList<ILicenseInfo> GetLicenses()
		{
			return licenses;
		}

		/// <summary>
		/// Both lists start empty and ReadFromParcel only appends to them, so a freshly unparcelled
		/// group holds exactly what was sent.
		/// </summary>
		private List<ILicenseV2Message> messages = new List<ILicenseV2Message>();

		private List<ILicenseInfo> licenses = new List<ILicenseInfo>();

		public LicenseGroupParcelable()
		{
		}


		private LicenseGroupParcelable(Parcel source)
		{
            ReadFromParcel(source);
		}


		public int DescribeContents()
		{
            return 0;
		}

		/// <summary>
		/// The field order is the wire format; ReadFromParcel must mirror it exactly, and inserting
		/// a field on only one side shifts every later read.
		/// </summary>
		public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
            dest.WriteList(messages);
            dest.WriteString(Issued);
            dest.WriteString(Expires);
            dest.WriteString(AppID);
            dest.WriteString(UserID);
            // HasExpired is sent as 1 or 0, and the reader treats only 1 as true.
            dest.WriteInt(HasExpired ? 1 : 0);
            dest.WriteInt(DaysUntilExpired);
            dest.WriteInt(DaysSinceLastFetched);
			dest.WriteList(licenses);

		}


		private void ReadFromParcel(Parcel source)
		{
			// The class loader of the element type lets ReadArrayList rebuild
			// LicenseV2MessageParcelable items; the Cast fails if any element has another type.
			messages.AddRange(source.ReadArrayList(new LicenseV2MessageParcelable().Class.ClassLoader).Cast<LicenseV2MessageParcelable>());
			Issued = source.ReadString();
			Expires = source.ReadString();
			AppID = source.ReadString();
			UserID = source.ReadString();
			HasExpired = source.ReadInt() == 1;
			DaysUntilExpired = source.ReadInt();
			DaysSinceLastFetched = source.ReadInt();
			// Licences were written last, so they are read last.
			licenses.AddRange(source.ReadArrayList(new LicenseInfoParcelable().Class.ClassLoader).Cast<LicenseInfoParcelable>());
		}


		[ExportField("CREATOR")]
		public static GenericParcelableCreator<LicenseGroupParcelable> GetCreator()
		{
			return new GenericParcelableCreator<LicenseGroupParcelable>((parcel) => new LicenseGroupParcelable(parcel));
		}
	}
}
