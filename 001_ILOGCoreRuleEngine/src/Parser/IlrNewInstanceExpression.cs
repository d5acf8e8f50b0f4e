/*
 * Builds a constructor-call value for an expression that creates an instance of a class. It
 * resolves the class, then evaluates the arguments inside a class scope of that class. The
 * instance value it creates is rejected when no constructor is found for the arguments or when the
 * class is abstract. Each failure records an error and returns null.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
	
	using Factory = ILOG.CoreRuleEngine.Factory;
	using Bom = ILOG.CoreRuleEngine.Bom;
	using System.ComponentModel;
	using Util = ILOG.CoreRuleEngine.Util;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrNewInstanceExpression:IlrNaryExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNewInstanceExpression(Token newToken_0, IlrSimpleTypeExpression type_1, IlrArgumentList arguments_0):base(arguments_0)
		{
			this.newToken = newToken_0;
			this.type = type_1;
		}
		
		// token for instruction | if instruction is "new A(...)" then the token contains "new"
		// | if the instruction is '(B)a.f(...)" the token contains '('
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token newToken;
		
		// class which we want a new instance from
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrSimpleTypeExpression type;
		
		/// <summary>
		/// The span starts at the 'new' or '(' token when there is one, and otherwise at the type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
		{
			if (newToken != null)
			{
				return newToken;
			}
			return type.GetBeginToken();
		}
		
		/// <summary>
		/// The span ends at the closing token of the argument list when one exists, and otherwise
		/// at the end of the type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
		{
			if (argumentList != null)
			{
				return argumentList.close;
			}
			return type.GetEndToken();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Factory.IlrValue GetValue(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			
			Factory.IlrReflectClass clazz = type.GetClass(parser);
			
			if (clazz == null)
			{
				AddError(type.error);
				return null;
			}
			
			explorer.BeginClassScope(clazz);

            Factory.IlrValue[] arguments = GetArgumentValues(explorer);
			// The scope is closed before the null check, so it stays balanced even when an
			// argument fails to evaluate.
			explorer.EndClassScope();
			if (arguments == null)
			{
				return null;
			}
			
			// need call to get an instance with arguments
			Factory.IlrNewInstanceValue instanceValue = new Factory.IlrNewInstanceValue(clazz, arguments);
			
			// The constructor is looked up by the new value from the evaluated arguments; null
			// means none was found.
			if (instanceValue.GetReflectConstructor() == null)
			{
				string message = Util.Prefs.IlrMessages.Format("messages.Names.81", new object[]{clazz.GetFullyQualifiedName()});
				MakeError(parser, message);
				return null;
			}
			
			// This check comes after constructor lookup, so a missing constructor is reported
			// before an abstract class.
			if (clazz.IsAbstract())
			{
				string message = Util.Prefs.IlrMessages.Format("messages.Names.21", new object[]{clazz.GetFullyQualifiedName()});
				MakeError(parser, message);
				return null;
			}
			
			return instanceValue;
		}
	}
}
#pragma warning restore 1591
