/*
 * Tests the single-sided and two-sided limit checkers through the records they publish. Each test
 * builds a checker and runs Check inside Published, which captures standard output. It then
 * compares the checker's Outcome with the captured lines. Publish writes one line per record, so
 * the number of captured lines is the number of records. The results log and the publishing-level
 * table are static and shared by every test. That is why the assembly turns off parallel runs and
 * the level test puts the level back to All in a finally block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

using Agilent.TMFramework.ComponentModel.LimitCheckers;
using Agilent.TMFramework.Configuration;
using Agilent.TMFramework.ResultsManagement;
using Xunit;

// Results and the publishing level are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.TMFramework.ComponentModel.Tests
{
	public class LimitCheckerTests
	{
		/// <summary>
		/// Runs the action and returns the records it published to standard output.
		/// </summary>
		internal static string[] Published(Action action)
		{
			// Console.Out is saved so the finally block can restore it even when the action
			// throws, as it does in the exception tests; otherwise later output would keep going
			// into this writer.
			TextWriter original = Console.Out;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(original);
			}
			// Every record ends with a newline, so splitting on Environment.NewLine and dropping
			// empty entries gives one string per record; a run that publishes nothing gives an
			// empty array.
			return writer.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The limit is taken as object so the same helper serves a double, an int or an array
		/// limit; the checker passes a value that is less than the limit.
		/// </summary>
		private static SingleSidedLimitChecker LessThan(object limit)
		{
			SingleSidedLimitChecker checker = new SingleSidedLimitChecker(new Container());
			checker.ReportingName = "Current";
			checker.Limit = limit;
			checker.ComparisonType = SingleSidedComparisonType.LessThan;
			return checker;
		}

		/// <summary>
		/// ReportingName is left unset here, so records from these checkers carry an empty Name
		/// field.
		/// </summary>
		private static TwoSidedLimitChecker Between(object lower, object upper, TwoSidedComparisonType comparison)
		{
			TwoSidedLimitChecker checker = new TwoSidedLimitChecker();
			checker.LowerLimit = lower;
			checker.UpperLimit = upper;
			checker.ComparisonType = comparison;
			return checker;
		}

		[Fact]
		public void SingleSidedScalarCheckPassesAndFails()
		{
			SingleSidedLimitChecker checker = LessThan(2.0);

			// Single() also asserts that a scalar check publishes exactly one record. The
			// invariant culture writes 2.0 as "2", which is why the line reads Limit=2.
			string record = Published(() => checker.Check(1.5)).Single();
			Assert.Equal(Outcome.Pass, checker.Outcome);
			Assert.Equal("Measurement Name=Current Value=1.5 Prefix=Unit Units= SignificantDigits=0 Limit=2 Comparison=LessThan Judgment=Good Location=", record);

			record = Published(() => checker.Check(2.5)).Single();
			Assert.Equal(Outcome.Fail, checker.Outcome);
			Assert.EndsWith("Limit=2 Comparison=LessThan Judgment=Error Location=", record);
		}

		[Fact]
		public void SingleSidedLimitOfAnotherTypeIsConverted()
		{
			// An int limit of 5 is paired with a double measurement of 4.9, and the test expects a
			// pass with the limit printed as 5.
			SingleSidedLimitChecker checker = LessThan(5);

			string record = Published(() => checker.Check(4.9)).Single();

			Assert.Equal(Outcome.Pass, checker.Outcome);
			Assert.Contains(" Limit=5 Comparison=LessThan Judgment=Good ", record);

			checker.MeasuredValue = "abc";
			// A string stored in MeasuredValue and checked through the parameterless Check is
			// expected to throw ArgumentException naming MeasuredValue. Passing "abc" straight to
			// Check(value) throws InvalidOperationException instead, as the invalid-state test
			// shows.
			Assert.Equal("MeasuredValue", Assert.Throws<ArgumentException>(() => checker.Check()).ParamName);
		}

		[Fact]
		public void TwoSidedScalarCheckPassesAndFailsWithUnits()
		{
			TwoSidedLimitChecker checker = Between(4.75, 5.25, TwoSidedComparisonType.MinMaxInclusive);
			FloatDecorations decorations = new FloatDecorations();
			decorations.Units = "V";
			checker.Decorations = decorations;

			// Check() with no argument reads the value set here, while Check(5.5) below takes the
			// value directly.
			checker.MeasuredValue = 5.0;
			string record = Published(() => checker.Check()).Single();
			Assert.Equal(Outcome.Pass, checker.Outcome);
			// Units=V comes from the decorations; Prefix=Unit and SignificantDigits=0 are the
			// defaults of a fresh FloatDecorations.
			Assert.Contains("Value=5 Prefix=Unit Units=V SignificantDigits=0 LowerLimit=4.75 UpperLimit=5.25 Comparison=MinMaxInclusive Judgment=Good", record);

			record = Published(() => checker.Check(5.5)).Single();
			Assert.Equal(Outcome.Fail, checker.Outcome);
			Assert.Contains("Judgment=Error", record);
		}

		/// <summary>
		/// The in-range value 5.0 fails and the out-of-range values 4.0 and 6.0 pass for every
		/// Outside comparison. The two inline outcomes give the expected result exactly at 4.75 and
		/// at 5.25; for example, OutsideMinExclusiveMaxInclusive expects 4.75 to fail and 5.25 to
		/// pass.
		/// </summary>
		[Theory]
		[InlineData(TwoSidedComparisonType.OutsideMinMaxExclusive, Outcome.Fail, Outcome.Fail)]
		[InlineData(TwoSidedComparisonType.OutsideMinExclusiveMaxInclusive, Outcome.Fail, Outcome.Pass)]
		[InlineData(TwoSidedComparisonType.OutsideMinInclusiveMaxExclusive, Outcome.Pass, Outcome.Fail)]
		public void OutsideComparisonsPassOnlyOutsideTheLimits(TwoSidedComparisonType comparison, Outcome atLower, Outcome atUpper)
		{
			TwoSidedLimitChecker checker = Between(4.75, 5.25, comparison);

			// The records are discarded here; only the outcome after each check is kept, in input
			// order.
			Outcome[] outcomes = new double[] { 5.0, 4.0, 6.0, 4.75, 5.25 }
				.Select(value => { Published(() => checker.Check(value)); return checker.Outcome; }).ToArray();

			Assert.Equal(new[] { Outcome.Fail, Outcome.Pass, Outcome.Pass, atLower, atUpper }, outcomes);
		}

		[Fact]
		public void PublishOnlyGivesEmptyAndARecordWithoutLimits()
		{
			// a fresh two-sided checker compares MinMaxInclusive, the default ComparisonType declares
			TwoSidedLimitChecker checker = new TwoSidedLimitChecker();
			checker.LowerLimit = 4.75;
			checker.UpperLimit = 5.25;
			Published(() => checker.Check(3.0));
			Assert.Equal(Outcome.Fail, checker.Outcome);

			// With PublishOnly the record has no limit, comparison or judgment fields, and the
			// outcome is Empty rather than a pass or a fail.
			checker.ComparisonType = TwoSidedComparisonType.PublishOnly;
			string record = Published(() => checker.Check(3.0)).Single();

			Assert.Equal(Outcome.Empty, checker.Outcome);
			Assert.Equal("Measurement Name= Value=3 Prefix=Unit Units= SignificantDigits=0 Location=", record);
		}

		[Fact]
		public void ArrayCheckFailsOnAnyElementWithOneRecordEach()
		{
			// Each element is checked against the limit at its own index and gets its own record,
			// with Index appended after Location. The first element, 3.0, is not less than 2.0, so
			// the overall outcome is Fail even though the later elements pass.
			SingleSidedLimitChecker checker = LessThan(new double[] { 2.0, 2.0, 2.0 });

			string[] records = Published(() => checker.Check(new double[] { 3.0, 1.0, 1.0 }));

			Assert.Equal(Outcome.Fail, checker.Outcome);
			Assert.Equal(3, records.Length);
			Assert.EndsWith("Judgment=Error Location= Index=0", records[0]);
			Assert.EndsWith("Judgment=Good Location= Index=2", records[2]);
		}

		[Fact]
		public void OneElementLimitAppliesToEveryElement()
		{
			// A one-element limit is applied to all three elements, so every record shows Limit=2.
			SingleSidedLimitChecker checker = LessThan(new double[] { 2.0 });

			string[] records = Published(() => checker.Check(new double[] { 3.0, 1.0, 1.0 }));

			Assert.Equal(Outcome.Fail, checker.Outcome);
			Assert.Equal(3, records.Length);
			Assert.All(records, record => Assert.Contains(" Limit=2 ", record));
		}

		[Fact]
		public void TwoDimensionalMeasurementIsCheckedElementByElement()
		{
			TwoSidedLimitChecker checker = Between(new double[] { 4.75 }, new double[] { 5.25 }, TwoSidedComparisonType.MinMaxInclusive);

			// The 2×2 measurement is numbered 0 to 3 in row order: Index=0 is the element 6.0 at
			// [0,0], and Index=3 is [1,1].
			string[] records = Published(() => checker.Check(new double[,] { { 6.0, 5.0 }, { 5.0, 5.0 } }));

			Assert.Equal(Outcome.Fail, checker.Outcome);
			Assert.Equal(4, records.Length);
			Assert.Contains("Value=6 Prefix=Unit Units= SignificantDigits=0 LowerLimit=4.75 UpperLimit=5.25 Comparison=MinMaxInclusive Judgment=Error Location= Index=0", records[0]);
			Assert.EndsWith("Judgment=Good Location= Index=3", records[3]);

			// one limit pair per element: an early failure stays failed
			checker.LowerLimit = new double[] { 4.75, 4.75 };
			checker.UpperLimit = new double[] { 5.25, 5.25 };
			Published(() => checker.Check(new double[] { 6.0, 5.0 }));
			Assert.Equal(Outcome.Fail, checker.Outcome);
		}

		[Fact]
		public void InvalidStateThrowsWithItsMessage()
		{
			SingleSidedLimitChecker checker = LessThan(2.0);
			checker.MeasuredValue = null;
			Assert.Equal("MeasuredValue", Assert.Throws<ArgumentNullException>(() => checker.Check()).ParamName);

			// The expected message names System.Double, the type of the numeric limit in use.
			InvalidOperationException notConvertible = Assert.Throws<InvalidOperationException>(() => checker.Check("abc"));
			Assert.Equal("The value does not convert to the expected type System.Double.", notConvertible.Message);

			// A two-element limit against a three-element measurement is rejected with a size
			// error, unlike the one-element limit that is applied to every element.
			checker.Limit = new double[] { 2.0, 2.0 };
			ArgumentException sizes = Assert.Throws<ArgumentException>(() => checker.Check(new double[] { 1.0, 1.0, 1.0 }));
			Assert.Equal("The sizes of MeasuredValue and Limit do not match.", sizes.Message);
		}

		[Fact]
		public void PublishingLevelNoneSetsTheOutcomeWithoutARecord()
		{
			// Every switch with this category and name shares one level. Setting None therefore
			// affects every reader of that key, and the finally block restores All so that later
			// tests publish again.
			ResultsLevelPolicySwitch level = new ResultsLevelPolicySwitch("Sequencing", "Publishing Level");
			SingleSidedLimitChecker checker = LessThan(2.0);
			level.Level = ResultsLevel.None;
			try
			{
				// At level None nothing is written, but the outcome is still set.
				Assert.Empty(Published(() => checker.Check(1.0)));
				Assert.Equal(Outcome.Pass, checker.Outcome);
			}
			finally
			{
				level.Level = ResultsLevel.All;
			}
		}

		[Fact]
		public void StringCheckComparesEqualAndClears()
		{
			SingleSidedLimitChecker checker = new SingleSidedLimitChecker();
			// With the string compare type, the record uses the string measurement fields
			// (Format=CRLF), and the comparison is Equal without ComparisonType being set.
			checker.CompareTypeId = "System.String";
			checker.Limit = "OK";

			string record = Published(() => checker.Check("OK")).Single();
			Assert.Equal(Outcome.Pass, checker.Outcome);
			Assert.Contains("Value=OK Format=CRLF Limit=OK Comparison=Equal Judgment=Good", record);

			// ClearOutcome returns the checker to Undetermined, the state before any check.
			checker.ClearOutcome();
			Assert.Equal(Outcome.Undetermined, checker.Outcome);
		}

		[Fact]
		public void OutcomesMapToJudgments()
		{
			// Pass and Conditional map to Good, Fail and Abort map to Error, and Error,
			// Undetermined and Empty map to Undefined.
			Assert.Equal(ResultsJudgment.Good, LimitChecker.GetResultsJudgment(Outcome.Pass));
			Assert.Equal(ResultsJudgment.Good, LimitChecker.GetResultsJudgment(Outcome.Conditional));
			Assert.Equal(ResultsJudgment.Error, LimitChecker.GetResultsJudgment(Outcome.Fail));
			Assert.Equal(ResultsJudgment.Error, LimitChecker.GetResultsJudgment(Outcome.Abort));
			Assert.Equal(ResultsJudgment.Undefined, LimitChecker.GetResultsJudgment(Outcome.Error));
			Assert.Equal(ResultsJudgment.Undefined, LimitChecker.GetResultsJudgment(Outcome.Undetermined));
			Assert.Equal(ResultsJudgment.Undefined, LimitChecker.GetResultsJudgment(Outcome.Empty));
		}
	}
}
