using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.CoreRuleEngine.Engine.Util;
namespace ILOG.Rules
{
	/// <summary>
	/// Rule engine agenda.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This object represents the JRules Engine agenda.
	/// </para>
	/// </remarks>
	public sealed class Agenda : IEnumerable<RuleInstance>
	{
		/// <summary>
		/// Gets the collection of rule instances.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Each call builds a new adapter over a fresh engine iteration, so separate
			// enumerations do not share a position.
			return RuleInstances;
		}

		#region fields
		/// <summary>
		/// Wrapper whose inner engine supplies the agenda iteration used by RuleInstances.
		/// </summary>
		RuleEngineBase engine;
		AgendaFilter agendaFilter;
		AgendaEventHandler instanceAdded;
		AgendaEventHandler instanceRemoved;
		AgendaEventHandler instanceStarted;
		AgendaEventHandler instanceEnded;
		#endregion

		/// <summary>
		/// Gets or sets the agenda filter.
		/// </summary>
		public AgendaFilter AgendaFilter
		{
			get { return agendaFilter; }
			set { agendaFilter = value; }
		}

		#region events
		/// <summary>
		/// Adds an event handler that is called when a rule instance is
		/// added to the agenda.
		/// </summary>
		public event AgendaEventHandler RuleInstanceAdded
		{
			// Lock-free subscribe. The combined delegate is published only if the field still
			// holds the value it was built from; otherwise the loop retries with the newer value,
			// so concurrent subscribers are never lost.
			add
			{
				AgendaEventHandler instanceAdded_ = instanceAdded;
				AgendaEventHandler expected;
				do
				{
					expected = instanceAdded_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Combine(expected, value);
					instanceAdded_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceAdded, value_, expected);
				} while (instanceAdded_ != expected);
			}
			// Same compare-and-swap retry as the add accessor, so a removal cannot overwrite a
			// handler another thread just added.
			remove
			{
				AgendaEventHandler instanceAdded_ = instanceAdded;
				AgendaEventHandler expected;
				do
				{
					expected = instanceAdded_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Remove(expected, value);
					instanceAdded_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceAdded, value_, expected);
				} while (instanceAdded_ != expected);
			}
		}

		/// <summary>
		/// Adds an event handler that is called when a rule instance is
		/// removed from the agenda.
		/// </summary>
		public event AgendaEventHandler RuleInstanceRemoved
		{
			add
			{
				AgendaEventHandler instanceRemoved_ = instanceRemoved;
				AgendaEventHandler expected;
				do
				{
					expected = instanceRemoved_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Combine(expected, value);
					instanceRemoved_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceRemoved, value_, expected);
				} while (instanceRemoved_ != expected);
			}
			remove
			{
				AgendaEventHandler instanceRemoved_ = instanceRemoved;
				AgendaEventHandler expected;
				do
				{
					expected = instanceRemoved_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Remove(expected, value);
					instanceRemoved_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceRemoved, value_, expected);
				} while (instanceRemoved_ != expected);
			}
		}

		/// <summary>
		/// Adds an event handler that is called when the rule instance
		/// execution starts.
		/// </summary>
		public event AgendaEventHandler RuleInstanceExecuting
		{
			add
			{
				AgendaEventHandler instanceStarted_ = instanceStarted;
				AgendaEventHandler expected;
				do
				{
					expected = instanceStarted_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Combine(expected, value);
					instanceStarted_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceStarted, value_, expected);
				} while (instanceStarted_ != expected);
			}
			remove
			{
				AgendaEventHandler instanceStarted_ = instanceStarted;
				AgendaEventHandler expected;
				do
				{
					expected = instanceStarted_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Remove(expected, value);
					instanceStarted_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceStarted, value_, expected);
				} while (instanceStarted_ != expected);
			}
		}

		/// <summary>
		/// Adds an event handler that is called when the execution of a rule
		/// instance is finished.
		/// </summary>
		public event AgendaEventHandler RuleInstanceExecuted
		{
			add
			{
				AgendaEventHandler instanceEnded_ = instanceEnded;
				AgendaEventHandler expected;
				do
				{
					expected = instanceEnded_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Combine(expected, value);
					instanceEnded_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceEnded, value_, expected);
				} while (instanceEnded_ != expected);
			}
			remove
			{
				AgendaEventHandler instanceEnded_ = instanceEnded;
				AgendaEventHandler expected;
				do
				{
					expected = instanceEnded_;
					AgendaEventHandler value_ = (AgendaEventHandler)Delegate.Remove(expected, value);
					instanceEnded_ = System.Threading.Interlocked.CompareExchange<AgendaEventHandler>(ref instanceEnded, value_, expected);
				} while (instanceEnded_ != expected);
			}
		}
		#endregion

		#region constructors

		/// <summary>
		/// Exposes the engine agenda as a non-generic enumerator. Items are produced lazily by
		/// LansaraIteratorAdapter.
		/// </summary>
		internal IEnumerator RuleInstances
		{
			get
			{
				return new LansaraIteratorAdapter(engine.engine.agenda.Iterate());
			}
		}

		/// <summary>
		/// The agenda holds no instances itself. Every enumeration reads through the given engine.
		/// </summary>
		internal Agenda(RuleEngineBase engine)
		{
			this.engine = engine;
		}
		#endregion

		#region InternalMethods
		/// <summary>
		/// Handlers run synchronously on the caller's thread, in subscription order. If a handler
		/// throws, the exception reaches the caller.
		/// </summary>
		internal void OnInstanceAdded(AgendaEventArgs args)
		{
			if (instanceAdded != null)
			{
				instanceAdded(this, args);
			}
		}

		internal void OnInstanceRemoved(AgendaEventArgs args)
		{
			if (instanceRemoved != null)
			{
				instanceRemoved(this, args);
			}
		}

		internal void OnInstanceStarted(AgendaEventArgs args)
		{
			if (instanceStarted != null)
			{
				instanceStarted(this, args);
			}
		}

		internal void OnInstanceEnded(AgendaEventArgs args)
		{
			if (instanceEnded != null)
			{
				instanceEnded(this, args);
			}
		}

		#endregion

		#region IEnumerable<RuleInstance> Members

		/// <summary>
		/// Casts each item to RuleInstance, so anything else produced by the engine iteration
		/// throws InvalidCastException here.
		/// </summary>
		IEnumerator<RuleInstance> IEnumerable<RuleInstance>.GetEnumerator()
		{
			IEnumerator e = RuleInstances;
			while (e.MoveNext())
			{
				yield return (RuleInstance)e.Current;
			}
		}
		#endregion
	}
}
