// Stand-in for the framework that hosts these components: its results log, which writes each
// published record as one line to standard output, and the types that describe a result.
using System;
using System.Globalization;
using System.Text;

namespace Agilent.TMFramework.ResultsManagement
{
	public enum ResultsLevel { None, All }

	public enum SiPrefix { Unit, Pico, Nano, Micro, Milli, Kilo, Mega, Giga }

	public enum IntegerFormats { Decimal }

	public enum StringFormats { CRLF }

	public enum ResultsComparison
	{
		MinMaxInclusive, MinMaxExclusive, MinExclusiveMaxInclusive, MinInclusiveMaxExclusive,
		OutsideMinMaxExclusive, OutsideMinExclusiveMaxInclusive, OutsideMinInclusiveMaxExclusive,
	}

	public enum ResultsThresholdComparison { Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual }

	public enum ResultsStringComparison { Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual }

	public enum ResultsJudgment { Undefined, Good, Error }

	/// <summary>
	/// Attributes that decorate a published value.
	/// </summary>
	public class Decorations
	{
	}

	public class FloatDecorations : Decorations
	{
		public string Units { get; set; }
		public SiPrefix Prefix { get; set; }
		public int SignificantDigits { get; set; }
	}

	public class IntegerDecorations : Decorations
	{
		public IntegerFormats IntegerFormat { get; set; }
	}

	public class StringDecorations : Decorations
	{
		public StringFormats StringFormat { get; set; }
	}

	/// <summary>
	/// The results log. An Open call starts a record, each Add call appends its fields, and
	/// Publish writes the record as one line, its kind and then name=value in the order added.
	/// </summary>
	public static class Results
	{
		private static StringBuilder s_record;

		/// <summary>
		/// The names of the standard fields.
		/// </summary>
		public static class Names
		{
			public const string Measurement = "Measurement";
			public const string Name = "Name";
			public const string Value = "Value";
			public const string Location = "Location";
		}

		/// <summary>
		/// The standard units, each with its abbreviation and full name.
		/// </summary>
		public static class Units
		{
			private static string[,] s_units =
			{
				{ "V", "Volts" }, { "A", "Amps" }, { "Hz", "Hertz" }, { "s", "Seconds" }, { "W", "Watts" }, { "Ohm", "Ohms" },
			};

			public static int Count()
			{
				return s_units.GetLength(0);
			}

			public static string GetAbbreviated(int i)
			{
				return s_units[i, 0];
			}

			public static string GetFullName(int i)
			{
				return s_units[i, 1];
			}
		}

		public static void OpenRecord(string kind)
		{
			s_record = new StringBuilder(kind);
		}

		public static void OpenMeasurementRecord(string name, Int64 value, IntegerFormats format, int digits)
		{
			OpenMeasurement(name, value);
			Add("Format", format);
			Add("Digits", digits);
		}

		public static void OpenMeasurementRecord(string name, double value, SiPrefix prefix, string units, int significantDigits)
		{
			OpenMeasurement(name, value);
			Add("Prefix", prefix);
			Add("Units", units);
			Add("SignificantDigits", significantDigits);
		}

		public static void OpenMeasurementRecord(string name, string value, StringFormats format)
		{
			OpenMeasurement(name, value);
			Add("Format", format);
		}

		public static void AddValue(string name, object value)
		{
			Add(name, value);
		}

		public static void AddValue(string name, object value, string units)
		{
			Add(name, value);
			Add("Units", units);
		}

		/// <summary>
		/// A one-line record keeps the string as it is, whatever its format.
		/// </summary>
		public static void AddValue(string name, string value, StringFormats format)
		{
			Add(name, value);
		}

		public static void AddLimitsCheck(object lowerLimit, object upperLimit, ResultsComparison comparison, ResultsJudgment judgment)
		{
			Add("LowerLimit", lowerLimit);
			Add("UpperLimit", upperLimit);
			Add("Comparison", comparison);
			Add("Judgment", judgment);
		}

		public static void AddLimitsCheck(object limit, ResultsThresholdComparison comparison, ResultsJudgment judgment)
		{
			Add("Limit", limit);
			Add("Comparison", comparison);
			Add("Judgment", judgment);
		}

		public static void AddLimitsCheck(string limit, ResultsStringComparison comparison, ResultsJudgment judgment)
		{
			Add("Limit", limit);
			Add("Comparison", comparison);
			Add("Judgment", judgment);
		}

		public static void AddLimitsCheck(string limit, ResultsJudgment judgment)
		{
			Add("Limit", limit);
			Add("Judgment", judgment);
		}

		public static void AddCondition(string name, int value, IntegerFormats format, int digits)
		{
			Add(name, value);
		}

		/// <summary>
		/// Writes the open record to standard output and starts afresh.
		/// </summary>
		public static void Publish()
		{
			if (s_record != null)
			{
				Console.Out.WriteLine(s_record.ToString());
				s_record = null;
			}
		}

		private static void OpenMeasurement(string name, object value)
		{
			OpenRecord(Names.Measurement);
			Add(Names.Name, name);
			Add(Names.Value, value);
		}

		private static void Add(string name, object value)
		{
			s_record.Append(' ').Append(name).Append('=').Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}
