/*
 * Resolves a dotted access of the form inner.name in rule language source, trying to read it as a
 * type, method, function, package element, field, array length, context binding or rule property.
 * Each instance wraps an inner expression and a name token, and chains such as a.b.c are built
 * inner-first, so the outermost node is the only one left marked as top. The value resolvers try
 * alternatives in a fixed order, resetting and saving the error lists of this node and its inner
 * expression between attempts. This keeps messages from a failed alternative from hiding a later
 * success, while the saved ones can still be reported if every attempt fails.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.Collections;
using System.ComponentModel;
using Collections = ILOG.J2CsMapping.Collections.Collections;

namespace ILOG.CoreRuleEngine.Parser
{
	/// <summary>
	/// Name token holds the member name; a leading '?' or '@' marks a context binding or rule
	/// property rather than an ordinary member.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrNameAccessExpression : IlrNameExpression
	{
		/// <summary>
		/// Left-hand side of the dot; it may itself be an IlrNameAccessExpression, forming a chain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression expression;

		/// <summary>
		/// Indicates if this instance is the top
		/// of a chain of IlrNameAccessExpression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool topExpression;

		/// <summary>
		/// Because inner nodes are created first, each new node clears the top flag of the node it
		/// wraps, so in a.b.c only the node for c keeps topExpression true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNameAccessExpression(IlrExpression expr, Token token) : base(token)
		{
			topExpression = true;
			expression = expr;
			topExpression = true;
			if (expression != null && expression is IlrNameAccessExpression)
			{
				((IlrNameAccessExpression)expression).topExpression = false;
			}
		}

		/// <summary>
		/// The span runs from the first token of the innermost expression to this node's name
		/// token.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
		{
			return expression.GetBeginToken();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
		{
			return nameToken;
		}

		/// <summary>
		/// Builds the dotted text recursively, for example inner text "x" and name "?y" give "x.y".
		/// Only this segment's own prefix is stripped here, but inner segments strip theirs through
		/// the same method. Returns null as soon as any inner part has no textual form.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override string GetString(IlrRulesetParser parser)
		{
			string text = nameToken.image;
			char first = text[0];
			string prefix = expression.GetString(parser);
			if (prefix == null)
			{
				return null;
			}
			string name = ((first == '@' || first == '?') ? text.Substring(1) : text);
			return prefix + "." + name;
		}

		/// <summary>
		/// Looks the dotted name up as a class, keeping any '?' or '@' in the name. An ambiguous
		/// match reports the exception's message, and no match reports a Names.51 message with the
		/// full name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrReflectClass GetValueAsType(IlrRulesetParser parser)
		{
			string prefix = expression.GetString(parser);
			if (prefix == null)
			{
				AddErrors(expression);
				return null;
			}
			string name = prefix + "." + nameToken.image;
			IlrReflectClass ilrReflectClass;
			try
			{
				ilrReflectClass = parser.FindClassByName(name, true);
				if (ilrReflectClass != null)
				{
					CheckClass(ilrReflectClass, parser);
					return ilrReflectClass;
				}
			}
			catch (IlrMultipleMatchException ex)
			{
				string errorMessage = ex.ToErrorMessage();
				MakeError(parser, errorMessage);
				return null;
			}
			string notFoundMessage = IlrMessages.Format("messages.Names.51", name);
			MakeError(parser, notFoundMessage);
			return null;
		}

		/// <summary>
		/// Tries four readings in order: an instance method on the inner value, a method found
		/// through the value's reflect type with the value as target, a method on the inner
		/// expression read as a type with no target, and finally a function named by the whole
		/// dotted text. The first non-null result wins.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrValue GetValueAsMethod(IlrRuleExplorer explorer, IlrValue[] args, IlrReflectClass[] genericArgs)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrValue ilrValue = expression.GetValue(explorer);
			IList list = new ArrayList();
			IlrReflectClass candidateClass = null;
			if (ilrValue != null)
			{
				IlrValue method = GetMethod(explorer, ilrValue, args, genericArgs);
				if (method != null)
				{
					return method;
				}
				// Errors from each failed attempt are gathered in list, so that after all readings
				// fail the most relevant ones can be reported.
				Collections.AddAll(expression.errors, list);
				ResetErrors();
				IlrReflectClass reflectType = ilrValue.GetReflectType();
				candidateClass = reflectType;
				method = GetMethod(explorer, reflectType, args, ilrValue, genericArgs);
				if (method != null)
				{
					return method;
				}
			}
			Collections.AddAll(expression.errors, list);
			ResetErrors();
			expression.ResetErrors();
			// Reset first so errors from reading the inner expression as a value do not mix with
			// errors from reading it as a type.
			IlrReflectClass valueAsType = expression.GetValueAsType(parser);
			if (valueAsType != null)
			{
				candidateClass = valueAsType;
				// Once a type is found, only the errors from the type-based lookup are kept.
				Collections.Clear(list);
				IlrValue typeMethod = GetMethod(explorer, valueAsType, args, null, genericArgs);
				if (typeMethod != null)
				{
					return typeMethod;
				}
				Collections.AddAll(errors, list);
				Collections.AddAll(expression.errors, list);
			}
			ResetErrors();
			// GetString strips a leading '?' or '@', so the function lookup uses the plain dotted
			// name.
			string functionName = GetString(parser);
			if (functionName != null)
			{
				ilrValue = GetFunction(explorer, functionName, args);
				if (ilrValue != null)
				{
					return ilrValue;
				}
			}
			ResetErrors();
			// With no collected errors, a more specific message is produced when the candidate
			// class has exactly one method of that name, naming it, its declaring class and the
			// signature of the given arguments. Otherwise a Names.83 message is produced.
			if (list.Count > 0)
			{
				Collections.AddAll(list, errors);
			}
			else
			{
				string text = null;
				if (candidateClass != null)
				{
					IlrReflectMethod[] allMethods = candidateClass.GetAllMethods(nameToken.image);
					if (allMethods.Length == 1)
					{
						text = IlrMessages.Format("messages.Names.84", allMethods[0].GetShortDisplayName(), allMethods[0].GetDeclaringClass().GetDisplayName(), ComputeSignature(args));
					}
				}
				if (text == null)
				{
					text = IlrMessages.Format("messages.Names.83", nameToken.image);
				}
				MakeError(parser, text);
			}
			return null;
		}

		/// <summary>
		/// A package element is looked up by the dotted text. A null text yields null without an
		/// error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrPackageElementFactory GetValueAsRulesPackage(IlrRulesetParser parser)
		{
			string qualifiedName = GetString(parser);
			if (qualifiedName == null)
			{
				return null;
			}
			return parser.GetPackageElement(qualifiedName);
		}

		/// <summary>
		/// Tries the standard resolution first, then a rule property access. If both fail, the
		/// standard resolution's errors are put back so they are the ones reported first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrValue GetValue(IlrRuleExplorer explorer)
		{
			IlrValue newStandardValue = GetNewStandardValue(explorer);
			IList list = null;
			if (newStandardValue == null)
			{
				list = new ArrayList(errors);
				ResetErrors();
				newStandardValue = GetValueAsPropertyAccess(explorer);
			}
			if (newStandardValue == null && list != null)
			{
				Collections.AddAll(errors, 0, list);
			}
			return newStandardValue;
		}

		//     Returns:
		//     true if expression is possibly a package name
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool PossiblePackage()
		{
			// Any name expression, including a shorter dotted chain, could denote a package, so a
			// package lookup is worth trying.
			return expression is IlrNameExpression;
		}

		/// <summary>
		/// Type-first resolution order: static field on the inner expression read as a type, the
		/// class literal, then instance readings of the inner value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetStandardValue(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrReflect reflect = parser.reflect;
			IlrReflectClass valueAsType = expression.GetValueAsType(parser);
			if (valueAsType == null)
			{
				expression.ResetErrors();
			}
			else if (expression.errors.Count == 0)
			{
				IlrValue field = GetField(explorer, valueAsType, null);
				if (field != null)
				{
					return field;
				}
			}
			// Name "class" yields the native class as a constant. It is an error when the inner
			// part is not a type or is a dynamic type.
			if (nameToken.image.Equals("class"))
			{
				if (valueAsType != null)
				{
					if (valueAsType.IsDynamic())
					{
						string comment = IlrMessages.GetMessage("messages.Lang.52");
						MakeError(parser, comment);
						return null;
					}
					return new IlrConstantValue(reflect, valueAsType.GetNativeClass());
				}
				string noTypeMessage = IlrMessages.GetMessage("messages.Names.50");
				MakeError(parser, noTypeMessage);
				return null;
			}
			ResetErrors();
			IlrValue value = expression.GetValue(explorer);
			if (value == null)
			{
				// An inner part with no value may still be a package holding a variable of the
				// dotted name.
				if (PossiblePackage())
				{
					IlrPackageElementFactory valueAsRulesPackage = expression.GetValueAsRulesPackage(parser);
					if (valueAsRulesPackage != null)
					{
						IlrVariableElementValue ilrVariableElementValue = FindVariableInPackage(valueAsRulesPackage, explorer);
						if (ilrVariableElementValue != null)
						{
							return ilrVariableElementValue;
						}
					}
				}
				AddErrors(expression);
				return null;
			}
			// The reflect layer supplies the length term; it gives an array length only when the
			// value's type is an array.
			string lengthTerm = reflect.GetLengthTerm();
			if (nameToken.image.Equals(lengthTerm) && value.GetReflectType().IsArray())
			{
				return new IlrArrayLength(value);
			}
			IlrValue memberField = GetField(explorer, value);
			if (memberField != null)
			{
				return memberField;
			}
			// Only the outermost node of a chain tries the whole dotted text as a package
			// variable, so intermediate nodes do not claim a partial name.
			if (memberField == null && topExpression)
			{
				IlrPackageFactory package = expression.GetValueAsRulesPackage(parser);
				if (package != null)
				{
					IlrVariableElementValue packageVariable = FindVariableInPackage(package, explorer);
					if (packageVariable != null)
					{
						return packageVariable;
					}
				}
			}
			// The inner value counts as the context if it is the explorer's context value, or a
			// variable named "context" whose type the base context class accepts.
			IlrValue contextValue = explorer.GetContextValue();
			bool flag = false;
			if (value == contextValue)
			{
				flag = true;
			}
			else if (value is IlrVariable variable)
			{
				IlrReflectClass reflectType = ((IlrVariableElement)variable).GetReflectType();
				if (variable.GetName().Equals("context") && reflect.BaseContextClass().IsApplicable(reflectType))
				{
					flag = true;
				}
			}
			if (flag && (nameToken.image[0] == '?' || nameToken.image[0] == '@'))
			{
				string name = nameToken.image.Substring(1);
				ArrayList rulesetBinding = explorer.GetRulesetBinding(name);
				IlrVariableElement binding = null;
				if (rulesetBinding != null)
				{
					// More than one binding with the name is reported as ambiguous rather than
					// picking one.
					if (rulesetBinding.Count > 1)
					{
						MultipleMatchErrorMessage(parser, rulesetBinding, nameToken);
						return null;
					}
					binding = (IlrVariableElement)rulesetBinding[0];
					if (binding != null)
					{
						return new IlrVariableElementValue(binding);
					}
				}
			}
			// Last attempt: a field found through the value's reflect type with the value as
			// target.
			IlrReflectClass valueType = value.GetReflectType();
			if (valueType != null)
			{
				memberField = GetField(explorer, valueType, value);
				if (memberField != null)
				{
					return memberField;
				}
			}
			string unknownMessage = IlrMessages.Format("messages.Names.90", nameToken.image);
			MakeError(parser, unknownMessage);
			return null;
		}

		/// <summary>
		/// Value-first resolution order: the inner value is evaluated before any type reading,
		/// unlike GetStandardValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetNewStandardValue(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrReflect reflect = parser.reflect;
			ResetErrors();
			IlrValue value = expression.GetValue(explorer);
			if (value == null)
			{
				// Errors from the value attempt are saved and cleared so the type and package
				// attempts start clean. They are restored at the end if those attempts also fail.
				IList andResetErrors = expression.GetAndResetErrors();
				IlrReflectClass valueAsType = expression.GetValueAsType(parser);
				if (valueAsType == null)
				{
					expression.ResetErrors();
				}
				else
				{
					// The class literal and static field readings only apply when the inner part
					// names a type.
					if (nameToken.image.Equals("class"))
					{
						if (valueAsType.IsDynamic())
						{
							string comment = IlrMessages.GetMessage("messages.Lang.52");
							MakeError(parser, comment);
							return null;
						}
						return new IlrConstantValue(reflect, valueAsType.GetNativeClass());
					}
					IlrValue field = GetField(explorer, valueAsType, null);
					if (field != null)
					{
						return field;
					}
				}
				if (PossiblePackage())
				{
					IlrPackageElementFactory valueAsRulesPackage = expression.GetValueAsRulesPackage(parser);
					if (valueAsRulesPackage != null)
					{
						ResetErrors();
						IlrVariableElementValue ilrVariableElementValue = FindVariableInPackage(valueAsRulesPackage, explorer);
						if (ilrVariableElementValue != null)
						{
							return ilrVariableElementValue;
						}
					}
				}
				// All fallbacks failed, so the errors from evaluating the inner value are the ones
				// reported.
				Collections.AddAll(andResetErrors, errors);
				return null;
			}
			// Same order as GetStandardValue from here: array length, instance field, package
			// variable for a top node, context binding, field through the reflect type.
			string lengthTerm = reflect.GetLengthTerm();
			if (nameToken.image.Equals(lengthTerm) && value.GetReflectType().IsArray())
			{
				return new IlrArrayLength(value);
			}
			IlrValue memberField = GetField(explorer, value);
			if (memberField != null)
			{
				return memberField;
			}
			// Only the outermost node tries the full dotted text as a package variable.
			if (topExpression)
			{
				IlrPackageFactory package = expression.GetValueAsRulesPackage(parser);
				if (package != null)
				{
					IlrVariableElementValue packageVariable = FindVariableInPackage(package, explorer);
					if (packageVariable != null)
					{
						return packageVariable;
					}
				}
			}
			// For example, context.?x with a single ruleset binding named x returns that binding's
			// variable.
			IlrValue contextValue = explorer.GetContextValue();
			bool flag = false;
			if (value == contextValue)
			{
				flag = true;
			}
			else if (value is IlrVariable variable)
			{
				IlrReflectClass reflectType = ((IlrVariableElement)variable).GetReflectType();
				if (variable.GetName().Equals("context") && reflect.BaseContextClass().IsApplicable(reflectType))
				{
					flag = true;
				}
			}
			// The marker is dropped before the binding lookup, so "?x" and "@x" look up the same
			// name.
			if (flag && (nameToken.image[0] == '?' || nameToken.image[0] == '@'))
			{
				string name = nameToken.image.Substring(1);
				ArrayList rulesetBinding = explorer.GetRulesetBinding(name);
				IlrVariableElement binding = null;
				if (rulesetBinding != null)
				{
					if (rulesetBinding.Count > 1)
					{
						MultipleMatchErrorMessage(parser, rulesetBinding, nameToken);
						return null;
					}
					binding = (IlrVariableElement)rulesetBinding[0];
					if (binding != null)
					{
						return new IlrVariableElementValue(binding);
					}
				}
			}
			IlrReflectClass valueType = value.GetReflectType();
			if (valueType != null)
			{
				memberField = GetField(explorer, valueType, value);
				if (memberField != null)
				{
					return memberField;
				}
			}
			// A generic unknown-name message is added only when no earlier step already explained
			// the failure.
			if (errors.Count == 0)
			{
				string unknownMessage = IlrMessages.Format("messages.Names.90", nameToken.image);
				MakeError(parser, unknownMessage);
			}
			return null;
		}

		/// <summary>
		/// Looks up a ruleset binding whose name is the full dotted text, with '?' or '@' stripped
		/// from each segment. Returns null when there is no binding, when the text cannot be built,
		/// or after reporting an ambiguous match.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrVariableElementValue FindVariableInPackage(IlrPackageFactory pkg, IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			if (pkg != null)
			{
				string qualifiedName = GetString(parser);
				if (qualifiedName == null)
				{
					return null;
				}
				ArrayList rulesetBinding = explorer.GetRulesetBinding(qualifiedName);
				if (rulesetBinding != null)
				{
					if (rulesetBinding.Count > 1)
					{
						MultipleMatchErrorMessage(parser, rulesetBinding, nameToken);
						return null;
					}
					IlrVariableElement variable = (IlrVariableElement)rulesetBinding[0];
					IlrVariableElementValue result = new IlrVariableElementValue(variable);
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads chains like r.?a.b as the property "a.b" of a rule r. The innermost non-chain
		/// expression is evaluated first. If it is the context, the deepest chain node gives the
		/// rule instead, and the remaining names form the property. The target must be assignable
		/// to the rule class, or null is returned without an error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetValueAsPropertyAccess(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrReflect reflect = parser.reflect;
			// For a.b.c this is the expression a.
			IlrExpression intern = FindMostInternalExpression();
			IlrNameAccessExpression ilrNameAccessExpression = null;
			IlrValue value = intern.GetValue(explorer);
			if (value == null)
			{
				intern.ResetErrors();
				return null;
			}
			IlrValue target;
			if (value == explorer.GetContextValue())
			{
				intern = FindMostInternalNameAccessExpression(intern);
				// A single-level chain on the context, such as context.?x, leaves no names for a
				// property, so it is not a property access.
				if (intern == this)
				{
					return null;
				}
				ilrNameAccessExpression = (IlrNameAccessExpression)intern;
				IlrValue ilrValue = intern.GetValue(explorer);
				// If the deepest node has no value, a field found through the context's reflect
				// type serves as the target.
				if (ilrValue == null)
				{
					IlrReflectClass reflectType = value.GetReflectType();
					ilrValue = GetField(explorer, reflectType, value);
					if (ilrValue == null)
					{
						return null;
					}
				}
				target = ilrValue;
			}
			else
			{
				target = value;
				ilrNameAccessExpression = this;
			}
			IlrReflectClass ruleClass = reflect.IlrRuleClass();
			if (!ruleClass.IsAssignableFrom(target.GetReflectType()))
			{
				return null;
			}
			// In the context case, the names are collected above the node that produced the
			// target. In the other case, all names down to the innermost chain node are collected.
			string valueAsProperty = GetValueAsProperty(ilrNameAccessExpression);
			if (valueAsProperty == null)
			{
				return null;
			}
			IlrRulesetRegistry rulesetRegistry = parser.GetRulesetRegistry();
			// A registered property type that is not an IlrReflectClass is treated as
			// string-typed.
			object propertyType = rulesetRegistry.GetPropertyType(valueAsProperty);
			if (propertyType != null)
			{
				IlrReflectClass valueType = (propertyType is IlrReflectClass) ? ((IlrReflectClass)propertyType) : parser.reflect.StringClass();
				IlrPropertyAccessValue result = new IlrPropertyAccessValue(reflect, target, valueAsProperty, valueType);
				return result;
			}
			// The package and group properties are readable as strings even when the registry
			// lists no type for them.
			if (valueAsProperty.Equals("ilog.rules.package") || valueAsProperty.Equals("ilog.rules.group"))
			{
				IlrPropertyAccessValue defaultResult = new IlrPropertyAccessValue(reflect, target, valueAsProperty, reflect.StringClass());
				return defaultResult;
			}
			string comment = IlrMessages.Format("messages.Names.41", valueAsProperty);
			MakeError(parser, comment);
			return null;
		}

		/// <summary>
		/// Walks inner links to the deepest IlrNameAccessExpression, stopping early at a node equal
		/// to intern. With null it always reaches the deepest node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrNameAccessExpression FindMostInternalNameAccessExpression(IlrExpression intern)
		{
			IlrNameAccessExpression ilrNameAccessExpression = this;
			while (ilrNameAccessExpression.expression is IlrNameAccessExpression)
			{
				ilrNameAccessExpression = (IlrNameAccessExpression)ilrNameAccessExpression.expression;
				if (intern != null && ilrNameAccessExpression.Equals(intern))
				{
					return ilrNameAccessExpression;
				}
			}
			return ilrNameAccessExpression;
		}

		//     Finds the most internal expression in a chain of IlrNameAccessExpressions
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrExpression FindMostInternalExpression()
		{
			// The deepest chain node's inner expression is the first non-chain expression.
			IlrNameAccessExpression ilrNameAccessExpression = FindMostInternalNameAccessExpression(null);
			return ilrNameAccessExpression.expression;
		}

		/// <summary>
		/// Prepends each segment's raw name while walking inward and stops before step2. For
		/// example, in x.?p.q with step2 being this node, the text is "q" and then "?p.q".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetValueAsProperty(IlrExpression step2)
		{
			IlrNameAccessExpression ilrNameAccessExpression = this;
			string text = nameToken.image;
			while (ilrNameAccessExpression.expression is IlrNameAccessExpression)
			{
				ilrNameAccessExpression = (IlrNameAccessExpression)ilrNameAccessExpression.expression;
				if (ilrNameAccessExpression.Equals(step2))
				{
					break;
				}
				text = ilrNameAccessExpression.nameToken.image + '.' + text;
			}
			// Only names whose first collected segment starts with '?' are properties. The result
			// drops that marker, so "?p.q" gives "p.q" and any other text gives null.
			if (text[0] == '?')
			{
				return text.Substring(1);
			}
			return null;
		}
	}
}
