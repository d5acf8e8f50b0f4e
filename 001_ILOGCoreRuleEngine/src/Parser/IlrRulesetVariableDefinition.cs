/*
 * Turns one ruleset variable declaration into an engine variable and its initial binding, in two
 * passes. The first pass resolves the declared type and builds a default-valued bind expression
 * when no initializer was written. It then either registers the variable (MakeVariable) or checks
 * it against an earlier declaration of the same name (LookAtCompatibility). The second pass runs
 * only if the type resolved: it fills in missing constant values with the type's default and
 * records a bind statement for the first declaration of a name only. The package factory found in
 * the first pass is kept in a field and reused by the second, so the passes must run in that
 * order.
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
    ///	A ruleset variable definition.
    ///	<BNF>
    ///	VariableDefinition ::= [ ( "parameter" | "variable" | "return" ) [ "private" ] ] Name [ "=" BindExpression ] ";".
    ///	</BNF>
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrRulesetVariableDefinition : IlrDefinition
    {
        public Token name;
        public Token end;
        /// <summary>
        /// MakeVariable reads this only when end is null; a null value means there was no "=" and
        /// the declared binding then ends at the name token.
        /// </summary>
        public Token equalToken;
        /// <summary>
        /// Either parsed from the initializer or built in the first pass with a default value; its
        /// modifier is overwritten with this declaration's modifier before it is used.
        /// </summary>
        public IlrBindExpression parameterBindExp;
        public IlrTypeExpression parameterBindType;
        /// <summary>
        /// Set only when the first pass resolves the type; while it stays null, ExploreSecondPass
        /// does nothing.
        /// </summary>
        public IlrReflectClass parameterBindClass;
        /// <summary>
        /// Bit flags read by MakeVariable and ComputeBindStatement: bit 2 routes the variable to
        /// the ruleset parameters, bit 4 to the return values, and neither bit to the package
        /// variables.
        /// </summary>
        public int modifier = 0;

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPackageFactory pkgFactory = null;
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPackageDefinition packageDefinition;

        internal IlrRulesetVariableDefinition(Token keyword,
                Token end, Token name,
                IlrTypeExpression type, int modifier, IlrPackageDefinition pkgDef)
            : base(keyword)
        {
            this.name = name;
            this.end = end;
            this.parameterBindType = type;
            this.modifier = modifier;
            this.packageDefinition = pkgDef;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetName()
        {
            return name.image;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetType (IlrRulesetParser parser)
        {
			return parameterBindType.GetClass (parser);
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
        {
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
        {
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser)
        {
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser);
            IlrReflectClass ctype = parameterBindType.GetClass(parser);
            
            // An unresolved type is reported at the declaration keyword and leaves
            // parameterBindClass null, so no variable is made and the second pass skips this
            // definition.
            if (ctype == null)
            {
                String msg = IlrMessages.Format("messages.Names.51", 
                    new Object[] { parameterBindType.GetName() });
                IlrSourceZone zone = parser.MakeSourceZone(keyword);
                IlrParserError error = 
                    new IlrParserError(zone, msg, parser.support, parser.currentDefinition);
                parser.reporter.InsertError(error);
                return;
            }
            
            this.parameterBindClass = ctype;
            // No initializer was written, so a constant holding the type's default value, anchored
            // at the end token, is wrapped in a new bind expression.
            if (parameterBindExp == null)
			{
				IlrConstantExpression expr = ComputeInitialValue (ctype);
                parameterBindExp = new IlrBindExpression(
                    parameterBindType, end, name, expr);
            }
            // The declaration's modifier takes priority over whatever the bind expression carried,
            // because MakeVariable, LookAtCompatibility and ComputeBindStatement all read it from
            // the bind expression.
            parameterBindExp.modifier = modifier;

            MakeVariable(explorer);
        }

		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
		internal void MakeVariable (IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrRulesetFactory ruleset = parser.ruleset;

            // Stored on the instance rather than in a local, because ExploreSecondPass later
            // scopes its explorer to this factory.
            if (this.packageDefinition != null)
			{
				this.pkgFactory = parser.GetPackage (packageDefinition.name);
			}

            int modifier = 0;
            String name = null;
            bool modifiersMatch = false;

            name = parameterBindExp.variable.image;

            IlrVariable alreadyDefined = null;
            // Inside a package, a ruleset-level variable of the same name is an error, reported
            // with the package name or "default", and nothing is registered; otherwise only the
            // package's own variables count as earlier declarations.
            if (pkgFactory != null)
            {
                alreadyDefined = ruleset.GetRulesetVariable(name);
                if (alreadyDefined != null)
                {
                    String pName = pkgFactory.IsDefaultPackage() ? 
                        "default":pkgFactory.name;
                    String where = IlrMessages.GetMessage("messages.Artifact.3")
                        + " " + pName;
                    String what = IlrMessages.GetMessage("messages.Parameters.8");
                    String msg = IlrMessages.Format("messages.Parameters.7", 
						new Object[] { name, where, what });
                    IlrSourceSupport s = parser.support;
                    IlrSourceZone zone = parser.MakeSourceZone(
                        this.keyword, this.end);
                    IlrParserError error =
                        new IlrParserError(zone, msg, s, parser.currentDefinition);
                    parser.reporter.InsertError(error);
                    return;
                }
                alreadyDefined = pkgFactory.GetVariable(name);
            }
            else
            {
                alreadyDefined = ruleset.GetRulesetVariable(name);
            }

            // A repeated declaration creates nothing new: it must match the earlier one, and
            // LookAtCompatibility reports the first difference it finds.
            if (alreadyDefined != null)
            {
                modifiersMatch = LookAtCompatibility(parser, pkgFactory, alreadyDefined);
                if (!modifiersMatch) return;
            }
            else
            {
                modifier = parameterBindExp.modifier;
                IlrVariable var = new IlrVariable(name, pkgFactory, 
                    parameterBindClass, modifier);
                
                // Bit 2 is tested first, so a modifier of 6 is routed as a parameter. With bit 4
                // alone the variable becomes a return value, and with neither bit it is recorded
                // in the package factory; the explorer gets the matching binding kind.
                if ((modifier & 2) != 0)
                {
                    ruleset.RecordParameter(var);
					explorer.AddRulesetParameterBinding (var);
                }
                else if ((modifier & 4) != 0)
                {
                    ruleset.RecordReturnValue(var);
					explorer.AddRulesetVariableBinding (var);
                }
                else
                {
                    pkgFactory.RecordVariable (var);
					explorer.AddRulesetVariableBinding (var);
				}

                // The declared binding spans from the keyword to the end token; when that token is
                // missing, it stops at the name if there was no "=" and at the end of the
                // initializer otherwise.
                Token endtok = this.end;
                if (endtok == null)
                {
                    endtok = (equalToken==null)?this.name:parameterBindExp.endToken;
                }
                
                parser.DeclareBinding(var, keyword, endtok);
            }
        }

		/// <summary>
		/// Returns true only when a bind statement exists for the name, the existing variable's
		/// mapped type is the same class object as the resolved type, and the bind statement's
		/// modifier equals this declaration's. Each failure reports one error spanning keyword to
		/// end and returns false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        private bool LookAtCompatibility(IlrRulesetParser parser,
                                             IlrPackageFactory pkgFactory,
                                             IlrVariable alreadyDefined)
        {
			IlrReflect reflect = parser.GetReflect();
            IlrRulesetFactory ruleset = parser.ruleset;
            String name = alreadyDefined.GetShortName();
            IlrBindStatement bind = null;
            
            // The package's bind statement is preferred, and the ruleset's is the fallback.
            if (pkgFactory != null)
            {
                bind = pkgFactory.GetBindStatementForVariable(name);
            }
            if (bind == null)
            {
                bind = ruleset.GetBindStatementForVariable(name);
            }

            if (bind == null)
            {
                IlrSourceSupport s = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone(
                    this.keyword, this.end);
                String msg = IlrMessages.Format("messages.Variable.1", 
                    new Object[] { name });
                IlrParserError error =
                    new IlrParserError(zone, msg, s, parser.currentDefinition);
                parser.reporter.InsertError(error);
                return false;
            }

            int bmodifier = bind.GetModifier();
            int lmodifier = this.parameterBindExp.modifier;
           
            IlrReflectClass atype2;
            atype2 = reflect.Map (alreadyDefined.GetReflectType ());
            // The types are compared by reference after mapping through the parser's reflect, so
            // only the identical class object counts as a match.
            if(atype2 != this.parameterBindClass)
            {
                IlrSourceSupport s = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone(
                    this.keyword, this.end);
                String msg = IlrMessages.Format("messages.Variable.5",
                    new Object[] { name, atype2.GetFullyQualifiedName(), 
                    this.parameterBindClass.GetFullyQualifiedName() });
                IlrParserError error =
                    new IlrParserError(zone, msg, s, parser.currentDefinition);
                parser.reporter.InsertError(error);
                return false;
            }

            if (bmodifier != lmodifier)
            {
                IlrSourceSupport s = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone(
                    this.keyword, this.end);
                String msg = IlrMessages.Format("messages.Variable.4", 
                    new Object[] { name, IlrRulesetFactory.ModifierToString(bmodifier),
                        IlrRulesetFactory.ModifierToString(lmodifier) });
                IlrParserError error =
                    new IlrParserError(zone, msg, s, parser.currentDefinition);
                parser.reporter.InsertError(error);
                return false;
            }
            return true;
        }

		/// <summary>
		/// Second-pass step that fills in missing constant defaults and, unless a bind statement
		/// already exists for the name in the package or the ruleset, explores the bind expression
		/// and records the result.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        internal void ComputeBindStatement (IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrRulesetFactory ruleset = parser.ruleset;
            IlrPackageFactory pkgFactory = null;
            IlrBindStatement alreadyBind = null;
			IlrBindStatement newBind = null;
			int modifier = 0;
            String name = null;

            if (packageDefinition != null) 
            {
                pkgFactory = parser.GetPackage (packageDefinition.name);
            }

            name = parameterBindExp.variable.image;
            modifier = parameterBindExp.modifier;

            if (pkgFactory != null)
            {
                alreadyBind = pkgFactory.GetBindStatementForVariable(name);
            }
            // Always look also in the ruleset.
            if (alreadyBind == null)
            {
                alreadyBind = ruleset.GetBindStatementForVariable(name);
            }


            // A constant without a value, given either directly or as the expression of a true
            // test, gets its type's default before the bind expression is explored; other
            // initializer shapes are left untouched.
            if ((parameterBindExp.value_ren is IlrConstantExpression))
            {
                IlrConstantExpression constExpr = (IlrConstantExpression)parameterBindExp.value_ren;
                if (constExpr.value_ren.GetValue() == null)
                {
                    ComputeInitialValue(constExpr, parser);
                }
            }
            else if (parameterBindExp.value_ren is IlrTestValueExpression)
            {
                IlrTestValueExpression testValue = (IlrTestValueExpression)parameterBindExp.value_ren;
                IlrTestExpression testExpr = testValue.test;
                if (testExpr is IlrTrueTestExpression)
                {
                    IlrExpression expr = ((IlrTrueTestExpression)testExpr).expression;
                    if (expr is IlrConstantExpression)
                    {
                        IlrConstantExpression constExpr = (IlrConstantExpression)expr;
                        if (constExpr.value_ren.GetValue() == null)
                        {
                            ComputeInitialValue(constExpr, parser);
                        }
                    }
                }
            }


            // Only the first declaration of a name produces a bind statement; a later compatible
            // redeclaration leaves the existing one in place, so its initializer is not recorded.
            if (alreadyBind == null)
            {
                newBind = (IlrBindStatement)parameterBindExp.Explore(explorer);
                // If exploration yields null, the step ends without touching the variable.
                if (newBind == null) return;

                // Update the variable with the value
                IlrVariable var = null;
                // The variable registered in the first pass is found again, package first and
                // ruleset second, and it takes the explored value.
                if (pkgFactory != null)
                {
                    var = pkgFactory.GetVariable(name);
                }
                if (var == null)
                {
                    var = ruleset.GetRulesetVariable(name);
                }

                IlrValue val = newBind.GetValue();
                var.SetValue(val);
                newBind.SetModifier(1);
                
                newBind.SetModifier(modifier);

                // This uses the same bit routing as MakeVariable, so a bind statement lands in the
                // collection that matches its variable's kind.
                if ((modifier & 2) != 0)
                {
                    ruleset.AddParameterBindingStatement(newBind); 
                }
                else if ((modifier & 4) != 0)
                {
                    ruleset.AddReturnBindingStatement(newBind);
                }
                else
                {
					pkgFactory.AddVariableBindingStatement(newBind); 
                }
            }
        }

		/// <summary>
		/// Builds the constant used when no initializer is written: the factory's default value for
		/// the type, anchored at the end token.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrConstantExpression ComputeInitialValue (IlrReflectClass type)
        {
            IlrConstantValue value = IlrRulesetFactory.ComputeInitialValue(type);
            IlrConstantExpression expr = new IlrConstantExpression (end, value);

            return expr;
        }
        
		/// <summary>
		/// Replaces a missing constant value with the default for the resolved type after mapping
		/// it through the parser's reflect. If mapping fails, it reports an error at the bind
		/// expression's keyword and clears the constant's value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
        internal void ComputeInitialValue(IlrConstantExpression expr, IlrRulesetParser parser)
        {
			IlrReflect reflect = parser.GetReflect();
            IlrReflectClass ctype = reflect.Map(parameterBindClass);
            if (ctype == null)
            {
                IlrSourceSupport s = parser.support;
                IlrSourceZone zone = parser.MakeSourceZone(this.parameterBindExp.keyword);
                String msg = IlrMessages.GetMessage("messages.Names.50");
                IlrParserError error = new IlrParserError(zone, msg, s, parser.currentDefinition);
                parser.reporter.InsertError(error);
                expr.value_ren = null;
                return;
            }
            IlrConstantValue value = IlrRulesetFactory.ComputeInitialValue(ctype);
            expr.value_ren = value;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser)
        {
                
            // The explorer is scoped to the package factory stored by MakeVariable during the
            // first pass.
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser, this.pkgFactory);
            if (parameterBindExp != null && parameterBindClass != null)
            {
                ComputeBindStatement(explorer);
            }
        }

    }
}

#pragma warning restore 1591
