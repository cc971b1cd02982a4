/*
 * Named record of a language and country choice, starting at LanguageList.Auto and
 * CountryList.Empty until set.
 */
using App.Services.Utils;

namespace App.Services.Poco
{
	public class LanguagePoco : NamePoco
	{
		private string language = LanguageList.Auto;
		private string country = CountryList.Empty;

		public string Language
		{
			get { return language; }
			set { language = value; }
		}

		public string Country
		{
			get { return country; }
			set { country = value; }
		}
	}
}
