/*
 * Turns a throw into an IlrThrowStatement after checking that the thrown value evaluates and that
 * its type is assignable to System.Exception as mapped by the parser's reflect model. Explore
 * returns null whenever no statement can be built, including when no value expression is present,
 * a case in which it reports nothing.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class IlrThrowExpression:IlrControlExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression value_ren;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrThrowExpression(Token keyword, Token semiColon, IlrExpression value_ren):base(keyword, semiColon)
		{
			this.value_ren = value_ren;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrThrowStatement statement = null;
			IlrRulesetParser parser = explorer.parser;
			IlrValue value_ren = null;
			if (this.value_ren != null)
			{
				value_ren = this.value_ren.GetValue(explorer);
				// A value that cannot be evaluated gets its own error plus the errors it
				// collected, and no statement is built.
				if (value_ren == null)
				{
					System.String message = IlrMessages.GetMessage("messages.Lang.16");
					this.value_ren.MakeError(parser, message);
					this.value_ren.InsertErrors(parser);
				}
				else
				{
					IlrReflectClass type = value_ren.GetReflectType();
					IlrReflect reflect = parser.reflect;
					IlrReflectClass exceptionType = reflect.MapClass(typeof(Exception));
					// Exception or any subclass passes; any other type reports an error and no
					// statement is built.
					if (!exceptionType.IsAssignableFrom(type))
					{
						System.String message = IlrMessages.GetMessage("messages.Expr.31");
						this.value_ren.MakeError(parser, message);
						this.value_ren.InsertErrors(parser);
					}
					else
						statement = new IlrThrowStatement(value_ren);
				}
			}
			// Only a built statement gets a source zone.
			if (statement != null)
				SetSourceZone(explorer, statement);
			return statement;
		}
	}
}
