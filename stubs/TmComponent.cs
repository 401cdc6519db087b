// Stand-in for the framework that hosts these components: the component base class, its state
// and its exception, with only the members that the limit checkers call.
using System;
using System.ComponentModel;

namespace Agilent.TMFramework
{
	/// <summary>
	/// A component of the framework.
	/// </summary>
	public interface ITmComponent
	{
	}

	/// <summary>
	/// The states a component moves through.
	/// </summary>
	public enum TmComponentState
	{
		Running,
	}

	/// <summary>
	/// Names the category a component is listed under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TmComponentCategoryAttribute : Attribute
	{
		public TmComponentCategoryAttribute(string category)
		{
			Category = category;
		}

		public string Category { get; }
	}

	/// <summary>
	/// The base of the framework's exceptions.
	/// </summary>
	public class TmException : Exception
	{
		public TmException() : base()
		{
		}

		public TmException(string message) : base(message)
		{
		}

		public TmException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>
	/// The base of every component: both constructors initialize the properties through the
	/// virtual InitializeProperties.
	/// </summary>
	public class TmComponent : Component, ITmComponent
	{
		private TmComponentState m_state;
		private string m_locator;

		public TmComponent()
		{
			InitializeProperties();
		}

		public TmComponent(IContainer container)
		{
			container.Add(this);
			InitializeProperties();
		}

		/// <summary>
		/// Sets the properties to their defaults; derived components override it.
		/// </summary>
		protected virtual void InitializeProperties()
		{
		}

		/// <summary>
		/// The state last moved to.
		/// </summary>
		public TmComponentState State
		{
			get { return m_state; }
		}

		protected void TransitionTo(TmComponentState state)
		{
			m_state = state;
		}

		/// <summary>
		/// Returns true, so the caller rethrows the exception.
		/// </summary>
		protected virtual bool HandleException(Exception e)
		{
			return true;
		}

		/// <summary>
		/// The name that published records carry.
		/// </summary>
		public string ReportingName { get; set; }

		public virtual string Locator
		{
			get { return m_locator; }
			set { m_locator = value; }
		}
	}
}
