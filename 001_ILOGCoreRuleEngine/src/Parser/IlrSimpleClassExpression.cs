/*
 * Builds a simple condition over a given class from a parsed class condition. Explore marks the
 * condition as an event condition when an event keyword was parsed and explores the enumerator.
 * Then, between BeginClassCondition and EndClassCondition, it handles the optional object binding,
 * declares the parenthesized block with the object value (plus its time value for events) and
 * explores the tests. The condition is returned after EndClassCondition.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.CoreRuleEngine.Bom;

    /// <summary>
    ///	Simple classe condition.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrSimpleClassExpression : IlrClassExpression
    {
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal Token objectToken;

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrSimpleClassExpression (IlrTypeExpression type, IlrAndExpression selector)
            : base(type, selector)
        {
            this.objectToken = null;
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal void SetObjectBinding (Token token)
        {
            this.objectToken = token;
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal override IlrCondition Explore (IlrRuleExplorer explorer, IlrReflectClass clazz)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrSimpleCondition cond = new IlrSimpleCondition (clazz);

			cond.SetEventCondition (this.eventKeyword != null);

            ExploreEnumerator (explorer, cond);

            explorer.BeginClassCondition (cond);
            
            ExploreObjectBinding(explorer, cond);
            // Without a closing parenthesis, the code block ends at the opening one, and the last
            // argument marks it as incomplete.
            Token endtok = (this.cpar != null) ? this.cpar : this.opar;
            if (this.opar != null)
            {
                parser.DeclareCodeBlock(this.opar, endtok, this.cpar != null);
                IlrValue value = explorer.GetObjectValue();
                parser.DeclareObjectValue(value);
                if (value.IsEvent())
                {
                    parser.DeclareTimeValue(explorer.GetEventTimeValue());
                }
                parser.EndCodeBlock();
            }

            ExploreTests (explorer);
            explorer.EndClassCondition ();
            
            
            return cond;
        }

		/// <summary>
		/// If the name is not yet bound, the condition's object is bound to it, added to the
		/// explorer and declared from the name token to the type's first token. If it is already
		/// bound, the condition instead tests that the existing variable equals this object. A
		/// variable whose type cannot take the object's type is reported, but the equality test is
		/// still added.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		private void ExploreObjectBinding (IlrRuleExplorer explorer, IlrSimpleCondition cond)
        {
            if (this.objectToken == null) return;

            String name = objectToken.image;
            IlrVariable var = explorer.GetBinding (name, false);
            IlrValue value = explorer.GetObjectValue ();
            if (var == null)
            {
                var = cond.BindObject (name);
                explorer.AddBinding (var);
                explorer.parser.DeclareBinding (var, this.objectToken, type.GetBeginToken());
                return;
            }
            else if (!((IlrType)var.GetReflectType()).IsAssignableFrom (value.GetReflectType ()))
            {
                IlrRulesetParser parser = explorer.parser;
                IlrSourceSupport s = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone (this.objectToken);
                String msg = IlrMessages.Format ("messages.Variable.3", new Object [] { name });
                IlrParserError error = new IlrParserError (zone, msg, s, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
            }
            explorer.AddTest (var.TestEqual (value));
        }
    }
}

#pragma warning restore 1591
