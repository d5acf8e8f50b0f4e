/*
 * Resolves a typeof expression that names a type between braces to a value. GetValue resolves the
 * type, and if no errors are recorded on this expression yet, it first asks GetField for a value
 * on that class and returns it when found. Otherwise the result depends on the reflect's platform.
 * On the .NET platform a resolved type becomes a constant holding its native class, while an
 * unresolved type or any other platform leads to an error and null. The expression spans from the
 * typeof keyword to the closing brace.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Reflect;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expresssion of the form typeof{String}.fields.aField
    /// 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrTypeofExpression : IlrNameExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeExpression expression;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token cbrace;

        /// <summary>
        /// The <code>typeof</code> keyword
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token keyword;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeofExpression(IlrTypeExpression expr, Token keyword, Token obrace, Token cbrace) : base(keyword)
        {
            this.keyword = null;
            this.cbrace = null;
            this.expression = expr;
            this.keyword = keyword;
            this.cbrace = cbrace;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return keyword;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return cbrace;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrReflectClass cl = expression.GetClass(parser);
            // An unresolved type reports its own error; on the .NET platform the Names.50 error
            // below is then added as well, so the same type produces two errors.
            if (cl == null)
            {
                expression.InsertError(parser);
            }
            else if (errors.Count == 0)
            {
                IlrValue @out = GetField(explorer, cl, null);
                if (@out != null)
                {
                    return @out;
                }
            }
            if (parser.reflect.GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET)
            {
                if (cl != null)
                {
                    IlrReflect reflect = parser.reflect;
                    // The class is cast to IlrType to get its native class, which is wrapped in a
                    // constant value built with the parser's reflect.
                    return new IlrConstantValue(reflect, ((IlrType)cl).GetNativeClass());
                }
                else
                {
                    String msg = IlrMessages.GetMessage("messages.Names.50");
                    MakeError(parser, msg);
                    return null;
                }
            }
            else
            {
                // Without a field value, any platform other than .NET reports Names.101, even when
                // the type itself resolved.
                String msg = IlrMessages.GetMessage("messages.Names.101");
                MakeError(parser, msg);
                return null;
            }
        }
    }
}
