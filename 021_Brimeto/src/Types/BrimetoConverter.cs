/*
 * Acts as a TypeConverter between strings and the types that is_BrimetoType accepts. Converting to
 * string uses the value's ToString. Converting from a string, or to one of those types, builds a
 * new instance through Void_Cast and has it parse the value's text. Any other pairing falls
 * through to MyTypeConverter.
 */
using System;
using System.ComponentModel;

namespace Brimeto.Types
{
	partial class BrimetoConverter : MyTypeConverter
	{
		private readonly Type[] ks = new Type[]
		{
			typeof(TBool),
			typeof(TU8),
			typeof(TS8),
			typeof(TU16),
			typeof(TS16),
			typeof(TU32),
			typeof(TS32),
			typeof(TU64),
			typeof(TS64),
			typeof(TD32),
			typeof(TD64),
			typeof(TStringA),
			typeof(TStringW),
			typeof(TBlob)
		};
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if( is_BrimetoType(sourceType))
			{
				return true;
			}
			if(sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (is_BrimetoType(destinationType))
			{
				return true;
			}
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if(value is string)
			{
				// The target type is read from the property being edited, so context and its
				// PropertyDescriptor must be set; with a null context this line throws
				// NullReferenceException.
				return Void_Cast(context.PropertyDescriptor.PropertyType, culture, value);
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					// A null value shows as an empty string instead of throwing.
					return string.Empty;
				}
				return value.ToString();
			}
			if(is_BrimetoType(destinationType))
			{
				// A non-string value also reaches the new instance only as its ToString text, so
				// the result carries no more than that text holds.
				return Void_Cast(destinationType, culture, value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		/// <summary>
		/// The type needs a public parameterless constructor; types without ICalrivoTypeParseString
		/// give null.
		/// </summary>
		private object Void_Cast(Type toType, System.Globalization.CultureInfo culture, object value)
		{
			var calrivo = Activator.CreateInstance(toType);
			if (calrivo is ICalrivoTypeParseString)
			{
				(calrivo as ICalrivoTypeParseString).ParseString(value == null ? null : value.ToString());
				return calrivo;
			}
			return null;
		}
	}
}
