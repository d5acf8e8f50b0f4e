using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// <para>Extended collection of expressions and declarations.
	/// This class is a container for <see cref="T:ILOG.CoreRuleEngine.Factory.IlrVariable"/>,
	/// <see cref="ILOG.CoreRuleEngine.Factory.IlrTest"/>,
	/// <see cref="T:ILOG.CoreRuleEngine.Factory.IlrValue"/> and
	/// <see cref="T:ILOG.CoreRuleEngine.Factory.IlrStatement"/> instances.</para>
	/// </summary>
	/// <example>
	/// The elementary facilities to build ILOG Rule Engine expressions
	/// do not allow you to declare variables.
	/// <code>IlrVariable var = factory.createVariable(...);
	/// IlrValue var2 = factory.createVariable(...);
	/// IlrValue exp = factory.sequence(factory.set(var, var2), ...);
	/// List args = new ArrayList();
	/// args.add(var);
	/// args.add(var2);
	/// IlrExtendedValue exp2 = factory.newValue(args, exp);</code>
	/// The <see cref="T:ILOG.CoreRuleEngine.Factory.IlrExtendedValue"/> class
	/// is designed to contain both an expression and declarations.
	/// You can include variables, statements, values and tests
	/// using methods of the extended expression class.
	/// <code>IlrVariable var = factory.createVariable(...);
	/// IlrVariable var2 = factory.createVariable(...);
	/// IlrValue exp = factory.sequence(
	///    factory.set(var, var2),
	///    ...);
	/// IlrExtendedValue exp2 = factory.newValue(exp);
	/// exp2.addVariable(var);
	/// exp2.addVariable(var2);</code>
	/// </example>
	/// <remarks>
	/// This class provides also a dynamic property. This property provides a
	/// a contextual storage of user data.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExtendedValue
	{
		/// <summary>
		/// Each of these four lists stays null until its first Add call, so the getters below must
		/// treat null as empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList variables;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList tests;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList values;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList statements;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Hashtable userData;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExtendedPrintable printer;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExtendedXmlPrintable xmlPrinter;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedValue()
		{
		}

		/// <summary>
		/// Adds the argument variable to this extended expression.
		/// </summary>
		/// <param name="variable">The variable to add.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddVariable(IlrVariable variable)
		{
			// Lazy creation keeps an extended value that never gets a variable from allocating a
			// list.
			if (variables == null)
			{
				variables = new ArrayList();
			}
			// Duplicates and null are accepted; the list keeps insertion order, which fixes the
			// indexes used by GetVariableAtIndex.
			variables.Add(variable);
		}

		/// <summary>
		/// Gets the number of variables added to this extended expression.
		/// </summary>
		/// <returns>The number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfVariables()
		{
			// A list that was never created counts as zero, matching a list that exists but is
			// empty.
			if (variables == null)
			{
				return 0;
			}
			return variables.Count;
		}

		/// <summary>
		/// Gets the variable added to this extended expression at the specified index.
		/// </summary>
		/// <param name="i">The index.</param>
		/// <returns>The variable.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable GetVariableAtIndex(int i)
		{
			// Returns null rather than throwing when nothing was added, so callers cannot tell
			// this case from a stored null entry.
			if (variables == null)
			{
				return null;
			}
			// Only the upper bound is checked: an index at or past Count yields null, but a
			// negative index reaches the ArrayList indexer and throws.
			if (i < variables.Count)
			{
				return (IlrVariable) variables[(i)];
			}
			return null;
		}

		/// <summary>
		/// Gets the variables added to this extended expression.
		/// </summary>
		/// <returns>The variables.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetVariables()
		{
			// Returns the live list, not a copy, and null when no variable was added; changes made
			// by the caller show up here.
			return variables;
		}

		/// <summary>
		/// Adds the argument test to this extended expression.
		/// </summary>
		/// <param name="test">The test to add.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTest(IlrTest test)
		{
			// Same lazy-creation rule as the variable list.
			if (tests == null)
			{
				tests = new ArrayList();
			}
			tests.Add(test);
		}

		/// <summary>
		/// Gets the number of tests added to this extended expression.
		/// </summary>
		/// <returns>The number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfTests()
		{
			if (tests == null)
			{
				return 0;
			}
			return tests.Count;
		}

		/// <summary>
		/// Gets the test added to this extended expression at the specified index.
		/// </summary>
		/// <param name="i">The index.</param>
		/// <returns>The test.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTest GetTestAtIndex(int i)
		{
			if (tests == null)
			{
				return null;
			}
			// As with variables, only the upper bound is checked, so a negative index throws.
			if (i < tests.Count)
			{
				return (IlrTest) tests[(i)];
			}
			return null;
		}

		/// <summary>
		/// Gets the tests added to this extended expression.
		/// </summary>
		/// <returns>The tests.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetTests()
		{
			// The live list, or null if no test was added.
			return tests;
		}

		/// <summary>
		/// Adds the argument value to this extended expression.
		/// </summary>
		/// <param name="value_ren">The value to add.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddValue(IlrValue value_ren)
		{
			// Same lazy-creation rule as the variable list.
			if (values == null)
			{
				values = new ArrayList();
			}
			values.Add(value_ren);
		}

		/// <summary>
		/// Gets the number of values added to this extended expression.
		/// </summary>
		/// <returns>The number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfValues()
		{
			if (values == null)
			{
				return 0;
			}
			return values.Count;
		}

		/// <summary>
		/// Gets the value added to this extended expression at the specified index.
		/// </summary>
		/// <param name="i">The index.</param>
		/// <returns>The value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetValueAtIndex(int i)
		{
			if (values == null)
			{
				return null;
			}
			// An index at or past Count gives null; a negative index throws.
			if (i < values.Count)
			{
				return (IlrValue) values[(i)];
			}
			return null;
		}

		/// <summary>
		/// Gets the values added to this extended expression.
		/// </summary>
		/// <returns>The values.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetValues()
		{
			// The live list, or null if no value was added.
			return values;
		}

		/// <summary>
		/// Adds the argument statement to this extended expression.
		/// </summary>
		/// <param name="statement">The statement to add.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddStatement(IlrStatement statement)
		{
			// Same lazy-creation rule as the variable list.
			if (statements == null)
			{
				statements = new ArrayList();
			}
			statements.Add(statement);
		}

		/// <summary>
		/// Gets the number of statements added to this extended expression.
		/// </summary>
		/// <returns>The number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfStatements()
		{
			if (statements == null)
			{
				return 0;
			}
			return statements.Count;
		}

		/// <summary>
		/// Gets the statement added to this extended expression at the specified index.
		/// </summary>
		/// <param name="i">The index.</param>
		/// <returns>The statement.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrStatement GetStatementAtIndex(int i)
		{
			if (statements == null)
			{
				return null;
			}
			// An index at or past Count gives null; a negative index throws.
			if (i < statements.Count)
			{
				return (IlrStatement) statements[(i)];
			}
			return null;
		}

		/// <summary>
		/// Gets the statements added to this extended expression.
		/// </summary>
		/// <returns>The statements.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetStatements()
		{
			// The live list, or null if no statement was added.
			return statements;
		}

		/// <summary>
		/// Gets the dynamic property.
		/// </summary>
		/// <returns>The dynamic property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Hashtable GetUserData()
		{
			// Null until SetUserData is called; nothing here creates the table.
			return userData;
		}

		/// <summary>
		/// Sets the dynamic property, which provides a
		/// contextual storage of user data.
		/// </summary>
		/// <param name="data">The new dynamic property.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUserData(Hashtable data)
		{
			// Stores the caller's table by reference and replaces any previous one; passing null
			// clears it.
			userData = data;
		}

		/// <summary>
		/// Gets the user data stored on this extended expression for the argument key.
		/// </summary>
		/// <param name="key">The key to identify the user value.</param>
		/// <returns>The value, if found in the storage.
		/// Most of the time, it is the <tt>null</tt> value.</returns>
		/// <seealso cref="ILOG.CoreRuleEngine.Factory.IlrExtendedValue.SetUserData(Hashtable)"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object GetUserData(String key)
		{
			// The lookup goes through the mapping helper, so what a missing table or missing key
			// returns is up to that helper rather than this class.
			return Collections.Get(userData, key);
		}

		/// <summary>
		/// Printers are held only for callers to read back; nothing in this class calls them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPrinter(IlrExtendedPrintable printer)
		{
			this.printer = printer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedPrintable GetPrinter()
		{
			return printer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetXmlPrinter(IlrExtendedXmlPrintable printer)
		{
			this.xmlPrinter = printer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedXmlPrintable GetXmlPrinter()
		{
			return xmlPrinter;
		}
	}
}
