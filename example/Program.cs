using System;
using System.ComponentModel;

using Agilent.TMFramework.ComponentModel.LimitCheckers;

namespace Example
{
	/// <summary>
	/// Checks a passing and a failing value with each limit checker, and one array, printing each
	/// Outcome after the records that the results log publishes.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			Container container = new Container();

			SingleSidedLimitChecker single = new SingleSidedLimitChecker(container);
			single.ReportingName = "Current";
			single.Limit = 2.0;
			single.ComparisonType = SingleSidedComparisonType.LessThan;
			foreach (object value in new object[] { 1.5, 2.5 })
			{
				single.Check(value);
				Console.WriteLine("Current: " + single.Outcome);
			}
			single.Limit = new double[] { 2.0, 2.0, 2.0 };
			single.Check(new double[] { 1.0, 1.9, 1.5 });
			Console.WriteLine("Currents: " + single.Outcome);

			TwoSidedLimitChecker two = new TwoSidedLimitChecker(container);
			two.ReportingName = "Voltage";
			two.LowerLimit = 4.75;
			two.UpperLimit = 5.25;
			two.ComparisonType = TwoSidedComparisonType.MinMaxInclusive;
			foreach (object value in new object[] { 5.0, 5.5 })
			{
				two.Check(value);
				Console.WriteLine("Voltage: " + two.Outcome);
			}
		}
	}
}
