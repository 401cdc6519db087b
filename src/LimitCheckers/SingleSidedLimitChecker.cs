using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

using Agilent.TMFramework;
using Agilent.TMFramework.ResultsManagement;
using Agilent.TMFramework.ComponentModel.Utility;

namespace Agilent.TMFramework.ComponentModel.LimitCheckers
{
	/// <summary>
	/// Represents a limit checker that compares a result against a single
	/// specification value.
	/// </summary>
	[Designer("Agilent.TMDeveloper.Design.SingleSidedLimitCheckerDesigner, Agilent.TMDeveloper.Design, Culture=neutral, PublicKeyToken=e1871925c773ea2e", typeof(IDesigner))]
	public class SingleSidedLimitChecker : LimitChecker
	{
		#region Constructors
		/// <summary>
		/// Constructs a single sided limit checker.
		/// </summary>
		public SingleSidedLimitChecker() {}

		/// <summary>
		/// Constructs a single sided limit checker attached to the given Container.
		/// </summary>
		/// <param name="container">The container to attach to.</param>
		public SingleSidedLimitChecker(IContainer container) : base(container) {}
		#endregion

		#region Properties
		/// <summary>
		/// The value against which to compare the result.
		/// </summary>
		[DefaultValue(0.0)]
		[Description("The value against which the comparison is performed.")]
		public object Limit
		{
			get
			{
				return m_limit;
			}
			set
			{
				m_limit = value;
			}
		}

		/// <summary>
		/// This property allows users to decide on one of seven supported types of 
		/// comparisons.  The default is <see cref="SingleSidedComparisonType.Equal"/>.
		/// </summary>
		[DefaultValue(SingleSidedComparisonType.Equal)]
		[Description("Indicates the type of comparison to perform.")]
		public SingleSidedComparisonType ComparisonType
		{
			get
			{
				return m_comparisonType;
			}
			set
			{
				m_comparisonType = value;
			}
		}

		/// <summary>
		/// Gets or sets the measured value to check.
		/// </summary>
		[Browsable(false)]
		public override object MeasuredValue
		{
			set
			{
				base.MeasuredValue = value;
			}
			get
			{
				return base.MeasuredValue;
			}
		}

		/// <summary>
		/// Describes the id of the Compare Type for reflection purposes.
		/// </summary>
		[Category("Data")]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(true)]
		[Description("Indicates the type id of the value for the object")]
		public string CompareTypeId
		{
			set
			{
				CompareType = System.Type.GetType(value);
			}
			get
			{
				return CompareType.FullName;
			}
		}

		/// <summary>
		/// Checks the value against the limit given the comparison type.
		/// </summary>
		protected override void UserCheck()
		{
			// throws exceptions on invalid state
			Validation();

			// PublishOnly skips every comparison, so Validation need not have checked the limit
			// for this mode and the outcome is Empty.
			if (m_comparisonType == SingleSidedComparisonType.PublishOnly) 
			{
				SetOutcome(Outcome.Empty);
				return;
			}

			// In array mode a one-element, one-dimensional limit is applied to every measured
			// element; any other limit is paired with the measured values element by element.
			if (m_isArray)
			{
				// scalar
				if (((Array)m_limit).Rank == 1 && ((Array)m_limit).Length == 1)
				{
					// GetValue(0) is only valid here because the rank and length were just checked
					// to be 1.
					EvaluateSingleComparison(((Array)m_limit).GetValue(0));
				}
					// array
				else
				{
					EvaluateMultipleComparisons();
				}
			}
			else
			{
				// no need to verify CompareType            

				// Scalar mode compares the single measured value with the single limit; Validation
				// has already confirmed both convert to CompareType.
				SetOutcome(DoSingleValueComparison(m_comparisonType, m_measuredValue, m_limit));        
			}      
		}

		/// <summary>
		/// Publishes the measured value and the limit to the ResultsLog.
		/// </summary>
		protected override void UserPublishResults()
		{
			if (m_isArray)
			{
				IEnumerator enumerator;

				if (m_comparisonType != SingleSidedComparisonType.PublishOnly)
				{						
					// iterate over each time and publish a record
					enumerator = ((Array)m_limit).GetEnumerator();

					int i = 0;
					// The limit enumerator advances once per measured element, except that a
					// one-element limit stays on its element for every measured element.
					foreach (object measuredValue in (Array)m_measuredValue) 
					{
						if (i == 0 || ((Array)m_limit).Length != 1)
						{
							enumerator.MoveNext();
						}
						object limit = enumerator.Current;

						// specification value
						AddScalarMeasurementSingleSidedCheckRecord(
							ReportingName,
							this.Locator,
							limit,
							measuredValue,
							m_comparisonType,
							DoSingleValueComparison(m_comparisonType, measuredValue, limit)
							);

						// The Index condition is the element's position in enumeration order,
						// which for a multi-dimensional array is row-major, e.g. 0 to 5 for a 2x3
						// array.
						Results.AddCondition("Index", i, IntegerFormats.Decimal, 0);

						// publish each result independently
						Results.Publish();			
						i++;
					}
				}
				else
				{
					// publish only comparison type
					int i = 0;
					foreach (object measuredValue in (Array)m_measuredValue) 
					{
						// no limit value
						AddScalarMeasurementSingleSidedCheckRecord(
							ReportingName,
							this.Locator,
							null,
							measuredValue,
							m_comparisonType,
							Outcome.Empty
							);

						// PublishOnly records carry no limit and an Empty outcome, but they are
						// still indexed so each element can be told apart in the log.
						Results.AddCondition("Index", i, IntegerFormats.Decimal, 0);

						// publish each result independently
						Results.Publish();			
						i++;
					
					}
				}
			}
			else
			{
				// The scalar record uses the outcome stored by the last check rather than
				// comparing again, so it should be published after the check has run.
				AddScalarMeasurementSingleSidedCheckRecord(
					ReportingName,
					this.Locator,
					m_limit,					
					m_measuredValue,
					m_comparisonType,
					this.Outcome
					);

				// publish record to log
				Results.Publish();
			}
		}
    
		/// <summary>
		/// Internal validation.  Throws exceptions when the state is invalid.
		/// </summary>
		private void Validation()
		{
			// 1.1) ensure MeasuredValue isn't null
			if(m_measuredValue == null) 
			{
				// A null measured value is rejected before any type test, so the later conversions
				// never see null.
				throw new ArgumentNullException("MeasuredValue");
			}

			if(m_isArray)
			{
				// 1.3) ensure MeasuredValue is an array
				if(!(m_measuredValue is Array)) 
				{
					throw new ArgumentException(
						SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "Result"
						);
				}
				ValidateElementType(CompareType, (Array)m_measuredValue, "MeasuredValue");

				if (m_comparisonType != SingleSidedComparisonType.PublishOnly)
				{
					// 1.4) ensure Limit is an array
					if(!(m_limit is Array)) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "Limit"
							);
					}
					ValidateElementType(CompareType, (Array)m_limit, "Limit");

					// Only the limit array goes through ValidateComparisonArray; under PublishOnly
					// the limit may be absent entirely.
					ValidateComparisonArray(m_limit as Array);
				}
			}
			else
			{
				// 2.1) ensure MeasuredValue can be converted to CompareType
				if(ConvertObject(CompareType, m_measuredValue) == null) 
				{
					throw new ArgumentException(
						SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "MeasuredValue"
						);
				}

				if (m_comparisonType != SingleSidedComparisonType.PublishOnly)
				{
					// 2.2) ensure Limit can be converted to CompareType
					if(ConvertObject(CompareType, m_limit) == null) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "Limit"
							);
					}
				}
			}
		}

		private void EvaluateMultipleComparisons()
		{
			// The fold starts from the default Outcome; once any element gives Unknown the result
			// stays Unknown, and otherwise once any element fails the result stays Fail.
			Outcome tempOutcome = default(Outcome);
			// With an empty measured array the loop never runs and the default Outcome is set.
			Outcome outcome = default(Outcome);

			IEnumerator enumerator = ((Array)m_limit).GetEnumerator();

			// check for a PublishOnly
			if (m_comparisonType == SingleSidedComparisonType.PublishOnly)
			{
				outcome = Outcome.Empty;
			}
			else
			{
				foreach (object measuredValue in (Array)m_measuredValue) 
				{
					enumerator.MoveNext();
					object limit = enumerator.Current;

					tempOutcome = DoSingleValueComparison(m_comparisonType, measuredValue, limit);

					// neither the tempResult or result is Unknown; a failed element stays failed
					if (tempOutcome != Outcome.Unknown && outcome != Outcome.Unknown)
					{
						outcome = (outcome == Outcome.Fail) ? Outcome.Fail : tempOutcome;
					}
					else
					{
						// either the tempResult is Unknown or result is Unknown		
						// (or both), so make sure we keep the outcome Unknown
						outcome = Outcome.Unknown;
					}
				}
			}


			// The outcome is set in every path, including PublishOnly, so Outcome always reflects
			// this call.
			SetOutcome(outcome);
		}

		// This enables derived classes to reuse the publish functionality
		// while not executing the logic of CheckMethod
		protected void EvaluateSingleComparison(object compareValue)
		{
			// Same fold as the array case: Unknown is sticky, otherwise any failed element
			// decides.
			Outcome tempResult = default(Outcome);
			Outcome result = default(Outcome);

			// check for a PublishOnly
			if (m_comparisonType == SingleSidedComparisonType.PublishOnly)
			{
				result = Outcome.Empty;
			}
			else
			{
				foreach (object measuredValue in (Array)m_measuredValue) 
				{
					tempResult = DoSingleValueComparison(m_comparisonType, measuredValue, compareValue);
						
					// neither the tempResult or result is Unknown; a failed element stays failed
					if (tempResult != Outcome.Unknown && result != Outcome.Unknown)
					{
						result = (result == Outcome.Fail) ? Outcome.Fail : tempResult;
					}
					else
					{
						// either the tempResult is Unknown or result is Unknown		
						// (or both), so make sure we keep the outcome Unknown
						result = Outcome.Unknown;
					}
				}			
			}

			SetOutcome(result);
		}

		/// <summary>
		/// Internal routine that calls <see cref="LimitChecker.InitializeProperties()"/>.
		/// </summary>
		protected override void InitializeProperties()
		{
			// may throw exceptions when state is invalid
			CompareType = typeof(double);
			// These defaults are set before the base initialization, so whatever the base does
			// sees a double scalar check with a zero limit.
			Limit = 0.0;
			MeasuredValue = 0.0;
			m_comparisonType = SingleSidedComparisonType.Equal;

			base.InitializeProperties();
		}
		#endregion

		#region Fields
		private object m_limit;
		protected SingleSidedComparisonType m_comparisonType;			
		#endregion

	}
}
