/*
 * Holds a named property block, given as an ordered list of Element entries, and writes their
 * values into ruleset or rule properties. In ExploreFirstPass, the block's name becomes the
 * ruleset name, and every element except "context.class" that explores successfully is put into
 * the ruleset properties. The second pass does nothing. ExploreForRule puts values into the
 * current rule's properties. It first checks each value against the type the ruleset registry has
 * for that name, which is either a reflect class or a hierarchical property whose value must be a
 * string the hierarchy defines. An Element gets its value from whichever constructor filled it: a
 * constant, a type with an optional literal, or a list of static field references.
 */
using System;
using System.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	using IlrFormat = ILOG.CoreRuleEngine.Bom.Util.IlrFormat;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyDefinition:IlrDefinition
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const System.String CONTEXT_CLASS_PROPERTY = "context.class";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSimpleTypeExpression name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.IList elements;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPropertyDefinition(Token keyword_0, IlrSimpleTypeExpression name_1):base(keyword_0)
		{
			this.name = name_1;
			elements = new System.Collections.ArrayList(3);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPropertyDefinition():base()
		{
			elements = new System.Collections.ArrayList(3);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void  AddProperty(Element el)
		{
			// Names are not checked here, so two elements can share a name; GetProperty then finds
			// only the first.
			ILOG.J2CsMapping.Collections.Collections.Add(elements, el);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual Element GetProperty(System.String name_0)
		{
			// Linear scan with String.Equals, which is case-sensitive. Returns the first element
			// whose name matches, or null when none does or the list is empty.
			for (int i = elements.Count, j = 0; j < i; j++)
			{
				Element el = (Element) elements[j];
				if (el.GetName().Equals(name_0))
					return el;
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool ContainsProperty(Element name_0)
		{
			// Only the name is compared, so a different Element with the same name counts as
			// contained.
			Element p = GetProperty(name_0.GetName());
			return !(p == null);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
		{
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
		{
			// The support is labelled with the keyword's image and spans only the keyword token.
			IlrSourceZone zone = parser.MakeSourceZone(keyword);
			return new IlrSourceSupport(keyword.image, zone);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual IlrSourceSupport MakeElementSupport(IlrRulesetParser parser, Element el)
		{
			// The zone runs from the element name's first token to its last, so it covers dotted
			// names.
			IlrSourceZone zone = parser.MakeSourceZone(el.name.GetBeginToken(), el.name.GetEndToken());
			return new IlrSourceSupport(el.GetName(), zone);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  ExploreFirstPass(IlrRulesetParser parser)
		{
			IlrRulesetFactory factory = parser.ruleset;
			PropertyList ruleset_props = factory.GetProperties();
			// parser.support is replaced here before any element is explored.
			parser.support = MakeSupport(parser);
			factory.SetName(name.GetName());
			for (int i = elements.Count, j = 0; j < i; j++)
			{
				Element el = (Element) elements[j];
				System.String name_0 = el.GetName();
				if (!name_0.Equals(CONTEXT_CLASS_PROPERTY))
				{
					System.Object value_ren = el.Explore(parser);
					// An element with result false is skipped. A null value with result still true
					// is stored as null.
					if (el.result)
					{
						ruleset_props.Put(name_0, value_ren);
					}
				}
			}
		}
		/// <summary>
		/// Property blocks need no second-pass work.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  ExploreSecondPass(IlrRulesetParser parser)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void  ExploreForRule(IlrRuleExplorer explorer)
		{
			System.Int32 size = elements.Count;
			// With no elements, the method returns before explorer.rule is touched.
			if (size == 0)
			{
				return ;
			}
			IlrRulesetParser parser = explorer.parser;
			PropertyList rule_props = explorer.rule.GetProperties();
			for (System.Int32 i = 0; i < size; i++)
			{
				Element el = (Element) elements[i];
				System.String name_0 = el.GetName();
				System.Object value_ren = el.Explore(parser);
				if (el.result)
				{
					if (name_0.Equals("activation"))
					{
						// "activation" is reported as deprecated. A null value for it is an error
						// that ends the whole loop, so later elements are not stored.
						parser.Deprecate(el.name.GetBeginToken(), el.name.GetEndToken(), name_0, IlrMessages.GetMessage("messages.UseRuleflow"));
						if (value_ren == null || value_ren == null)
						{
							System.String message = IlrMessages.GetMessage("messages.Typing.12");
							IlrParserError error_ren = el.GetError(parser, message);
							parser.reporter.InsertError(error_ren);
							return ;
						}
					}
					// This one-slot array acts as an out parameter: CheckPropertyType fills it
					// only when the registered type is hierarchical and the value is not null.
					IlrHierarchicalPropertyElement[] hierarchy = new IlrHierarchicalPropertyElement[1];
					System.Boolean checkTypeOk = CheckPropertyType(parser, el, value_ren, hierarchy);
					if (!checkTypeOk)
					{
						// A type mismatch also stops the loop; elements after it are not added to
						// the rule.
						return ;
					}
					System.Boolean hierarchically_typed = !(hierarchy[0] == null);
					// The string cast relies on CheckPropertyType accepting, for hierarchical
					// types, only values that map to the string class.
					if (hierarchically_typed && !CheckHierarchyValue(parser, el, hierarchy[0], (System.String) value_ren))
					{
						return ;
					}
					// The flag and the static field or fields travel with the value; those fields
					// are null unless the element came from static references.
					rule_props.Put(name_0, value_ren, hierarchically_typed, el.staticValue, el.staticValues);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Boolean CheckHierarchyValue(IlrRulesetParser parser, Element el, IlrHierarchicalPropertyElement hierarchy, System.String value_ren)
		{
			// Only values the hierarchy defines pass; for any other value, an error naming the
			// value and the hierarchy's short name is inserted.
			System.Boolean result_ren = hierarchy.IsValueDefined(value_ren);
			if (!result_ren)
			{
				System.String message = IlrMessages.Format("messages.HierarchicalPpty.0", new System.Object[]{value_ren, hierarchy.GetShortName()});
				IlrParserError error_ren = el.GetError(parser, message);
				parser.reporter.InsertError(error_ren);
			}
			return result_ren;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Boolean CheckPropertyType(IlrRulesetParser parser, Element el, System.Object value_ren, IlrHierarchicalPropertyElement[] hierarchy)
		{
			System.String name_0 = el.GetName();
			IlrRulesetRegistry registry = parser.GetRulesetRegistry();
			IlrReflect reflect = parser.reflect;
			// An unregistered property name accepts any value, including null.
			System.Object ptype = registry.GetPropertyType(name_0);
			if (ptype == null)
			{
				return true;
			}
			System.String expected = null;
			IlrReflectClass found = null;
			System.Boolean ok = false;
			if (ptype is IlrHierarchicalPropertyElement)
			{
				// A null value for a hierarchical property passes without filling hierarchy[0], so
				// the caller skips the hierarchy check.
				if (value_ren == null)
				{
					return true;
				}
				hierarchy[0] = (IlrHierarchicalPropertyElement) ptype;
				expected = hierarchy[0].GetShortName();
				found = reflect.MapClass(value_ren.GetType());
				ok = found.Equals(reflect.StringClass());
			}
			else
			{
				IlrReflectClass rc = (IlrReflectClass) ptype;
				expected = rc.GetFullyQualifiedName();
				// On the Java platform, null passes only for a non-primitive type; for example,
				// null for an int property fails. On any other platform, null always fails.
				if (value_ren == null)
				{
					found = null;
					ok = (parser.reflect.GetPlatform().Equals(IlrObjectModel_Constants.Platform.JAVA) && !rc.IsPrimitive());
				}
				else
				{
					IlrClass expected2 = rc;
					if (parser.reflect.GetPlatform().Equals(IlrObjectModel_Constants.Platform.JAVA))
					{
						IlrClass type_ren;
						if (!rc.IsPrimitive())
						{
							IlrClass type_ren2 = rc;
							type_ren = type_ren2;
						}
						else
						{
							type_ren = rc;
						}
						IlrClass type_ren3 = type_ren;
						expected2 = type_ren3;
					}
					// The value's runtime type is mapped to a reflect class and must be assignable
					// to the expected class, so a subclass value passes.
					found = reflect.MapClass(value_ren.GetType());
					ok = expected2.IsAssignableFrom(found);
				}
			}
			if (!ok)
			{
				// The message gets the found class name, which is null for a null value, and the
				// expected type name.
				System.String message = IlrMessages.Format("messages.PropertyTyping.1", new System.Object[]{(found == null)?null:found.GetFullyQualifiedName(), expected});
				IlrParserError error_ren = el.GetError(parser, message);
				parser.reporter.InsertError(error_ren);
			}
			return ok;
		}
		
		
		
		/// <summary>
		/// One property entry. Which constructor built it decides where Explore takes its value
		/// from: a constant, a type with an optional value token, or a list of static field
		/// expressions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Element
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Token keyword;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrSimpleTypeExpression name;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrConstantExpression constant;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrTypeExpression type;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Token valueToken;
			/// <summary>
			/// Cleared on several failure paths in Explore and ComputeStaticValue. Callers test it
			/// before storing the value.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal bool result = true;
			/// <summary>
			/// Set by ComputeStaticValue to the last static field it resolved.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrStaticFieldValue staticValue;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal System.Collections.ArrayList staticExprs;
			/// <summary>
			/// Filled by ExploreValues with one static field entry for each value, in the same
			/// order.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal System.Collections.ArrayList staticValues = null;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Element(Token keyword_0, IlrSimpleTypeExpression name_1, IlrConstantExpression c)
			{
				this.staticValue = null;
				staticExprs = null;
				this.keyword = keyword_0;
				this.name = name_1;
				this.constant = c;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Element(Token keyword_0, IlrSimpleTypeExpression name_1, IlrTypeExpression type_2, Token value_ren)
			{
				this.staticValue = null;
				staticExprs = null;
				this.keyword = keyword_0;
				this.name = name_1;
				this.type = type_2;
				this.valueToken = value_ren;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Element(Token keyword_0, IlrSimpleTypeExpression name_1, System.Collections.ArrayList values)
			{
				staticValue = null;
				this.keyword = keyword_0;
				this.name = name_1;
				this.staticExprs = values;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal virtual System.String GetName()
			{
				return name.GetName();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal virtual IlrParserError GetError(IlrRulesetParser parser, System.String message)
			{
				return name.GetError(parser, message);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrExpression MakeNameExpr(IlrTypeExpression typeExpr)
			{
				// Only simple type expressions are converted. For example, tokens A, B and C
				// become an identifier A, then name accesses .B and .C on it.
				if (!(typeExpr is IlrSimpleTypeExpression))
					return null;
				IlrSimpleTypeExpression type = (IlrSimpleTypeExpression) typeExpr;
				Token[] tokens = type.tokens;
				IlrIdentifierExpression result_ren = new IlrIdentifierExpression(tokens[0]);
				System.Int32 size = tokens.Length;
				System.Int32 i = 1;
				IlrExpression res = result_ren;
				while (i < size)
				{
					res = new IlrNameAccessExpression(res, tokens[i++]);
				}
				return res;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal virtual System.Object Explore(IlrRulesetParser parser)
			{
				// The constant comes first, then the static list. Only when neither is set is type
				// used, and the third constructor leaves type null.
				if (constant != null)
					return constant.value_ren.GetValue();
				if (this.staticExprs != null)
				{
					return ExploreValues(parser);
				}
				IlrReflectClass rvalue_class = type.GetClass(parser);
				if (rvalue_class == null)
				{
					// A type that does not resolve to a class is treated as a reference to a
					// static field.
					return ComputeStaticValue(parser, type, null);
				}
				System.Object value_ren;
				if (valueToken == null)
					value_ren = rvalue_class.GetXOMClass();
				else
				{
					System.String expected = rvalue_class.GetFullyQualifiedName();
					System.String image = valueToken.image;
					try
					{
						IlrFormat format = parser.GetReflect().GetFormat();
						// The literal is parsed with the reflect's format. A parse failure and a
						// missing format give different messages, and each clears result and
						// returns null.
						value_ren = format.Parse(rvalue_class, image);
					}
					catch (ILOG.J2CsMapping.Util.ParseException)
					{
						System.String message = IlrMessages.Format("messages.Lexical.16", new System.Object[] {expected, image});
						IlrParserError error_ren = type.GetError(parser, message);
						parser.reporter.InsertError(error_ren);
						result = false;
						return null;
					}
					catch (IlrMissingFormatException)
					{
						System.String message = IlrMessages.Format("messages.Lexical.17", new System.Object[] {expected});
						IlrParserError error_ren = type.GetError(parser, message);
						parser.reporter.InsertError(error_ren);
						result = false;
						return null;
					}
				}
				return value_ren;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ComputeStaticValue(IlrRulesetParser parser, IlrTypeExpression typeExpr, IlrStaticFieldValue[] staticValueArray)
			{
				// The error is built up front and inserted on whichever failure path is taken.
				System.String message = IlrMessages.Format("messages.Parsing.16", new System.Object[] {GetName()});
				IlrParserError error_ren = name.GetError(parser, message);
				IlrExpression expr = MakeNameExpr(typeExpr);
				if (expr == null)
				{
					parser.reporter.InsertError(error_ren);
					result = false;
					return null;
				}
				IlrRuleExplorer explorer = new IlrRuleExplorer(parser);
				IlrValue value_ren = expr.GetValue(explorer);
				if (value_ren == null || !(value_ren is IlrStaticFieldValue))
				{
					parser.reporter.InsertError(error_ren);
					return null;
				}
				IlrStaticFieldValue sfValue = (IlrStaticFieldValue) value_ren;
				// On the Java platform, a static field that is not final is rejected.
				if (parser.reflect.GetPlatform().Equals(IlrObjectModel_Constants.Platform.JAVA) && !sfValue.IsFinal())
				{
					parser.reporter.InsertError(error_ren);
					return null;
				}
				System.Object object_ren;
				try
				{
					// staticValue and the caller's slot are set before the field is read, so they
					// hold the field even when the read throws.
					this.staticValue = sfValue;
					if (staticValueArray != null)
						staticValueArray[0] = sfValue;
					// Any exception while reading the field yields a null value, with no error
					// reported.
					object_ren = sfValue.GetReflectField().GetStaticFinalFieldValue();
				}
				catch (System.MemberAccessException)
				{
					object_ren = null;
				}
				catch (System.ArgumentException)
				{
					object_ren = null;
				}
				catch (System.Exception)
				{
					object_ren = null;
				}
				return object_ren;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual System.Object ExploreValues(IlrRulesetParser parser)
			{
				System.Collections.ArrayList res = new System.Collections.ArrayList();
				IlrStaticFieldValue[] valueArray = new IlrStaticFieldValue[1];
				System.Int32 r = staticExprs.Count;
				this.staticValues = new System.Collections.ArrayList();
				System.Boolean hasError = false;
				for (System.Int32 i = 0; i < r; i++)
				{
					// Errors are detected by the parser's error count rising, because
					// ComputeStaticValue does not always clear result. For example, if the second
					// of three expressions raises the count, the method returns null, even though
					// staticValues still gets three entries.
					System.Int32 nexterror = parser.GetErrorCount();
					IlrSimpleTypeExpression variableExpr = (IlrSimpleTypeExpression) staticExprs[i];
					System.Object value_ren = ComputeStaticValue(parser, variableExpr, valueArray);
					if (!hasError && parser.GetErrorCount() > nexterror)
						hasError = true;
					ILOG.J2CsMapping.Collections.Collections.Add(res, value_ren);
					ILOG.J2CsMapping.Collections.Collections.Add(this.staticValues, valueArray[0]);
				}
				if (hasError)
					return null;
				return res;
			}
		}
	}
}
