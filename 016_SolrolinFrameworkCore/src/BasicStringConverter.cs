using System;
using System.ComponentModel;
using System.Globalization;

namespace Solrolin.Framework.Core
{
	/// <summary>
	/// Converts values from and to their invariant string form (plug-in XML parameters, property
	/// files). Returns null where a type has no string form or the text does not convert.
	/// </summary>
	public static class BasicStringConverter
	{
		public static object ConvertFromString(string text, Type targetType)
		{
			if (text == null || targetType == null)
			{
				return null;
			}
			if (targetType == typeof(string) || targetType == typeof(object))
			{
				return text;
			}
			try
			{
				if (targetType.IsEnum)
				{
					return Enum.Parse(targetType, text, true);
				}
				TypeConverter converter = TypeDescriptor.GetConverter(targetType);
				if (converter != null && converter.CanConvertFrom(typeof(string)))
				{
					return converter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static string ConvertToString(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is string)
			{
				return (string)value;
			}
			try
			{
				TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
				if (converter != null && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
				{
					return converter.ConvertToString(null, CultureInfo.InvariantCulture, value);
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
