/*
 * Provides a base component that checks a measured value against limits and publishes the result.
 * Callers invoke Check, or Check with a value that is first validated against CompareType and then
 * stored. Both move the component to Running, run the overridable UserCheck, then call
 * UserPublishResults unless the shared publishing level is None. Protected helpers turn a value
 * and its limits into an Outcome, kept through SetOutcome and read through the Outcome property.
 * Other helpers write measurement records that carry that Outcome's judgment. Exceptions go to
 * HandleException and are rethrown only when it returns true.
 */
using System;
using System.ComponentModel;

using Agilent.TMFramework.ResultsManagement;
using Agilent.TMFramework.Configuration;

namespace Agilent.TMFramework.ComponentModel.LimitCheckers
{
	/// <summary>
	/// Used to determine the value to decorate the results with
	/// </summary>
	public class NameValuePairAttribute : Attribute
	{
		string m_name;
		string m_value;


		/// <summary>
		/// Stores the pair exactly as given; null values are accepted and returned unchanged by the
		/// getters.
		/// </summary>
		public NameValuePairAttribute(string name, string value)
		{
			m_name = name;
			m_value = value;
		}

		public string Name
		{
			get { return m_name; }
		}
		public string Value
		{
			get { return m_value; }
		}
	}

	[TmComponentCategory("LimitChecker")]
	public class LimitChecker : TmComponent, ILimitCheck
	{
		private Outcome m_outcome;  // allow LimitChecker tmc to set and ILimitCheck clients to read it
		/// <summary>
		/// Holds the value accepted by Check(object) or set through MeasuredValue, in its original
		/// type; the comparison helpers convert across types on each call rather than keeping a
		/// converted copy.
		/// </summary>
		protected object m_measuredValue;

		private Type m_compareType;
		/// <summary>
		/// True when the measured value is an array; the MeasuredValue setter and Check(object)
		/// both recompute it.
		/// </summary>
		protected bool m_isArray;
		/// <summary>
		/// Static, so every LimitChecker instance reads the same publishing level; doPublish
		/// consults it on every check.
		/// </summary>
		private static ResultsLevelPolicySwitch s_resultsLevelPolicySwitch =
			new ResultsLevelPolicySwitch("Sequencing", "Publishing Level");

		/// <summary>
		/// Starts as a plain Decorations, which matches none of the FloatDecorations,
		/// IntegerDecorations or StringDecorations tests in the record methods, so those methods
		/// use their default formats until a typed instance is assigned.
		/// </summary>
		protected Decorations m_decorations = new Decorations();

		public LimitChecker(System.ComponentModel.IContainer container)
			: base(container)
		{
			// Required for Win Forms Designer support
			Initialize();
		}
		public LimitChecker()
		{
			Initialize();
		}
		private void Initialize()
		{
		}

		[Browsable(false)]
		public virtual Agilent.TMFramework.ComponentModel.LimitCheckers.Outcome Outcome
		{
			get	{ return m_outcome; }
		}
		/// <summary>
		/// Resets the outcome to Undetermined, which GetResultsJudgment reports as Undefined.
		/// </summary>
		public void ClearOutcome()
		{
			m_outcome = Outcome.Undetermined;
		}

		[Browsable(false)]
		public virtual object MeasuredValue
		{
			get	{ return m_measuredValue; }
			// Setting the value here also refreshes m_isArray, so code that bypasses Check(object)
			// still keeps the array flag consistent with the stored value.
			set	{ m_measuredValue = value; m_isArray = m_measuredValue is Array; }
		}
		[RefreshProperties(RefreshProperties.All), Category("Data"), Browsable(true), Description("Indicates the type of the value for the object"), TypeConverter("Agilent.TMDeveloper.Design.TypeTypeConverter, Agilent.TMDeveloper.Design, Culture=neutral, PublicKeyToken=e1871925c773ea2e")]
		public virtual Type CompareType
		{
			get	{ return m_compareType; }
			set	{ m_compareType = value; }
		}

		protected static ResultsLevel PublishingLevel
		{
			get
			{
				return s_resultsLevelPolicySwitch.Level;
			}
		}		
		
		/// <summary>
		/// Gives each component an Undetermined outcome before the base class initializes its own
		/// properties.
		/// </summary>
		protected override void InitializeProperties()
		{
			//
			// Set values to their default values
			//
			this.SetOutcome(Outcome.Undetermined);

			base.InitializeProperties();
		}

		protected void SetOutcome(Outcome outcome)
		{
			m_outcome = outcome;
		}

		/// <summary>
		/// Expects m_measuredValue to already hold an array. A one-dimensional limit array passes
		/// when it has one element or as many elements in total as the measured array; a
		/// multi-dimensional one must also match the rank. Only total Length is compared, so a 2x3
		/// limit passes against a 3x2 measurement, and a 1-D limit of length 6 passes against a 2x3
		/// measurement.
		/// </summary>
		protected void ValidateComparisonArray(Array compareValues)
		{
			if (compareValues.Rank == 1)
			{
				if (compareValues.Length != 1 && compareValues.Length != (m_measuredValue as Array).Length)
				{
					throw new ArgumentException(SR.GetString(SR.InvalidArraySize, "MeasuredValue", "Limit"));
				}
			}
			else if (compareValues.Rank != (m_measuredValue as Array).Rank || (compareValues.Length != (m_measuredValue as Array).Length && compareValues.Length != 1))
			{
				throw new ArgumentException(SR.GetString(SR.InvalidArraySize, "MeasuredValue", "Limit"));
			}
		}
		/// <summary>
		/// Checks only the element at index zero in every dimension, as Check(object) does; later
		/// elements are not examined. A null array or null type skips the check, and a null first
		/// element fails it. An array with an empty dimension makes GetValue throw, because that
		/// index does not exist.
		/// </summary>
		protected void ValidateElementType(Type compareType, Array array, string arrayName)
		{
			if (array == null || compareType == null) return;

			long[] currentIndex = new long[array.Rank];
			for (int loop = 0; loop < array.Rank; loop++)
			{
				currentIndex[loop] = 0;
			}

			object value = array.GetValue(currentIndex);
			if (value == null || null == ConvertObject(compareType, value))
			{
				throw new ArgumentException(SR.GetString(SR.ExpectedArrayType, compareType.FullName), arrayName);
			}
		}

		/// <summary>
		/// Uses Convert.ChangeType under the current culture and turns any failure into null, so
		/// null means the value is not convertible; a null target type also gives null. A char
		/// result that is a control character is rejected too: converting 7 to char yields a
		/// control character and returns null.
		/// </summary>
		protected object ConvertObject(Type newType, object oldValue)
		{
			if (newType == null)
			{
				return null;
			}
			try
			{
				object newValue = Convert.ChangeType(oldValue, newType);

				// don't accept ASCII control characters
				if (newType == typeof(char) && Char.IsControl((char)newValue))
				{
					newValue = null;
				}

				return newValue;
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Either operand null gives false. When the runtime types differ, the right operand is
		/// converted to the left operand's type, so the left side sets the comparison type: with 5
		/// (int) and 5.7 (double), 5.7 becomes 6 and 5 &lt; 6 is true. If conversion fails,
		/// CompareTo receives null, which the built-in numeric types treat as smaller than any
		/// value.
		/// </summary>
		protected bool IsLessThan(IComparable leftSideVariable, IComparable rightSideVariable)
		{
			if (leftSideVariable == null || rightSideVariable == null)
			{
				return false;
			}
			IComparable compareVar;
			if (leftSideVariable.GetType().Equals(rightSideVariable.GetType()))
			{
				compareVar = rightSideVariable;
			}
			else
			{
				compareVar = ConvertObject(leftSideVariable.GetType(), rightSideVariable) as IComparable;
			}

			if (leftSideVariable.CompareTo(compareVar) < 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same null handling and right-to-left conversion as IsLessThan; only the final test
		/// differs, passing when CompareTo returns zero or less.
		/// </summary>
		protected bool IsLessThanOrEqualTo(IComparable leftSideVariable, IComparable rightSideVariable)
		{			
			if (leftSideVariable == null || rightSideVariable == null)
			{
				return false;
			}
			IComparable compareVar;
			if (leftSideVariable.GetType().Equals(rightSideVariable.GetType()))
			{
				compareVar = rightSideVariable;
			}
			else
			{
				compareVar = ConvertObject(leftSideVariable.GetType(), rightSideVariable) as IComparable;
			}

			if (leftSideVariable.CompareTo(compareVar) <= 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same operand handling as IsLessThan, passing only when CompareTo is positive, so a
		/// failed conversion (null) makes this true for built-in numerics.
		/// </summary>
		protected bool IsGreaterThan(IComparable leftSideVariable, IComparable rightSideVariable)
		{			
			if (leftSideVariable == null || rightSideVariable == null)
			{
				return false;
			}
			IComparable compareVar;
			if (leftSideVariable.GetType().Equals(rightSideVariable.GetType()))
			{
				compareVar = rightSideVariable;
			}
			else
			{
				compareVar = ConvertObject(leftSideVariable.GetType(), rightSideVariable) as IComparable;
			}

			if (leftSideVariable.CompareTo(compareVar) > 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same operand handling as IsLessThan, passing when CompareTo is zero or positive.
		/// </summary>
		protected bool IsGreaterThanOrEqualTo(IComparable leftSideVariable, IComparable rightSideVariable)
		{			
			if (leftSideVariable == null || rightSideVariable == null)
			{
				return false;
			}
			IComparable compareVar;
			if (leftSideVariable.GetType().Equals(rightSideVariable.GetType()))
			{
				compareVar = rightSideVariable;
			}
			else
			{
				compareVar = ConvertObject(leftSideVariable.GetType(), rightSideVariable) as IComparable;
			}

			if (leftSideVariable.CompareTo(compareVar) >= 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Unlike the relational helpers, two null references count as equal through the
		/// ReferenceEquals test, while a single null gives false. Otherwise the right operand is
		/// converted to the left's type, so argument order changes the result for mixed types.
		/// </summary>
		protected bool IsEqualTo(IComparable leftSideVariable, IComparable rightSideVariable)
		{			
			if (Object.ReferenceEquals(leftSideVariable, rightSideVariable))
			{
				return true;
			}
			if (leftSideVariable == null || rightSideVariable == null)
			{
				return false;
			}
			IComparable compareVar;
			if (leftSideVariable.GetType().Equals(rightSideVariable.GetType()))
			{
				compareVar = rightSideVariable;
			}
			else
			{
				compareVar = ConvertObject(leftSideVariable.GetType(), rightSideVariable) as IComparable;
			}

			if (leftSideVariable.CompareTo(compareVar) == 0) //we have equality
			{
				return true;
			}
			return false;
		}
		#region Formatting Methods
		/// <summary>
		/// Throws for a null measurement, and for null limits unless comparison is PublishOnly,
		/// which writes only the value. Byte, Int16, Int32 and Int64 are widened to Int64, and
		/// Single or Double to Double. The limits are converted to that same type, so a Double min
		/// of 2.6 with an Int32 measurement is recorded as 3.
		/// </summary>
		protected void AddScalarMeasurementTwoSidedCheckRecord(string name, string location, object min, object max, object measuredValue, Agilent.TMFramework.ComponentModel.LimitCheckers.TwoSidedComparisonType comparison, Outcome outcome)
		{
			if (measuredValue == null)
			{
				throw new ArgumentNullException("MeasuredValue");
			}
			if (comparison != TwoSidedComparisonType.PublishOnly)
			{
				if (min == null)
				{
					throw new ArgumentNullException("LowerLimit");
				}
				if (max == null)
				{
					throw new ArgumentNullException("UpperLimit");
				}
			}
			string units = string.Empty;
			if (Decorations is FloatDecorations)
			{
				if (((FloatDecorations)Decorations).Units != null)
				{
					units = ((FloatDecorations)Decorations).Units;
				}
			}
			// Units come only from FloatDecorations and are used only by the Double path below.
			if (measuredValue is Int64 || measuredValue is Byte || measuredValue is Int16 || measuredValue is Int32)
			{
				IntegerDecorations decorations = Decorations as IntegerDecorations;
				IntegerFormats format = IntegerFormats.Decimal;
				if (decorations != null)
				{
					format = decorations.IntegerFormat;
				}
				Results.OpenMeasurementRecord(name, (Int64)Convert.ChangeType(measuredValue, typeof(Int64)), format, 0);
				if (comparison != TwoSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(
						(Int64)Convert.ChangeType(min, typeof(Int64)),
						(Int64)Convert.ChangeType(max, typeof(Int64)),
						GetResultsComparisonFromTwoSidedComparison(comparison),
						GetResultsJudgment(outcome));
				}
			}
			else if (measuredValue is Double || measuredValue is Single)
			{
				FloatDecorations decorations = Decorations as FloatDecorations;
				SiPrefix prefix = SiPrefix.Unit;
				int significantDigits = 0;
				if (decorations != null)
				{
					prefix = decorations.Prefix;
					significantDigits = decorations.SignificantDigits;
				}
				Results.OpenMeasurementRecord(name, (Double)Convert.ChangeType(measuredValue, typeof(Double)), prefix, units, significantDigits);
				if (comparison != TwoSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(
						(Double)Convert.ChangeType(min, typeof(Double)),
						(Double)Convert.ChangeType(max, typeof(Double)),
						GetResultsComparisonFromTwoSidedComparison(comparison),
						GetResultsJudgment(outcome));
				}
			}
			else if (measuredValue is String)
			{
				// Only min is recorded for strings, always with an Equal comparison; max must
				// still be non-null outside PublishOnly but is not written, and min must be a
				// string for the cast to succeed.
				StringDecorations decorations = Decorations as StringDecorations;
				StringFormats format = StringFormats.CRLF;
				if (decorations != null)
				{
					format = decorations.StringFormat;
				}
				Results.OpenMeasurementRecord(name, (String)measuredValue, format);
				if (comparison != TwoSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(
						(string)min,
						ResultsStringComparison.Equal,
						GetResultsJudgment(outcome));
				}
			}
			else
			{
				// Any other measured type, arrays included, gets a generic record holding the raw
				// value, with no format or units, and a limits check carrying only the judgment.
				Results.OpenRecord(Results.Names.Measurement);
				Results.AddValue(Results.Names.Name, name);
				Results.AddValue(Results.Names.Value, measuredValue);
				if (comparison != TwoSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(string.Empty, GetResultsJudgment(outcome));
				}
			}
			// Location is added on every path, after the value and any limits check.
			Results.AddValue(Results.Names.Location, location, StringFormats.CRLF);
		}

		/// <summary>
		/// PublishOnly has no mapping and throws here; the record method calls this only inside its
		/// non-PublishOnly branches.
		/// </summary>
		protected ResultsComparison GetResultsComparisonFromTwoSidedComparison(Agilent.TMFramework.ComponentModel.LimitCheckers.TwoSidedComparisonType comparison)
		{			
			switch (comparison)
			{
				case TwoSidedComparisonType.MinMaxInclusive:	return ResultsComparison.MinMaxInclusive;
				case TwoSidedComparisonType.MinMaxExclusive:	return ResultsComparison.MinMaxExclusive;
				case TwoSidedComparisonType.MinExclusiveMaxInclusive:	return ResultsComparison.MinExclusiveMaxInclusive;
				case TwoSidedComparisonType.MinInclusiveMaxExclusive:	return ResultsComparison.MinInclusiveMaxExclusive;
				case TwoSidedComparisonType.OutsideMinExclusiveMaxInclusive:	return ResultsComparison.OutsideMinExclusiveMaxInclusive;
				case TwoSidedComparisonType.OutsideMinInclusiveMaxExclusive:	return ResultsComparison.OutsideMinInclusiveMaxExclusive;
				case TwoSidedComparisonType.OutsideMinMaxExclusive:	return ResultsComparison.OutsideMinMaxExclusive;
				default:
					throw new ArgumentException(SR.GetString(SR.ComparisonResultsMapError, comparison.ToString()));
			}
		}

		/// <summary>
		/// Unlike the two-sided version, only exact Int64 and Double take the typed paths. Int32 or
		/// Single fall through to the generic record. The limit is converted to the measured
		/// value's type, as the two-sided record converts its limits.
		/// </summary>
		protected void AddScalarMeasurementSingleSidedCheckRecord(string name, string location, object limit, object measuredValue, Agilent.TMFramework.ComponentModel.LimitCheckers.SingleSidedComparisonType comparison, Outcome outcome)
		{
			if (measuredValue == null)
			{
				throw new ArgumentNullException("MeasuredValue");
			}
			if (comparison != SingleSidedComparisonType.PublishOnly && limit == null)
			{
				throw new ArgumentNullException("Limit");
			}

			string units = string.Empty;
			if (Decorations is FloatDecorations)
			{
				if (((FloatDecorations)Decorations).Units != null)
				{
					units = ((FloatDecorations)Decorations).Units;
				}
			}
			if (measuredValue is Int64)
			{
				IntegerDecorations decorations = Decorations as IntegerDecorations;
				IntegerFormats format = IntegerFormats.Decimal;
				if (decorations != null)
				{
					format = decorations.IntegerFormat;
				}
				Results.OpenMeasurementRecord(name, (Int64)measuredValue, format, 0);
				if (comparison != SingleSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(
						(Int64)Convert.ChangeType(limit, typeof(Int64)),
						GetResultsThresholdComparisonFromSingleSidedComparison(comparison),
						GetResultsJudgment(outcome));
				}
			}
			else if (measuredValue is Double)
			{
				FloatDecorations decorations = Decorations as FloatDecorations;
				SiPrefix prefix = SiPrefix.Unit;
				int significantDigits = 0;
				if (decorations != null)
				{
					prefix = decorations.Prefix;
					significantDigits = decorations.SignificantDigits;
				}
				Results.OpenMeasurementRecord(name, (double)measuredValue, prefix, units, significantDigits);
				if (comparison != SingleSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(
						(Double)Convert.ChangeType(limit, typeof(Double)),
						GetResultsThresholdComparisonFromSingleSidedComparison(comparison),
						GetResultsJudgment(outcome));
				}
			}
			else if (measuredValue is String)
			{
				StringDecorations decorations = Decorations as StringDecorations;
				StringFormats format = StringFormats.CRLF;
				if (decorations != null)
				{
					format = decorations.StringFormat;
				}
				Results.OpenMeasurementRecord(name, (String)measuredValue, format);
				if (comparison != SingleSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck((string)limit,
						GetResultsStringComparisonFromSingleSidedComparison(comparison),
						GetResultsJudgment(outcome));
				}
			}
			else
			{
				Results.OpenRecord(Results.Names.Measurement);
				Results.AddValue(Results.Names.Name, name);
				Results.AddValue(Results.Names.Value, measuredValue, units);
				if (comparison != SingleSidedComparisonType.PublishOnly)
				{
					Results.AddLimitsCheck(string.Empty, GetResultsJudgment(outcome));
				}
			}
			Results.AddValue(Results.Names.Location, location, StringFormats.CRLF);
		}

		/// <summary>
		/// Serves the Int64 and Double paths of the single-sided record; PublishOnly and any
		/// unlisted value throw, so callers guard with the PublishOnly check first.
		/// </summary>
		protected ResultsThresholdComparison GetResultsThresholdComparisonFromSingleSidedComparison(SingleSidedComparisonType comparison)
		{
			switch (comparison)
			{
				case SingleSidedComparisonType.Equal: return ResultsThresholdComparison.Equal;
				case SingleSidedComparisonType.NotEqual: return ResultsThresholdComparison.NotEqual;
				case SingleSidedComparisonType.GreaterThan: return ResultsThresholdComparison.GreaterThan;
				case SingleSidedComparisonType.GreaterThanOrEqual: return ResultsThresholdComparison.GreaterThanOrEqual;
				case SingleSidedComparisonType.LessThan: return ResultsThresholdComparison.LessThan;
				case SingleSidedComparisonType.LessThanOrEqual: return ResultsThresholdComparison.LessThanOrEqual;
				default:
					throw new ArgumentException(SR.GetString(SR.ComparisonResultsMapError, comparison.ToString()));
			}
		}
		/// <summary>
		/// String counterpart of the mapping above, with the same six cases and the same exception
		/// for anything else.
		/// </summary>
		protected ResultsStringComparison GetResultsStringComparisonFromSingleSidedComparison(SingleSidedComparisonType comparison)
		{
			switch (comparison)
			{
				case SingleSidedComparisonType.Equal: return ResultsStringComparison.Equal;
				case SingleSidedComparisonType.NotEqual: return ResultsStringComparison.NotEqual;
				case SingleSidedComparisonType.GreaterThan: return ResultsStringComparison.GreaterThan;
				case SingleSidedComparisonType.GreaterThanOrEqual: return ResultsStringComparison.GreaterThanOrEqual;
				case SingleSidedComparisonType.LessThan: return ResultsStringComparison.LessThan;
				case SingleSidedComparisonType.LessThanOrEqual: return ResultsStringComparison.LessThanOrEqual;
				default:
					throw new ArgumentException(SR.GetString(SR.ComparisonResultsMapError, comparison.ToString()));
			}
		}


		/// <summary>
		/// Because both comparison helpers return Conditional for PublishOnly, a publish-only check
		/// is judged Good here. An Outcome value outside the listed cases ends as Undefined.
		/// </summary>
		public static ResultsJudgment GetResultsJudgment(Outcome outcome)
		{
			switch (outcome)
			{
				case Outcome.Abort:
				case Outcome.Fail:
					return ResultsJudgment.Error;
				case Outcome.Error:
				case Outcome.Undetermined:
					return ResultsJudgment.Undefined;
				case Outcome.Pass:
				case Outcome.Conditional:
					return ResultsJudgment.Good;
			}
			return ResultsJudgment.Undefined;
		}											

		#endregion

		/// <summary>
		/// May be set to null; the record methods read it only through is/as tests and then fall
		/// back to their default formats and empty units.
		/// </summary>
		[Description("A container holding decoration attributes for a value."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Decorations Decorations
		{
			get { return this.m_decorations; }
			set { this.m_decorations = value; }
		}

		/// <summary>
		/// Overridden only to hide the property from the browser; get and set forward to the base.
		/// </summary>
		[Browsable(false)]
		public override String Locator
		{
			get
			{
				return base.Locator;
			}
			set
			{
				base.Locator = value;
			}
		}
		#region User Methods to override

		/// <summary>
		/// Hook run by both Check overloads after the transition to Running; the default does
		/// nothing and leaves the outcome unchanged.
		/// </summary>
		protected virtual void UserCheck()
		{

		}
		/// <summary>
		/// Publishing hook, skipped entirely when the shared publishing level is None.
		/// </summary>
		protected virtual void UserPublishResults()
		{

		}
		#endregion

		#region The Public API... The Template pattern used.
		/// <summary>
		/// Works on whatever MeasuredValue already holds and does not validate it, unlike
		/// Check(object). An exception from the transition or UserCheck goes to HandleException and
		/// is swallowed unless that returns true.
		/// </summary>
		public virtual void Check()
		{
			try
			{
				//transitions to running
				TransitionTo(TmComponentState.Running);
				UserCheck();

				//doPublish
				doPublish();

			}
			catch (Exception e)
			{
				if (HandleException(e))
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Has its own handler, so a publishing exception reaches HandleException here first; if
		/// that rethrows, the catch in the calling Check passes the same exception to
		/// HandleException a second time.
		/// </summary>
		private void doPublish()
		{
			try
			{
				if (PublishingLevel == ResultsLevel.None)
				{
					return;
				}
				UserPublishResults();
			}
			catch (Exception e)
			{
				if (HandleException(e))
				{
					throw;
				}
			}
		}

		/// <summary>
		/// CompareType must be set, since a null type makes every conversion return null and the
		/// value is rejected. The value is stored only after validation succeeds, so a rejected
		/// value leaves the previous MeasuredValue in place. The converted copy is discarded and
		/// the original object is kept.
		/// </summary>
		public virtual void Check(object measuredValue)
		{
			try
			{
				//transitions to running
				TransitionTo(TmComponentState.Running);

				// first check if it is an array type
				m_isArray = measuredValue is Array;

				// check to see if the measured value makes sense
				if (m_isArray)
				{
					if (!(measuredValue is Array))
					{
						throw new ArgumentException(SR.GetString(SR.ExpectedArrayType, m_compareType.FullName), "Result");
					}
					// the first element, at index zero in every dimension
					if (ConvertObject(m_compareType, ((Array)measuredValue).GetValue(new long[((Array)measuredValue).Rank])) == null)
					{
						throw new ArgumentException(SR.GetString(SR.ExpectedArrayType, m_compareType.FullName), "Result");
					}
				}
				else
				{
					// A scalar that will not convert to CompareType, such as "abc" for Int32,
					// raises InvalidOperationException rather than the ArgumentException used for
					// arrays.
					if (ConvertObject(m_compareType, measuredValue) == null)
					{
						throw new InvalidOperationException(SR.GetString(SR.ExpectedArrayType, m_compareType.FullName));
					}
				}
				m_measuredValue = measuredValue;
				UserCheck();

				//doPublish
				doPublish();

			}
			catch (Exception e)
			{
				if (HandleException(e))
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Non-IComparable arguments become null, and every relational helper treats null as false,
		/// so both inside and outside cases fail. The left operand decides conversion: in
		/// MinMaxInclusive, a min of 1 (int) against a measurement of 1.4 (double) converts 1.4 to
		/// 1 and passes 1 &lt;= 1, while the max side converts the limit to double. With min 1, max
		/// 5 and measure 5, MinMaxInclusive passes, while MinMaxExclusive and
		/// OutsideMinMaxExclusive fail.
		/// </summary>
		protected Outcome DoMinMaxComparison(TwoSidedComparisonType minMaxComparison, object measuredValue, object minObject, object maxObject)
		{
			switch (minMaxComparison)
			{
				case TwoSidedComparisonType.PublishOnly:
					{
						return Outcome.Conditional;
					}
				case TwoSidedComparisonType.MinMaxInclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						if (IsLessThanOrEqualTo(min, measure) && IsLessThanOrEqualTo(measure, max))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.MinMaxExclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						if (IsLessThan(min, measure) && IsLessThan(measure, max))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.MinExclusiveMaxInclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						if (IsLessThan(min, measure) && IsLessThanOrEqualTo(measure, max))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.MinInclusiveMaxExclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						if (IsLessThanOrEqualTo(min, measure) && IsLessThan(measure, max))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.OutsideMinMaxExclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						// "Outside" is expressed as min > measure or max < measure. Each side is
						// evaluated with the limit as the left operand, so the measurement is
						// converted to the limit's type.
						if (IsGreaterThan(min, measure) || IsLessThan(max, measure))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.OutsideMinExclusiveMaxInclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						// Passes when the measurement is below min, or at or above max.
						if (IsGreaterThan(min, measure) || IsLessThanOrEqualTo(max, measure))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				case TwoSidedComparisonType.OutsideMinInclusiveMaxExclusive:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						// Passes when the measurement is at or below min, or above max.
						if (IsGreaterThanOrEqualTo(min, measure) || IsLessThan(max, measure))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
				// Any unlisted comparison value is evaluated like MinMaxInclusive.
				default:
					{
						IComparable min = minObject as IComparable;
						IComparable max = maxObject as IComparable;
						IComparable measure = measuredValue as IComparable;
						if (IsLessThanOrEqualTo(min, measure) && IsLessThanOrEqualTo(measure, max))
						{
							return Outcome.Pass;
						}
						else
						{
							return Outcome.Fail;
						}
					}
			}
		}
		/// <summary>
		/// The outcome starts at Fail and becomes Pass only when the selected test holds;
		/// PublishOnly returns Conditional before any comparison. Non-IComparable inputs become
		/// null, so relational tests fail, Equal passes only when both are null, and NotEqual
		/// passes when exactly one is null.
		/// </summary>
		protected Outcome DoSingleValueComparison(SingleSidedComparisonType singleValueComparison, object measuredValue, object compareValueObject)
		{
			if (singleValueComparison == SingleSidedComparisonType.PublishOnly)
			{
				return Outcome.Conditional;
			}
			IComparable measuredComparable = measuredValue as IComparable;
			IComparable compareValue = compareValueObject as IComparable;
		
			Outcome outcome = Outcome.Fail;
			switch (singleValueComparison)
			{
				// NotEqual puts the measurement on the left but Equal puts the limit on the left,
				// so mixed types convert in opposite directions. With a measurement of 2.4
				// (double) and a limit of 2 (int), Equal converts 2.4 to 2 and passes, and
				// NotEqual converts 2 to 2.0 and also passes.
				case SingleSidedComparisonType.NotEqual:
				{
					if(!IsEqualTo(measuredComparable, compareValue))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				case SingleSidedComparisonType.Equal:
				{
					if(IsEqualTo(compareValue, measuredComparable))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				case SingleSidedComparisonType.LessThan:
				{
					if(IsLessThan(measuredComparable, compareValue))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				case SingleSidedComparisonType.LessThanOrEqual:
				{
					if(IsLessThanOrEqualTo(measuredComparable, compareValue))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				case SingleSidedComparisonType.GreaterThan:
				{
					if(IsGreaterThan(measuredComparable, compareValue))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				case SingleSidedComparisonType.GreaterThanOrEqual:
				{
					if(IsGreaterThanOrEqualTo(measuredComparable, compareValue))
					{
						outcome = Outcome.Pass;
					}
				}
					break;
				// Unlisted comparison values are tested like Equal, with the limit as the left
				// operand.
				default:
				{
					if(IsEqualTo(compareValue, measuredComparable))
					{
						outcome = Outcome.Pass;
					}
				}
				break;
			}
			return outcome;
		}
		#endregion
	}

}
