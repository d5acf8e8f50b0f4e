/*
 * Parses a ruleset text and then sorts the parser's collected errors by the part of the source
 * each one is tied to. SetText passes the text to ParseRulesetSourceSupport, and each Check method
 * then reads GetErrors and keeps only the errors whose support object matches a function, a rule,
 * an import, the setup, or, in CheckRuleset, everything. Each filter copies matches into an
 * untyped list and then into a new array of exactly that size, so no match gives an empty array
 * rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetChecker : IlrRulesetParser
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetChecker(IlrClass contextClass)
			: base(contextClass)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetText(string text)
		{
			ParseRulesetSourceSupport(text);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckAllFunctions()
		{
			IlrParserError[] errors = GetErrors();
			System.Collections.IList functionErrors = new System.Collections.ArrayList();
			for (int i = 0; i < errors.Length; i++)
			{
				// Errors with no support object are dropped here, unlike in CheckSetup, which
				// collects them.
				if (errors[i].support != null)
				{
					if (errors[i].support is IlrFunctionSourceSupport)
					{
						ILOG.J2CsMapping.Collections.Collections.Add(functionErrors, errors[i]);
					}
				}
			}
			IlrParserError[] functionErrorsArray = new IlrParserError[functionErrors.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(functionErrors, functionErrorsArray);
			return functionErrorsArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckFunction(string functionId)
		{
			IlrParserError[] errors = GetErrors();
			System.Collections.IList functionErrors = new System.Collections.ArrayList();
			for (int i = 0; i < errors.Length; i++)
			{
				if (errors[i].support != null)
				{
					if (errors[i].support is IlrFunctionSourceSupport)
					{
						IlrFunctionSourceSupport support = (IlrFunctionSourceSupport)errors[i].support;
						// The id is compared with Equals, so the match is exact and
						// case-sensitive; a null functionId would throw once a function error is
						// reached.
						if ((functionId.Equals(support.GetSourceIdentifier())))
						{
							ILOG.J2CsMapping.Collections.Collections.Add(functionErrors, errors[i]);
						}
					}
					else
					{
						// Errors tied to any non-function support are kept as well, so only other
						// functions' errors are removed: with one rule error and errors in
						// functions f and g, CheckFunction("f") returns the rule error and f's
						// error.
						ILOG.J2CsMapping.Collections.Collections.Add(functionErrors, errors[i]);
					}
				}
			}
			IlrParserError[] functionErrorsArray = new IlrParserError[functionErrors.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(functionErrors, functionErrorsArray);
			return functionErrorsArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckRule(string ruleId)
		{
			IlrParserError[] errors = GetErrors();
			System.Collections.IList ruleErrors = new System.Collections.ArrayList();
			for (int i = 0; i < errors.Length; i++)
			{
				if (errors[i].support != null)
				{
					if (errors[i].support is IlrRuleSourceSupport)
					{
						IlrRuleSourceSupport support = (IlrRuleSourceSupport)errors[i].support;
						// Matching follows CheckFunction: only errors of rules with a different
						// identifier are removed.
						if ((ruleId.Equals(support.GetSourceIdentifier())))
						{
							ILOG.J2CsMapping.Collections.Collections.Add(ruleErrors, errors[i]);
						}
					}
					else
					{
						// Errors from functions, imports or setup stay in the result, just as
						// non-function errors do in CheckFunction.
						ILOG.J2CsMapping.Collections.Collections.Add(ruleErrors, errors[i]);
					}
				}
			}
			IlrParserError[] ruleErrorsArray = new IlrParserError[ruleErrors.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(ruleErrors, ruleErrorsArray);
			return ruleErrorsArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckImports()
		{
			IlrParserError[] errors = GetErrors();
			System.Collections.IList importErrors = new System.Collections.ArrayList();
			for (int i = 0; i < errors.Length; i++)
			{
				// Imports are recognised by keyword alone, either "import" or "using"; the null
				// check short-circuits before GetKeyword is called.
				if (errors[i].support != null && ("import".Equals(errors[i].support.GetKeyword()) || "using".Equals(errors[i].support.GetKeyword())))
				{
					ILOG.J2CsMapping.Collections.Collections.Add(importErrors, errors[i]);
				}
			}
			IlrParserError[] importErrorsArray = new IlrParserError[importErrors.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(importErrors, importErrorsArray);
			return importErrorsArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckRuleset()
		{
			// Returns every error unfiltered, including those with no support object.
			return GetErrors();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrParserError[] CheckSetup()
		{
			IlrParserError[] errors = GetErrors();
			System.Collections.IList setupErrors = new System.Collections.ArrayList();
			for (int i = 0; i < errors.Length; i++)
			{
				// Errors not tied to any source part are reported as setup errors.
				if (errors[i].support == null)
				{
					ILOG.J2CsMapping.Collections.Collections.Add(setupErrors, errors[i]);
				}
				else
				{
					if (errors[i].support.GetKeyword().Equals("setup"))
					{
						ILOG.J2CsMapping.Collections.Collections.Add(setupErrors, errors[i]);
					}
				}
			}
			IlrParserError[] setupErrorsArray = new IlrParserError[setupErrors.Count];
			ILOG.J2CsMapping.Collections.Collections.ToArray(setupErrors, setupErrorsArray);
			return setupErrorsArray;
		}
	}
}
