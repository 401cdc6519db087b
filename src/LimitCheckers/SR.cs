using System;
using System.Resources;
using System.Globalization;

namespace Agilent.TMFramework.ComponentModel.LimitCheckers 
{
  /// <summary>
  /// Each property of the SR exception class returns a string representation of the 
  /// object.  This class makes use of an underlying ResourceManager that accesses a 
  /// localized .resources file.
  /// </summary>
  internal sealed class SR {
	private SR() {}

	#region Constants
	internal const string ExpectedArrayType                  = "ExpectedArrayType";
	internal const string InvalidArraySize                   = "InvalidArraySize";
	internal const string ServiceNotAvailable                = "ServiceNotAvailable";
	internal const string InvalidComparisonTypeException     = "InvalidComparisonTypeException";
	internal const string InvalidResultTypeException         = "InvalidResultTypeException";
	internal const string InvalidCoverageFactor              = "InvalidCoverageFactor";
	internal const string ComparisonResultsMapError          = "ComparisonResultsMapError";
	internal const string UnitConversionException            = "UnitConversionException";
	internal const string PublishStateException              = "PublishStateException";
	internal const string ArgumentUnexpectedlyNull           = "ArgumentUnexpectedlyNull";
	#endregion

	private static ResourceManager m_rm;

	/// <summary>
	/// The ResourceManager singleton.
	/// </summary>
	public static ResourceManager ResourceManager { 
	  get {
		// Lazy creation without a lock; concurrent first calls may each build a manager, and the
		// last one assigned is kept.
		if (m_rm == null) {
		  // The resources are looked up under this namespace plus ".Res" in this assembly, so
		  // renaming the namespace breaks every lookup.
		  m_rm = new System.Resources.ResourceManager(typeof(SR).Namespace + ".Res", typeof(SR).Module.Assembly);
		}
		return m_rm;
	  }
	}

	/// <summary>
	/// Returns the string named by name from the internal ResourceManager.
	/// </summary>
	public static string GetString(string name) {
	  return ResourceManager.GetString(name, (CultureInfo)null);
	}

	/// <summary>
	/// Returns the string whose name is name from the 
	/// .resources file.  The method uses the parameters to resolve
	/// format items using <see cref="System.String.Format(string, object)"/>.
	/// </summary>
	public static string GetString(string name, params object[] args) {
	  string s = ResourceManager.GetString(name, (CultureInfo)null);
	  // A missing resource returns null instead of throwing, so callers may pass a null message on
	  // to exceptions.
	  if (s == null) {
		return null;
	  }
	  if (args != null && args.Length > 0) {
		// A null format provider makes String.Format use the current culture.
		s = String.Format((IFormatProvider) null, s, args);  // always use CultureInfo.CurrentCulture for formatting
	  }
	  return s;
	}

	public static object GetObject(string name) { 
	  return ResourceManager.GetObject(name, (CultureInfo) null);
	}
  }
}
