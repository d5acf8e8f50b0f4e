/*
 * Holds the parts of an extended value: lists of variable bindings, tests, values and statements,
 * a user-data table, and a printer and XML printer. Each list stays null until its first Add call
 * creates it. The count getters give 0 while a list is null, and the index getters give null. The
 * list and table getters hand back the stored references, or null, so changes made through them
 * show up in this object.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtExtendedValue {
		/// <summary>
		/// The four lists are created lazily by their Add methods and are never reset here; they
		/// are null until something is added.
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
		public IlrRtExtendedValue() {
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddVariable(IlrVariableBinding variable) {
			if(variables == null) {
				variables = new ArrayList();
			}
			// Items are kept in insertion order and duplicates are not checked, so the same
			// binding can appear twice.
			Collections.Add(variables, variable);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfVariables() {
			if(variables == null) {
				return 0;
			}
			return variables.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariableBinding GetVariableAtIndex(int i) {
			if(variables == null) {
				return null;
			}
			return (IlrVariableBinding) variables[i];
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetVariables() {
			return variables;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTest(IlrRtTest test) {
			if(tests == null) {
				tests = new ArrayList();
			}
			Collections.Add(tests, test);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfTests() {
			if(tests == null) {
				return 0;
			}
			return tests.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTest GetTestAtIndex(int i) {
			if(tests == null) {
				return null;
			}
			// An index at or past Count gives null. A negative index passes this check and reaches
			// the ArrayList indexer, which throws.
			if(i < tests.Count) {
				return (IlrRtTest) tests[i];
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetTests() {
			return tests;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddValue(IlrRtValue value_ren) {
			if(values == null) {
				values = new ArrayList();
			}
			Collections.Add(values, value_ren);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfValues() {
			if(values == null) {
				return 0;
			}
			return values.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue GetValueAtIndex(int i) {
			if(values == null) {
				return null;
			}
			// Same rule as for tests: null past the end; a negative index reaches the indexer and
			// throws.
			if(i < values.Count) {
				return (IlrRtValue) values[i];
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetValues() {
			return values;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddStatement(IlrRtStatement statement) {
			if(statements == null) {
				statements = new ArrayList();
			}
			Collections.Add(statements, statement);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetNumberOfStatements() {
			if(statements == null) {
				return 0;
			}
			return statements.Count;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtStatement GetStatementAtIndex(int i) {
			if(statements == null) {
				return null;
			}
			// Same rule as for tests and values: null past the end.
			if(i < statements.Count) {
				return (IlrRtStatement) statements[i];
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetStatements() {
			return statements;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Hashtable GetUserData() {
			return userData;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUserData(Hashtable data) {
			// Replaces the whole table by reference; the caller's table becomes this object's user
			// data.
			userData =  data;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetUserData(string key) {
			// Looks the key up in whatever table was last set by SetUserData, so it reads the
			// caller's table directly.
			return Collections.Get(userData, key);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPrinter(IlrExtendedPrintable printer_0) {
			printer = printer_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedPrintable GetPrinter() {
			return printer;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetXmlPrinter(IlrExtendedXmlPrintable printer_0) {
			xmlPrinter = printer_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExtendedXmlPrintable GetXmlPrinter() {
			return xmlPrinter;
		}
	}
}
