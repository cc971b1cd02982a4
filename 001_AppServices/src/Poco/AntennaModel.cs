using Brimeto.Ems.Lsi;

namespace App.Services.Poco
{
	/// <summary>
	/// Holds an antenna model's name, type code and its measure methods.
	/// </summary>
	public class AntennaModel
	{
		/// <summary>
		///     Construct of AntennaModel
		/// </summary>
		public AntennaModel()
		{
		}

		/// <summary>
		/// A null antenna leaves every field at its default.
		/// </summary>
		public AntennaModel(IAntenna antenna)
		{
			if (antenna != null)
			{
				MeasureMethod = antenna.MeasureMethod;
				Name = antenna.Name;
				TypeCode = antenna.Type;
			}
		}

		/// <summary>
		///     Gets or sets measure method
		/// </summary>
		public string[] MeasureMethod { get; set; }

		/// <summary>
		///     Gets or sets name of antenna
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		///     Get or set the type of antenna
		/// </summary>
		public int TypeCode { get; set; }

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		///     If two AntennaModel's name and TypeCode are identical,it return true.
		///     otherwise return false.
		/// </summary>
		/// <param name="obj">The other AntennaModel</param>
		/// <returns>
		///     Returns true, if two names and typeCode are equal,otherwise
		///     returns false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Equality compares Name and TypeCode only; MeasureMethod is not compared.
			if (!(obj is AntennaModel) || obj == null)
			{
				return false;
			}
			var antennaModel = obj as AntennaModel;
			return antennaModel.Name == Name && antennaModel.TypeCode == TypeCode;
		}

		/// <summary>
		/// The hash comes from Name and TypeCode, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = Name != null ? Name.GetHashCode() : 0;
				return (hash * 397) ^ TypeCode;
			}
		}
	}
}
