using System.ComponentModel.Design;

using Agilent.TMFramework;
using Agilent.TMFramework.ResultsManagement;
using Agilent.TMFramework.Configuration;

namespace Agilent.TMFramework.ComponentModel.LimitCheckers
{
	/// <summary>
	/// Represents the outcome of a limit check and has methods to publish results to the ResultsLog
	/// </summary>
	public interface ILimitCheck : ITmComponent
	{
		/// <summary>
		/// Performs actual checking and updates the outcome
		/// </summary>
		void Check();

		/// <summary>
		/// Performs actual checking with an input object
		/// </summary>
		/// <param name="result"></param>
		void Check(object result);

		/// <summary>
		/// Gets the current state of the outcome.
		/// </summary>
		Outcome Outcome { get;}
	}
    
	/// <summary>
	/// The outcome of a limit check. Undetermined is the default value, from which the array
	/// checks start.
	/// </summary>
	public enum Outcome
	{
		/// <summary>
		/// No check has set the outcome yet.
		/// </summary>
		Undetermined,

		///<summary>
		/// The result met the limits.
		/// </summary>
		Pass,

		///<summary>
		/// The result did not meet the limits.
		/// </summary>
		Fail,

		///<summary>
		/// The result was published without a check.
		/// </summary>
		Conditional,

		///<summary>
		/// The result was published only, so there is no outcome.
		/// </summary>
		Empty,

		///<summary>
		/// The check ended in an error.
		/// </summary>
		Error,

		///<summary>
		/// The check was aborted.
		/// </summary>
		Abort,

		///<summary>
		/// The outcome cannot be known.
		/// </summary>
		Unknown,
	}

	/// <summary>
	/// The order of the members sets their numeric values, which persisted settings and the
	/// DefaultValue attributes may depend on; append rather than reorder.
	/// </summary>
	public enum SingleSidedComparisonType 
	{ 
		/// <summary>
		/// The result must be greater than or equal to the limit.
		/// </summary>
		GreaterThanOrEqual, 
   
		///<summary>
		/// The result must be less than or equal to the limit.
		/// </summary>
		LessThanOrEqual, 
   
		///<summary>
		/// The result must be greater than the limit.
		/// </summary>
		GreaterThan, 
		
		///<summary>
		/// The result must be less than the limit.
		/// </summary>
		LessThan, 
   
		///<summary>
		/// The result must be equal to the limit.
		/// </summary>
		Equal,
		
		///<summary>
		/// The result must not equal the limit.
		/// </summary>
		NotEqual,

		///<summary>
		/// The result will not be checked, but merely published to the results log.
		/// </summary>
		PublishOnly,
	}

	/// <summary>
	/// Keep the member order stable, since the numeric values follow it; PublishOnly is the last
	/// member in both enums.
	/// </summary>
	public enum TwoSidedComparisonType
	{
		/// <summary>
		/// The result must be between the limits (inclusive).
		/// </summary>
		MinMaxInclusive, 
   
		///<summary>
		/// The result must be between the limits (exclusive).
		/// </summary>
		MinMaxExclusive, 
   
		///<summary>
		/// The result must be between the limits (min inclusive, max exclusive).
		/// </summary>
		MinInclusiveMaxExclusive, 
		
		///<summary>
		/// The result must be between the limits (min exclusive, max inclusive).
		/// </summary>
		MinExclusiveMaxInclusive, 
   
		///<summary>
		/// The result must be outside the limits (min and max exclusive).
		/// </summary>
		OutsideMinMaxExclusive,
		
		///<summary>
		/// The result must be outside the limits (min inclusive, max exclusive).
		/// </summary>
		OutsideMinInclusiveMaxExclusive,

		///<summary>
		/// The result must be outside the limits (min exclusive, max inclusive).
		/// </summary>
		OutsideMinExclusiveMaxInclusive,

		///<summary>
		/// The result will not be checked, but merely published to the results log.
		/// </summary>
		PublishOnly,
	}
}
