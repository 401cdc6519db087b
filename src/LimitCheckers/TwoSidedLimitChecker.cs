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
	/// Represents a limit checker that compares a result against a range of 
	/// minimum and maximum spec values.  If the result lies between, the result
	/// passes; otherwise, the result fails.  The minimum and maximum values must
	/// both be the same type.
	/// </summary>
	[Designer("Agilent.TMDeveloper.Design.TwoSidedLimitCheckerDesigner, Agilent.TMDeveloper.Design, Culture=neutral, PublicKeyToken=e1871925c773ea2e", typeof(IDesigner))]
	public class TwoSidedLimitChecker : LimitChecker
	{
		#region Constructors
		/// <summary>
		/// Constructs a two sided limit checker.
		/// </summary>
		public TwoSidedLimitChecker() {}

		/// <summary>
		/// Constructs a two sided limit checker attached to the given container.
		/// </summary>
		/// <param name="container">The container to attach to.</param>
		public TwoSidedLimitChecker(IContainer container) : base(container) {}
		#endregion
		#region Properties
		/// <summary>
		/// The minimum value against which the result is compared. This property has no default value
		/// and must be supplied by the user.
		/// </summary>
		[Description("The minimum allowable value that indicates a Pass outcome.")]
		public object LowerLimit
		{
			get
			{
				return m_lowerLimit;
			}
			set
			{
				m_lowerLimit = value;
			}
		}

		/// <summary>
		/// The maximum value against which the result is compared.  This property has no default value 
		/// and must be supplied by the user.
		/// </summary>
		[Description("The maximum allowable value that indicates a Pass outcome.")]
		public object UpperLimit
		{
			get
			{
				return m_upperLimit;
			}
			set
			{
				m_upperLimit = value;
			}
		}
        
		/// <summary>
		/// This property allows users to decide on one of seven supported types of comparisons.
		/// The default is <see cref="TwoSidedComparisonType.MinMaxInclusive"/>.
		/// </summary>
		[DefaultValue(TwoSidedComparisonType.MinMaxInclusive)]
		[Description("Indicates the type of comparison to perform.")]
		public TwoSidedComparisonType ComparisonType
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
		[Description("Indicates the type id of the value for the object")]
		[Browsable(true)]
		[Category("Data")]
		[RefreshProperties(RefreshProperties.All)]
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
		#endregion
		#region LimitChecker Members

		/// <summary>
		/// Checks the measured results against the limit given the appropriate comparison type.  
		/// If the result lies outside of the limit, the outcome is Fail; otherwise Pass.
		/// </summary>
		protected override void UserCheck()
		{
			// perform entire state validation
			Validation();			

			if (m_comparisonType == TwoSidedComparisonType.PublishOnly) 
			{
				SetOutcome(Outcome.Empty);
				return;
			}

			if (m_isArray)
			{
				// scalar
				if (((Array)m_lowerLimit).Rank == 1 && ((Array)m_upperLimit).Rank == 1 && 
					((Array)m_lowerLimit).Length == 1 && ((Array)m_upperLimit).Length == 1)
				{
					EvaluateSingleComparison(((Array)m_lowerLimit).GetValue(0), 
						((Array)m_upperLimit).GetValue(0));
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

				SetOutcome(DoMinMaxComparison(m_comparisonType, m_measuredValue, 
					m_lowerLimit, m_upperLimit));        
			}      
		}

		/// <summary>
		/// Publishes the result comparison data to the ResultsLog.
		/// </summary>
		protected override void UserPublishResults()
		{
			if (m_isArray)
			{
				IEnumerator enumLowerLimit;
				IEnumerator enumUpperLimit;

				if (m_comparisonType != TwoSidedComparisonType.PublishOnly)
				{
					// iterate over each time and publish a record
					enumLowerLimit = ((Array)m_lowerLimit).GetEnumerator();
					enumUpperLimit = ((Array)m_upperLimit).GetEnumerator();

					int i = 0;
					// Both limit enumerators advance in step with the measured array, except that
					// one-element limits stay on their element for every measured element.
					foreach (object measuredValue in (Array)m_measuredValue) 
					{
						if (i == 0 || ((Array)m_lowerLimit).Length != 1)
						{
							enumLowerLimit.MoveNext();
							enumUpperLimit.MoveNext();
						}

						object lowerLimit = enumLowerLimit.Current;
						object upperLimit = enumUpperLimit.Current;

						AddScalarMeasurementTwoSidedCheckRecord(
							ReportingName,
							this.Locator,
							lowerLimit,
							upperLimit,
							measuredValue,
							m_comparisonType,
							DoMinMaxComparison(m_comparisonType, measuredValue, lowerLimit, upperLimit)
							);

						// The index is the element's position in enumeration order, which for a
						// multi-dimensional array is row-major.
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
					// Under PublishOnly both limits are published as null with an Empty outcome,
					// yet each element still gets its index.
					foreach (object measuredValue in (Array)m_measuredValue) 
					{
						// no spec values
						AddScalarMeasurementTwoSidedCheckRecord(
							ReportingName,
							this.Locator,
							null,
							null,
							measuredValue,
							m_comparisonType,
							Outcome.Empty
							);

						Results.AddCondition("Index", i, IntegerFormats.Decimal, 0);

						// publish each result independently
						Results.Publish();			
						i++;

					}
				}

			}
			else
			{
				// The stored Outcome is published, so Check has to run first for the record to
				// show a real result.
				AddScalarMeasurementTwoSidedCheckRecord(
					ReportingName,
					this.Locator,						
					m_lowerLimit,
					m_upperLimit,
					m_measuredValue,
					m_comparisonType,
					this.Outcome
					);

				// publish record to log
				Results.Publish();
			}
		}

		#endregion
		#region ComponentModel.LimitCheckers Members

		/// <summary>
		/// Internal validation.  Throws exceptions when the state is invalid.
		/// </summary>
		private void Validation()
		{
			// 1.1) ensure MeasuredValue isn't null
			if(m_measuredValue == null) 
			{
				throw new ArgumentNullException("MeasuredValue");
			}

			if(m_isArray)
			{
				// 1.3) ensure MeasuredValue is an array
				if(!(m_measuredValue is Array)) 
				{
					throw new ArgumentException(
						SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "MeasuredValue"
						);
				}
				ValidateElementType(CompareType, (Array)m_measuredValue, "MeasuredValue");
				
				// The limits are only required when a comparison is actually performed.
				if (m_comparisonType != TwoSidedComparisonType.PublishOnly)
				{
					// 1.4) ensure LowerLimit and UpperLimit aren't null
					if (m_lowerLimit == null || m_upperLimit == null) 
					{
						throw new ArgumentNullException("Limit");
					}

					// 1.5) ensure LowerLimit is an array
					if(!(m_lowerLimit is Array)) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "LowerLimit"
							);
					}

					// 1.6) ensure UpperLimit is an array
					if(!(m_upperLimit is Array)) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "UpperLimit"
							);
					}

					// 1.7) ensure LowerLimit and UpperLimit contain same number elements
					if ((((Array)m_lowerLimit).Rank != ((Array)m_upperLimit).Rank) || 
						(((Array)m_lowerLimit).Length != ((Array)m_upperLimit).Length)) 
					{
						throw new ArgumentException(
							SR.GetString(SR.InvalidArraySize, "LowerLimit", "UpperLimit", "MeasuredValue")
							);
					}

					ValidateElementType(CompareType, (Array)m_lowerLimit, "LowerLimit");
					ValidateElementType(CompareType, (Array)m_upperLimit, "UpperLimit");

					// Each limit array is validated separately once its shape and element type are
					// known.
					ValidateComparisonArray(m_lowerLimit as Array);
					ValidateComparisonArray(m_upperLimit as Array);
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

				if (m_comparisonType != TwoSidedComparisonType.PublishOnly)
				{
					// 2.2) ensure LowerLimit and UpperLimit aren't null
					if (m_lowerLimit == null || m_upperLimit == null) 
					{
						throw new ArgumentNullException("Limit");
					}

					// 2.3) ensure LowerLimit can be converted to CompareType
					if(ConvertObject(CompareType, m_lowerLimit) == null) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "LowerLimit"
							);
					}

					// 2.4) ensure UpperLimit can be converted to CompareType
					if(ConvertObject(CompareType, m_upperLimit) == null) 
					{
						throw new ArgumentException(
							SR.GetString(SR.ExpectedArrayType, this.CompareType.FullName), "UpperLimit"
							);
					}
				}
			}
		}

		private void EvaluateMultipleComparisons()
		{
			Outcome tempOutcome = default(Outcome);
			// The fold starts from the default Outcome; Unknown is sticky, otherwise a Fail is
			// kept, and an empty measured array leaves the default.
			Outcome outcome = default(Outcome);

			// check for a PublishOnly
			if (m_comparisonType == TwoSidedComparisonType.PublishOnly)
			{
				outcome = Outcome.Empty;
			}
			else
			{
				IEnumerator enumLowerLimit = ((Array)m_lowerLimit).GetEnumerator();
				IEnumerator enumUpperLimit = ((Array)m_upperLimit).GetEnumerator();
			
				foreach (object measuredValue in (Array)m_measuredValue) 
				{
					enumLowerLimit.MoveNext();
					enumUpperLimit.MoveNext();

					object lowerLimit = enumLowerLimit.Current;
					object upperLimit = enumUpperLimit.Current;

					tempOutcome = DoMinMaxComparison(m_comparisonType, measuredValue, lowerLimit, upperLimit);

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

			SetOutcome(outcome);
		}

		// This enables derived classes to reuse the publish logic without
		// executing any of the scalar check code
		protected void EvaluateSingleComparison(object min, object max)
		{
			// Every measured element is compared with the same min and max pair, with Unknown kept
			// once it appears, and otherwise Fail kept once it appears.
			Outcome tempResult = default(Outcome);
			Outcome result = default(Outcome);

			// check for a PublishOnly
			if (m_comparisonType == TwoSidedComparisonType.PublishOnly)
			{
				result = Outcome.Empty;
			}
			else
			{
				foreach (object measuredValue in (Array)m_measuredValue) 
				{
					tempResult = DoMinMaxComparison(m_comparisonType, measuredValue, min, max);
						
					// neither the tempResult or result is Unknown; a failed element stays failed
					if (result != Outcome.Unknown && tempResult != Outcome.Unknown)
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
		/// Internal method that calls <see cref="LimitChecker.InitializeProperties()"/>.
		/// </summary>
		protected override void InitializeProperties()
		{
			// may throw exceptions when state is invalid
			CompareType = typeof(double);
			// The limits and measured value start out null and the comparison type starts as
			// MinMaxInclusive, the default that ComparisonType declares.
			LowerLimit = null;
			UpperLimit = null;
			MeasuredValue = null;
			m_comparisonType = TwoSidedComparisonType.MinMaxInclusive;

			base.InitializeProperties();
		}		
		#endregion

		#region Fields
		protected object m_lowerLimit;
		protected object m_upperLimit;
		protected TwoSidedComparisonType m_comparisonType;			
		#endregion


	}
}
