/*
 * Checks a variable binding in a rule action and turns it into a bind statement. Explore first
 * rejects a name that is already bound. With a declared type, the value must fit that type (null
 * only for non-primitive types, primitive constants converted through CanBind), and a missing
 * value is replaced by the type's initial value. Without a type, the variable takes the value's
 * own type. Errors go to the parser's reporter and yield null.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using IlrSourceSupport = ILOG.CoreRuleEngine.Data.IlrSourceSupport;
	using IlrBindStatement = ILOG.CoreRuleEngine.Factory.IlrBindStatement;
	using IlrConstantValue = ILOG.CoreRuleEngine.Factory.IlrConstantValue;
	using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
	using IlrStatement = ILOG.CoreRuleEngine.Factory.IlrStatement;
	using IlrValue = ILOG.CoreRuleEngine.Factory.IlrValue;
	using IlrVariable = ILOG.CoreRuleEngine.Factory.IlrVariable;
	using IlrVariableElement = ILOG.CoreRuleEngine.Factory.IlrVariableElement;
	using IlrRulesetFactory = ILOG.CoreRuleEngine.Factory.IlrRulesetFactory;
	using IlrModelElement = ILOG.CoreRuleEngine.Bom.IlrModelElement;
	using IlrType = ILOG.CoreRuleEngine.Bom.IlrType;
	using Prefs = ILOG.CoreRuleEngine.Util.Prefs;

	public class IlrBindExpression:IlrActionExpression
	{
		/// <summary>
		/// Bit flags read by Explore: zero together with a keyword triggers a deprecation notice,
		/// and a set lowest bit skips declaring the variable.
		/// </summary>
		public int modifier = 0;
		internal Token keyword;
		internal Token variable;
		public IlrExpression value_ren;
		public IlrTypeExpression type;
		internal Token semiColon;

		/// <summary>
		/// Keyword form: the source zone runs from the keyword to the end token.
		/// </summary>
		internal IlrBindExpression(Token keyword, Token end, Token variable, IlrExpression value)
		{
			this.keyword = null;
			this.keyword = keyword;
			this.variable = variable;
			value_ren = value;
			semiColon = end;
			beginToken = keyword;
			endToken = end;
		}

		/// <summary>
		/// Typed form: there is no keyword, and the zone starts at the type expression's first
		/// token.
		/// </summary>
		internal IlrBindExpression(IlrTypeExpression type, Token end, Token variable, IlrExpression value)
		{
			this.keyword = null;
			this.type = type;
			this.variable = variable;
			value_ren = value;
			semiColon = end;
			beginToken = type.GetBeginToken();
			endToken = end;
		}
		
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrSourceSupport support = parser.support;
			IlrRulesetFactory ruleset = parser.ruleset;
			IlrErrorReporter reporter = parser.reporter;
			string variableName = variable.image;

			bool initializeWithDefaults = false;
			
			if (keyword != null && modifier == 0)
			{
				parser.Deprecate(keyword, Prefs.IlrMessages.GetMessage("messages.ExplicitTyping"));
			}
			
			// A name already bound in the explorer is reported at the variable token, and the
			// statement is dropped.
			IlrVariable lvar = explorer.GetBinding(variableName, true);
			if (lvar != null)
			{
				string message = Prefs.IlrMessages.Format("messages.Variable.1", new object[] { variableName });
				Data.IlrSourceZone pzone = parser.MakeSourceZone(variable);
				reporter.InsertError(new IlrParserError(pzone, message, support));
				return null;
			}
			IlrReflectClass reflecttype = null;
			IlrReflectClass typeofdeclaredvalue = null;
			IlrValue declaredvalue = null;
			IlrBindStatement bindStatement = null;
			
			if (type != null)
			{
				reflecttype = type.GetClass(parser);
				if (reflecttype == null)
				{
					type.InsertError(parser);
					return null;
				}
				try
				{
					// The try/finally makes sure EndBinding runs after BeginBinding on every early
					// return below.
					explorer.BeginBinding(reflecttype);
					if (value_ren != null)
					{
						declaredvalue = value_ren.GetValue(explorer);
						if (declaredvalue == null)
						{
							value_ren.InsertErrors(parser);
							return null;
						}
						typeofdeclaredvalue = declaredvalue.GetReflectType();
						// An expression of void type has no value to bind.
						if (typeofdeclaredvalue == parser.reflect.VoidType())
						{
							string message = Prefs.IlrMessages.GetMessage("messages.Assign.1");
							reporter.InsertError(value_ren.GetError(parser, message));
							return null;
						}
						// A null value is refused for primitive types; for other types it is
						// accepted without going through CanBind.
						if (declaredvalue.IsNull())
						{
							if (reflecttype.IsPrimitive())
							{
								string message = Prefs.IlrMessages.GetMessage("messages.Assign.6");
								reporter.InsertError(value_ren.GetError(parser, message));
								return null;
							}
							lvar = new IlrVariable(variableName, reflecttype);
						}
						else
						{
							// lvar is still null here, because the duplicate check returned
							// earlier; it stays null when CanBind fails, which leads to the error
							// naming both types.
							declaredvalue = CanBind(parser, reflecttype, typeofdeclaredvalue, declaredvalue);
							if (declaredvalue != null)
								lvar = new IlrVariable(variableName, reflecttype);
						}
						if (lvar == null)
						{
							string message = Prefs.IlrMessages.Format("messages.Assign.7", new object[] { ((IlrModelElement) typeofdeclaredvalue).GetName(), ((IlrModelElement) reflecttype).GetName() });
							reporter.InsertError(value_ren.GetError(parser, message));
							return null;
						}
						bindStatement = new IlrBindStatement(variableName, reflecttype, declaredvalue, false);
					}
					else
					{
						// With no value, the type's initial value is used and the statement is
						// marked to initialise with defaults.
						declaredvalue = IlrRulesetFactory.ComputeInitialValue(reflecttype);
						initializeWithDefaults = true;
						lvar = new IlrVariable(variableName, reflecttype);
						bindStatement = new IlrBindStatement(variableName, reflecttype, declaredvalue, initializeWithDefaults);
					}
				}
				finally
				{
					explorer.EndBinding();
				}
			}
			else if (value_ren != null)
			{
				declaredvalue = value_ren.GetValue(explorer);
				if (declaredvalue == null)
				{
					value_ren.InsertErrors(parser);
					return null;
				}
				lvar = new IlrVariable(variableName, declaredvalue);
				// The last flag is true only when the keyword text is exactly "bind".
				bindStatement = new IlrBindStatement(variableName, declaredvalue, keyword.image.Equals("bind"));
			}
			
			// For example, modifier 1 or 3 leaves the variable undeclared, while 0 or 2 declares
			// it and adds it to the explorer's bindings.
			if ((modifier & 1) == 0)
			{
				parser.DeclareBinding(lvar, beginToken, semiColon);
				explorer.AddBinding(lvar);
			}

			SetSourceZone(explorer, bindStatement);
			
			return bindStatement;
		}
		
		internal override void BuildSupport(IlrRulesetParser parser, Data.IlrBlockSourceSupport support)
		{
			Token begin = this.beginToken;
			Token end = this.semiColon;
			// The action zone spans from the first token through the semicolon.
			support.AddActionZone(parser.MakeSourceZone(begin, end));
		}
		
		/// <summary>
		/// Returns the value to bind, which may be the same constant converted in place, or null
		/// when the value does not fit the declared type.
		/// </summary>
		private IlrValue CanBind(IlrRulesetParser parser, IlrReflectClass declaredtype, IlrReflectClass typeofdeclaredvalue, IlrValue declaredvalue)
		{
			if (typeofdeclaredvalue.IsPrimitive() && declaredtype.IsPrimitive())
			{
				if (declaredvalue.IsConstant())
				{
					IlrConstantValue constvalue = (IlrConstantValue) declaredvalue;
					object value = this.ConvertValue(constvalue, declaredtype);
					if (value != null)
					{
						// The constant is changed in place; for example, an int constant 3 bound
						// to a double type is stored as 3.0.
						constvalue.SetValue(value);
						return constvalue;
					}
					// When conversion fails, the value-aware assignability check is tried first,
					// then a type-only check for business reflects.
					if (declaredtype.IsAssignableFrom(typeofdeclaredvalue, constvalue.GetValue()))
					{
						return declaredvalue;
					}
					if (constvalue.GetReflect().IsBusiness() && ((IlrType) declaredtype).IsAssignableFrom(typeofdeclaredvalue))
					{
						return declaredvalue;
					}
				}
				// Non-constant primitive values are accepted only when the declared type is
				// assignable from the value's type.
				if (!((IlrType) declaredtype).IsAssignableFrom(typeofdeclaredvalue))
				{
					return null;
				}
				return declaredvalue;
			}
			else if (((IlrType) declaredtype).IsAssignableFrom(typeofdeclaredvalue))
			{
				return declaredvalue;
			}
			return null;
		}
		
		private object ConvertValue(IlrConstantValue b, IlrReflectClass clazz)
		{
			try
			{
				object source = b.GetValue();
				// Conversions that throw, such as an overflow or a type with no conversion, end in
				// the catch and give null; a source of 2.0 for an int type gives 2.
				object converted = System.Convert.ChangeType(source, ((IlrType) clazz).GetNativeClass());
				// A fractional floating value that would lose its fraction also gives null.
				if ((source is double || source is float || source is decimal)
					&& !(converted is double || converted is float || converted is decimal)
					&& System.Convert.ToDouble(source) != System.Math.Truncate(System.Convert.ToDouble(source)))
				{
					return null;
				}
				return converted;
			}
			catch (System.Exception)
			{
			}
			// A null result makes CanBind fall back to its assignability checks.
			return null;
		}
	}
}
