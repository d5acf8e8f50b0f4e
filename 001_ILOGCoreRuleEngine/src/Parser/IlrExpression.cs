/*
 * Base class for parsed expressions. Each expression collects its own parser errors in a list
 * instead of reporting them at once, and callers decide when to push them to the parser's reporter
 * with InsertErrors. It also holds shared checks that reject non-public or unresolved classes,
 * fields, methods and constructors, and final, readonly or non-writable assignment targets. It
 * gives default conversions (to string, type, package, assignable, statement, method) that record
 * an error and return null unless a subclass overrides them.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExpression {
		
		/// <summary>
		/// Errors wait here until InsertErrors sends them to the reporter; the list is replaced,
		/// not cleared, by GetAndResetErrors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.IList errors;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract Token GetBeginToken();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract Token GetEndToken();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrValue GetValue(IlrRuleExplorer explorer);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression() {
			errors = new System.Collections.ArrayList(3);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void InsertErrors(IlrRulesetParser parser) {
			IlrErrorReporter reporter0 = parser.reporter;
			int size = errors.Count;
			for (int i = 0; i < size; i++)
			{
				reporter0.InsertError((IlrParserError) errors[i]);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int GetErrorCount() {
			return errors.Count;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrParserError GetError(IlrRulesetParser parser, string message) {
			// The error's source zone spans this expression's begin and end tokens, and the error
			// also records the parser's current definition and the section being parsed.
			IlrSourceZone zone = parser.MakeSourceZone(GetBeginToken(), GetEndToken());
			IlrParserError error = new IlrParserError(zone, message, parser.support, parser.currentDefinition);
			error.errorPlace = parser.currentParsedSection;
			return error;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeError(IlrRulesetParser parser, string message) {
			AddError(GetError(parser, message));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddError(IlrParserError error) {
			ILOG.J2CsMapping.Collections.Collections.Add(errors, error);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddErrors(IlrExpression expr) {
			ILOG.J2CsMapping.Collections.Collections.AddAll(expr.errors, errors);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ResetErrors() {
			ILOG.J2CsMapping.Collections.Collections.Clear(errors);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.IList GetAndResetErrors() {
			// The old list goes to the caller and a new one takes its place, so errors recorded
			// later never reach the returned list.
			IList currentErrors = errors;
			errors = new System.Collections.ArrayList(3);
			return currentErrors;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckClass(IlrReflectClass clazz, IlrRulesetParser parser) {
			// A missing reference is checked before visibility, so at most one error is recorded
			// and false comes back at the first failure.
			if (clazz.IsMissingReference()) {
				string message = IlrMessages.Format(@"messages.Names.54", new object[]{clazz.GetDisplayName()});
				AddError(GetError(parser, message));
				return false;
			}
			if (!clazz.IsPublic()) {
				string message = IlrMessages.Format(@"messages.Names.20", new object[]{clazz.GetFullyQualifiedName()});
				AddError(GetError(parser, message));
				return false;
			}
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool CheckField(IlrReflectField field, IlrRulesetParser parser) {
			bool valid = true;
			// Unlike CheckClass, this inserts the visibility error straight into the reporter
			// instead of this expression's list.
			if (!field.IsPublic()) {
				string message = IlrMessages.Format(@"messages.Names.22", new object[]{field});
				parser.reporter.InsertError(GetError(parser, message));
				valid = false;
			}
			// A translation property only produces a warning and does not change the returned
			// validity.
			if (field.GetPropertyValue(@"translation") != null) {
				string text = IlrMessages.Format(@"messages.Names.120", new object[]{field});
				parser.reporter.InsertWarning(parser, GetBeginToken(), GetEndToken(), text);
			}
			// The non-short-circuit &= checks both the declaring class and the field type even
			// after a failure, so every problem is recorded.
			valid &= CheckClass(field.GetDeclaringReflectClass(), parser);
			valid &= CheckClass(field.GetReflectType(), parser);
			return valid;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void CheckIndex(IlrReflectIndexedComponentProperty index, IlrRulesetParser parser) {
			if (!index.IsPublic()) {
				string message = IlrMessages.Format(@"messages.Names.26", new object[]{index});
				MakeError(parser, message);
			}
			// The result of CheckClass is ignored here; callers see failures only through the
			// error list.
			CheckClass(index.GetDeclaringReflectClass(), parser);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void CheckMethod(IlrReflectMethod method, IlrRulesetParser parser) {
			if (!method.IsPublic()) {
				string message = IlrMessages.Format(@"messages.Names.23", new object[]{method});
				MakeError(parser, message);
			}
			if (method.GetPropertyValue(@"translation") != null) {
				string text = IlrMessages.Format(@"messages.Names.121", new object[]{method});
				parser.reporter.InsertWarning(parser, GetBeginToken(), GetEndToken(), text);
			}
			CheckClass(method.GetDeclaringReflectClass(), parser);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void CheckConstructor(IlrReflectConstructor cons, IlrRulesetParser parser) {
			if (!cons.IsPublic()) {
				string message = IlrMessages.Format(@"messages.Names.24", new object[]{cons});
				MakeError(parser, message);
			}
			CheckClass(cons.GetDeclaringReflectClass(), parser);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual string GetString(IlrRulesetParser parser) {
			string message = IlrMessages.GetMessage(@"messages.Names.40");
			MakeError(parser, message);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrReflectClass GetValueAsType(IlrRulesetParser parser) {
			string message = IlrMessages.GetMessage(@"messages.Names.50");
			MakeError(parser, message);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrPackageElementFactory GetValueAsRulesPackage(IlrRulesetParser parser) {
			string message = IlrMessages.GetMessage(@"messages.Names.40");
			MakeError(parser, message);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckFinal(IlrRulesetParser parser, IlrStaticFieldValue value_ren) {
			if (value_ren.IsFinal()) {
				string name = value_ren.GetName();
				string message = IlrMessages.Format(@"messages.Assign.2", new object[]{name});
				MakeError(parser, message);
				return true;
			}
			if (value_ren.GetReflectField().IsReadonly()) {
				string name = value_ren.GetName();
				string message = IlrMessages.Format(@"messages.Assign.11", new object[]{name});
				MakeError(parser, message);
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckFinal(IlrRulesetParser parser, IlrFieldValue value_ren) {
			if (value_ren.IsFinal()) {
				string name = value_ren.GetName();
				string message = IlrMessages.Format(@"messages.Assign.3", new object[]{name});
				MakeError(parser, message);
				return true;
			}
			if (value_ren.GetReflectField().IsReadonly()) {
				string name = value_ren.GetName();
				string message = IlrMessages.Format(@"messages.Assign.12", new object[]{name});
				MakeError(parser, message);
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckNotReadOnly(IlrRulesetParser parser, IlrComponentPropertyValue value_ren) {
			if (!value_ren.CanWrite()) {
				string name = value_ren.GetName();
				string message = IlrMessages.Format(@"messages.Assign.8", new object[]{name});
				MakeError(parser, message);
				return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckFinal(IlrRulesetParser parser, IlrValue value_ren) {
			// The static-field case is tested before the instance-field case.
			if (value_ren is IlrStaticFieldValue) {
				return CheckFinal(parser, (IlrStaticFieldValue) value_ren);
			}
			if (value_ren is IlrFieldValue) {
				return CheckFinal(parser, (IlrFieldValue) value_ren);
			}
			if (value_ren is IlrArrayElement) {
				// An array element is judged by its array value, so writing into an element of a
				// final or readonly field array is rejected with that field's message.
				return CheckFinal(parser, ((IlrArrayElement) value_ren).GetArray());
			}
			if (value_ren is IlrComponentPropertyValue) {
				return CheckNotReadOnly(parser, (IlrComponentPropertyValue) value_ren);
			}
			// Any other value kind is accepted as an assignment target.
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrAssignable GetValueAsAssignable(IlrRuleExplorer explorer) {
			IlrRulesetParser parser = explorer.parser;
			IlrValue value_ren = GetValue(explorer);
			// No further error is added here when GetValue yields null.
			if (value_ren == null) {
				return null;
			}
			if (!(value_ren is IlrAssignable)) {
				string message = IlrMessages.GetMessage(@"messages.Assign.5");
				MakeError(parser, message);
				return null;
			}
			if (!CheckFinal(parser, value_ren)) {
				return (IlrAssignable) value_ren;
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrStatement GetValueAsStatement(IlrRuleExplorer explorer) {
			IlrValue value_ren = GetValue(explorer);
			if (value_ren == null) {
				return null;
			}
			if (value_ren is IlrStatement) {
				return (IlrStatement) value_ren;
			}
			else if (value_ren is IlrAssignment.DummyValue) {
				return ((IlrAssignment.DummyValue) value_ren).GetAssignment();
			}
			string message = IlrMessages.GetMessage(@"messages.Lang.30");
			MakeError(explorer.parser, message);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrValue GetValueAsMethod(IlrRuleExplorer explorer, IlrValue[] args, IlrReflectClass[] genericArgs) {
			// The message depends on whether generic arguments were supplied.
			string name = genericArgs == null ? @"messages.Lang.40" : @"messages.Lang.41";
			string message = IlrMessages.GetMessage(name);
			MakeError(explorer.parser, message);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MultipleMatchErrorMessage(IlrRulesetParser parser, IList v, Token nameToken) {
			// Needs at least two entries in v; only the first two are reported, and only when both
			// are variable elements, otherwise no error is recorded.
			object o1 = v[0];
			object o2 = v[1];
			if (o1 is IlrVariableElement && o2 is IlrVariableElement) {
				IlrVariableElement member1 = (IlrVariableElement) o1;
				IlrVariableElement member2 = (IlrVariableElement) o2;
				
				string name1 = member1.GetName();
				string name2 = member2.GetName();

				IlrPackageElement p1 = member1.GetPackageElement();
				IlrPackageElement p2 = member2.GetPackageElement();
				
				// A member with no package or with the default package is shown as "default
				// package".
				string pkg1 = "default package";
				string pkg2 = "default package";
				if (p1 != null && !p1.IsDefaultPackage()) {
					pkg1 = p1.GetName();
				}
				if (p2 != null && !p2.IsDefaultPackage()) {
					pkg2 = p2.GetName();
				}
				
                // Message arguments in order: the name as written, then each candidate's name
                // followed by its package.
                string[] args = {nameToken.image, name1, pkg1, name2, pkg2};
				string text = IlrMessages.Format(@"messages.Variable.8", args);
				MakeError(parser, text);
			}
		}
	}
}
