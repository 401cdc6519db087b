using System;
using System.Collections.Specialized; 
using System.ComponentModel;
using System.Globalization;

using Agilent.TMFramework.ResultsManagement;

namespace Agilent.TMFramework.ComponentModel.Utility
{
	/// <summary>
	/// Provides TypeConversion for DC voltage and current property descriptors.
	/// </summary>
	public partial class UnitsConverter : TypeConverter
	{
		/// <summary>
		/// Returning false lets users enter units that are not in the standard list.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The collection is static and built on first use, so every converter instance shares
			// one list.
			if (m_standardValues == null)
			{
				InitializeStandardValues();
			}

			return m_standardValues;
		}

		private void InitializeStandardValues()
		{
			// abbreviated and full names
			string[] units = new string[Results.Units.Count() * 2];

			// populate entire list (reduce redundancy in sorted nameValueCollection)
			for (int i = 0; i < Results.Units.Count() * 2; i+=2)
			{
				// get Abbreviated name
				units[i] = Results.Units.GetAbbreviated(i / 2);
				// Set in nameValue collection
				m_sortedStandardUnits[units[i]] = units[i];

				// get full name
				units[i+1] = Results.Units.GetFullName(i / 2);
				//set in nameValue collection
				m_sortedStandardUnits[units[i+1]] = units[i+1];
			}

			m_standardValues = new StandardValuesCollection(units);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// currently supports users supplying strings that individually contain suffixes only
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Strings pass through unchanged; any other input returns null rather than throwing.
			if (value is string)
			{
				return value;
			}

			return null;
		}

		/// <summary>
		/// Parses a string containing an SI prefix and an optional units suffix (volts, amps) into
		/// its constituent parts.  For example, "DCCurrent.Properties.SuffixConverter.uA" passes "uA" and returns 
		/// <seealso cref="SiPrefix.Micro"/> and "Amps".
		/// </summary>
		/// <param name="context">A service provider</param>
		/// <param name="units">The suffix to parse</param>
		/// <param name="scale">The SiPrefix</param>
		/// <param name="baseUnits">The units (without the SiPrefix)</param>
		public bool ParseUnits(IServiceProvider context, string units, out SiPrefix scale, out string baseUnits)
		{
			return ParseUnits(context, units, out scale, out baseUnits, false, true);
		}

		/// <summary>
		/// Parses units into an SI prefix, given by its symbol or its name, and a units suffix.
		/// Each prefix is tried before no prefix (Unit); returns false, with Unit and null, when
		/// nothing fits.
		/// </summary>
		/// <param name="unitsRequired">Whether a prefix alone, without units, is refused</param>
		/// <param name="standardUnits">Whether the units must be standard units</param>
		public bool ParseUnits(IServiceProvider context, string units, out SiPrefix scale, out string baseUnits, bool unitsRequired, bool standardUnits)
		{
			if (m_standardValues == null)
			{
				InitializeStandardValues();
			}

			for (int loop = 1; units != null && loop <= m_siPrefixes.Length; loop++)
			{
				// Unit, at index 0, comes last and has no symbol or name to strip
				int i = loop % m_siPrefixes.Length;
				foreach (string prefix in new string[] { m_siSymbols[i], (i == 0) ? String.Empty : m_siPrefixes[i] })
				{
					if (!units.StartsWith(prefix, StringComparison.Ordinal))
					{
						continue;
					}
					string suffix = GetSuffix(units.Substring(prefix.Length), standardUnits ? m_sortedStandardUnits : null);
					if (suffix != null || (!unitsRequired && units.Length == prefix.Length))
					{
						scale = (SiPrefix)Enum.Parse(typeof(SiPrefix), m_siPrefixes[i]);
						baseUnits = (suffix == null) ? String.Empty : suffix;
						for (int unit = 0; unit < Results.Units.Count(); unit++)
						{
							if (String.Compare(suffix, Results.Units.GetAbbreviated(unit), true) == 0 || String.Compare(suffix, Results.Units.GetFullName(unit), true) == 0)
							{
								baseUnits = Results.Units.GetFullName(unit);
							}
						}
						return true;
					}
				}
			}

			scale = SiPrefix.Unit;
			baseUnits = null;
			return false;
		}

		/// <summary>
		/// Attempts to find TSR-scanned suffix.
		/// </summary>
		private string GetSuffix(string suffix, NameValueCollection suffixes)
		{
			if (suffix == null || suffix == String.Empty)
			{
				return null;
			}
                                              
			string key;
			
			// A single leading '-' or space is removed before the lookup, e.g. "-mV" becomes "mV".
			if (suffix[0] == '-' || suffix[0] == ' ')
			{
				key = suffix.Substring(1);
			}
			else
			{
				key = suffix;
			}

			// A null collection accepts any key; otherwise the key has to be present in the
			// collection.
			if (suffixes == null || suffixes[key] != null)
			{
				return key;
			}

			return null;
		}

		#region Fields
		private static StandardValuesCollection m_standardValues;
		private static string[] m_siPrefixes = Enum.GetNames(typeof(SiPrefix));
		private static string[] m_siSymbols = { String.Empty, "p", "n", "u", "m", "k", "M", "G" };
		private static NameValueCollection m_sortedStandardUnits = new NameValueCollection();
		#endregion
	}
}
