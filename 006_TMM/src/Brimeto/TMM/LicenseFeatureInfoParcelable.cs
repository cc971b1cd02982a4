using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Org.Json;
using Brimeto.Ssi;

namespace Brimeto.TMM
{
    /// <summary>
    /// One feature of a licence, carried across processes as a name plus a JSON text in Data.
    /// </summary>
    public class LicenseFeatureInfoParcelable : Java.Lang.Object, IParcelable, ILicenseFeatureInfo
    {
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		public string Data { get; set; }


		/// <summary>
		/// Gets the data field.
		/// </summary>
		/// <returns>The data field.</returns>
		/// <param name="fieldName">Field name.</param>
		public string GetDataField(string fieldName)
		{
			// check to see if the field is present in json object
			var jsonObject = new JSONObject(Data);
			// A missing field yields an empty string rather than an exception; Data that is not
			// valid JSON still makes the constructor throw.
			if(!jsonObject.Has(fieldName))
			{
				return "";
			}
			return jsonObject.GetString(fieldName);
		}

		/// <summary>
		/// Gets the data items.
		/// </summary>
		/// <returns>The data items.</returns>
		public IList<IDictionary<string, string>> GetDataItems()
		{
			var items = new List<IDictionary<string, string>>();
			// convert the data to json array
			var jsonArray = new JSONArray(Data);
			// Data is parsed as a JSON array first, so text that is a single JSON object, not an
			// array, throws at that parse.
			if (jsonArray.Length() == 0)
			{
				for (int itemIndex = 0; itemIndex < jsonArray.Length(); itemIndex++)
				{
					var jsonObject = jsonArray.GetJSONObject(itemIndex);
					items.Add(ParseJsonObjectToDictionary(jsonObject));
				}
			}
			else
			{
				// when we have data set with request source
				var jsonObject = new JSONObject(Data);
				items.Add(ParseJsonObjectToDictionary(jsonObject));
			}

			return items;
		}


		/// <summary>
		/// Flattens one JSON object into a name-to-string map; nested values come back as their
		/// string form.
		/// </summary>
		private static Dictionary<string, string> ParseJsonObjectToDictionary(JSONObject item)
		{
			JSONArray jsonItemNames = item.Names();

			var itemAttributes = new Dictionary<string, string>();

			for (int attributeIndex = 0; attributeIndex < jsonItemNames.Length(); attributeIndex++)
			{
				var attributeName = jsonItemNames.GetString(attributeIndex);
				// Dictionary.Add throws on a repeated key, but JSON object names are already
				// unique.
				itemAttributes.Add(attributeName, item.GetString(attributeName));
			}

			return itemAttributes;
		}

		public LicenseFeatureInfoParcelable()
		{
		}


		private LicenseFeatureInfoParcelable(Parcel source)
		{
            ReadFromParcel(source);
		}


		public int DescribeContents()
		{
            return 0;
		}

		public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
            // Name then Data; ReadFromParcel must read in this same order.
            dest.WriteString(Name);
            dest.WriteString(Data);
		}


		private void ReadFromParcel(Parcel source)
		{
			Name = source.ReadString();
			Data = source.ReadString();
		}


		/// <summary>
		/// Android locates a Parcelable's creator through a static field named CREATOR, which this
		/// attribute exposes.
		/// </summary>
		[ExportField("CREATOR")]
		public static GenericParcelableCreator<LicenseFeatureInfoParcelable> GetCreator()
		{
			return new GenericParcelableCreator<LicenseFeatureInfoParcelable>((parcel) => new LicenseFeatureInfoParcelable(parcel));
		}
	}
}
