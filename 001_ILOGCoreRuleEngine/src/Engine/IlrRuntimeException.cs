using System;
using System.Collections;
using System.IO;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Engine
{
	// A RunTimeException is produced by a rule engine after it catches an exception
	// thrown by the customer's code.
	public abstract class IlrRuntimeException : System.Exception
	{
		/// <exclude/>
		internal System.Reflection.MemberInfo member;
		/// <exclude/>
		protected System.Collections.ArrayList elements;
		/// <summary>
		/// <c>IlrRuntimeException</c> constructors are used by the rule engine
		/// to create exceptions.
		/// </summary>
		/// <param name="target">the exception thrown by the customer's code.</param>
		/// <param name="member">the members concerned by the thrown exception.</param>
		internal IlrRuntimeException(System.Exception target, System.Reflection.MemberInfo member) : base(target.Message, target)
		{
			// Starts as a customer-code fault; the engine calls SetIsInternal(true) when the cause
			// is its own.
			isInternal = false;
			// Filled by AddStackElement as the error propagates, then printed in insertion order
			// by PrintRuleStackTrace.
			elements = new System.Collections.ArrayList();
			this.member = member;
		}
		/// <exclude/>
		internal IlrRuntimeException(System.Exception target) : base(target.Message, target)
		{
			isInternal = false;
			elements = new System.Collections.ArrayList();
			this.member = null;
		}
		/// <exclude/>
		internal bool isInternal;
		/// <exclude/>
		public void SetIsInternal(bool flag)
		{
			isInternal = flag;
		}
		/// <exclude/>
		internal string GetClassName()
		{
			return this.GetType().FullName;
		}
		/// <summary>Tests whether a RuntimeException is induced by internal engine error. </summary>
		/// <returns><c>false</c> if the bug is likely to be in the
		/// customer code, <c>true</c> if the bug is likely to be inside
		/// the rule engine.</returns>
		public bool IsInternal()
		{
			return isInternal;
		}
		/// <summary>Adds an element to the exception stack trace. </summary>
		/// <param name="where">tells where the element is (predicate, assert, modify, ...).</param>
		/// <param name="names">the names where the error has occurred (predicate name, field name, rule name).</param>
		public void AddStackElement(int where, string[] names)
		{
			elements.Add(new IlrStackTraceElement(where, names));
		}
		/// <summary>Adds an element to the exception stack trace. </summary>
		/// <param name="message">an explanatory message (i.e. the name of the rule or nothing).</param>
		public void AddStackElement(System.String message)
		{
			// Kind 4 marks a free-text element such as a rule name; it travels as a one-element
			// name array.
			elements.Add(new IlrStackTraceElement(4, new System.String[]{message}));
		}
		// ----------------------------------------------------------
		// Dump
		// ----------------------------------------------------------
		/// <summary>Gets the member in the exception stack trace. </summary>
		/// <returns> the member concerned by the exception.</returns>
		public System.Reflection.MemberInfo GetTargetMember()
		{
			return member;
		}
		/// <summary>Gets the exception at the top of the stack trace. </summary>
		/// <returns>the target exception.</returns>
		public System.Exception GetTargetException()
		{
			// The customer exception passed to the constructor is kept as InnerException, so this
			// is never a wrapper.
			return InnerException;
		}
		/// <summary>
		/// This overload prints nothing; use the writer overloads to get the rule-level trace.
		/// </summary>
		public void PrintRuleStackTrace()
		{
		}

		public override string StackTrace
		{
			get
			{
				// Replaces the CLR stack trace with the rule-level trace, so callers reading
				// StackTrace see rule elements, not frames.
				StringWriter s = new StringWriter();
				PrintRuleStackTrace(s);
				s.WriteLine();
				return s.ToString();
			}
		}

		public void PrintRuleStackTrace(StringWriter s)
		{
			s.WriteLine("\nA RuntimeException has been thrown:");
			PrintMember(s, member);
			int num_elements = elements.Count;
			for (int i = 0; i < num_elements; i++)
			{
				((IlrStackTraceElement)elements[i]).Print(s);
			}
			s.WriteLine();
		}

		/// <summary>
		/// Renders into a buffer first so the stream gets the same text as the StringWriter
		/// overload.
		/// </summary>
		public void PrintRuleStackTrace(StreamWriter s)
		{
			StringWriter w = new StringWriter();
			PrintRuleStackTrace(w);
			s.Write(w.ToString());
		}
		/// <exclude/>
		private void PrintMember(StringWriter s, System.Reflection.MemberInfo m)
		{
			if (m == null)
			{
				s.WriteLine("\tNo target member logged.");
			}
			else
			{
               // All branches print the same two lines and differ only in the label naming the
               // member kind.
               if (m is FieldInfo)
				{
					s.Write("\tTarget field: ");
					s.WriteLine(m.ToString());
					s.Write("\tdeclaring on class: ");
					s.WriteLine(m.DeclaringType);
				}
				else if (m is MethodInfo)
				{
					s.Write("\tTarget method: ");
					s.WriteLine(m.ToString());
					s.Write("\tdeclaring on class: ");
					s.WriteLine(m.DeclaringType);
				}
				else if (m is ConstructorInfo)
				{
					s.Write("\tTarget constructor: ");
					s.WriteLine(m.ToString());
					s.Write("\tdeclaring on class: ");
					s.WriteLine(m.DeclaringType);
				}
				else
				{
					s.Write("\tTarget member: ");
					s.WriteLine(m.ToString());
					s.Write("\tdeclaring on class: ");
					s.WriteLine(m.DeclaringType);
				}
			}
		}
	}
}
