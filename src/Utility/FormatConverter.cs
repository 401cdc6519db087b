/*
 * Lets a designer property accept any string as a format, passing it through unchanged, while also
 * holding a short fixed list of suggested values.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.TMFramework.ComponentModel.Utility
{
	/// <summary>
	/// Type converter offering format strings as standard values.
	/// </summary>
	public class FormatConverter : TypeConverter
	{
		public FormatConverter() { }

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the string itself; a non-string yields null instead of reaching the base
		/// conversion.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return value;
			}
			return null;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}
		/// <summary>
		/// Standard values are reported as unsupported and non-exclusive, so this three-entry list
		/// is returned only when requested directly.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			string[] floatChoices = new string[3];
			floatChoices[0] = "D";
			floatChoices[1] = "E";
			floatChoices[2] = "MoreOnTheWay";

			return new StandardValuesCollection(floatChoices);
		}
	}
}
