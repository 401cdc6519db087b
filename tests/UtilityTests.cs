/*
 * Tests the units and format type converters: the list of standard values, how units split into an
 * SI prefix and base units, and which inputs the format converter accepts.
 */
using System.Linq;

using Agilent.TMFramework.ComponentModel.Utility;
using Agilent.TMFramework.ResultsManagement;
using Xunit;

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class UtilityTests
	{
		[Fact]
		public void StandardValuesHoldEveryUnit()
		{
			// With a null context, the standard values list each unit's abbreviation and then its
			// full name, in table order.
			string[] values = new UnitsConverter().GetStandardValues(null).Cast<string>().ToArray();

			Assert.Equal(new[] { "V", "Volts", "A", "Amps", "Hz", "Hertz", "s", "Seconds", "W", "Watts", "Ohm", "Ohms" }, values);
		}

		/// <summary>
		/// A leading prefix letter is split off from the units. "m" alone parses as milli with
		/// empty units. Unknown units such as "kX" return false, with the prefix Unit and the units
		/// null.
		/// </summary>
		[Theory]
		[InlineData("uA", true, SiPrefix.Micro, "Amps")]
		[InlineData("kHz", true, SiPrefix.Kilo, "Hertz")]
		[InlineData("m", true, SiPrefix.Milli, "")]
		[InlineData("Ohm", true, SiPrefix.Unit, "Ohms")]
		[InlineData("kX", false, SiPrefix.Unit, null)]
		public void ParseUnitsSplitsPrefixAndUnits(string units, bool parsed, SiPrefix scale, string baseUnits)
		{
			SiPrefix actualScale;
			string actualUnits;

			Assert.Equal(parsed, new UnitsConverter().ParseUnits(null, units, out actualScale, out actualUnits));
			Assert.Equal(scale, actualScale);
			Assert.Equal(baseUnits, actualUnits);
		}

		[Fact]
		public void FormatConverterTakesStringsOnly()
		{
			FormatConverter converter = new FormatConverter();

			// A string input is returned unchanged, and a non-string input gives null.
			Assert.Equal("E", converter.ConvertFrom(null, null, "E"));
			Assert.Null(converter.ConvertFrom(null, null, 1.0));
		}
	}
}
