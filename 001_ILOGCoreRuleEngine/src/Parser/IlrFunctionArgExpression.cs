using System;

using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// The parser's representation of a function argument.
    /// </summary>
    /// <remarks>
    /// The &laquo;<code>int i</code>&raquo; stuff in a function or action
    /// signature corresponds to the &laquo;<code>int</code>&raquo; element of
    /// the type
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrTypeExpression" />
    /// and to the &laquo;<code>i</code>&raquo; element of type
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrArgumentExpression" />.
    /// </remarks>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrFunctionArgExpression : IlrExpression {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token name;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTypeExpression type;

        /// <summary>Creates a new argument expression.</summary>
        /// <param name="name_0">The token representing the name of the parameter.</param>
        /// <param name="type_1">An <see cref="IlrTypeExpression" />
        /// that represents the type of the parameter.</param>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionArgExpression(Token name_0,
                                    IlrTypeExpression type_1) {
            name = name_0; type = type_1;
        }

        /// <summary>Get the type of a parameter.</summary>
        /// <param name="parser">The parser.</param>
        /// <returns>The BOM's representation of the type of the parameter.</returns>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetType(IlrRulesetParser parser) {
            return type.GetClass(parser);
        }

        /// <summary>Gets the name of a parameter.</summary>
        /// <returns>The name of the parameter as a string.</returns>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public String GetName() {
            return name.image;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal String GetTypeString() {
            return type.GetName();
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return type.GetBeginToken();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return name;
        }

        /// <summary>
        /// Turns the argument into a variable for the function being defined. Outside function mode
        /// it always returns null and reports nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer) {
            IlrVariable var = null;
            IlrRulesetParser parser = explorer.parser;
            String vname = name.image;
            // In function mode a duplicate name is reported, and the first declaration wins. For
            // example, f(int a, int a) keeps only the first a.
            if(explorer.IsFunctionMode()) {
                IlrFunctionFactory func = explorer.GetFunction();
                if(func.HasArgument(vname) == true) {
                    String errorId = IlrMessages.Format("messages.Variable.1",
                                                        vname);
                    MakeError(parser, errorId);
                    InsertErrors(parser);
                } else {
                    IlrReflectClass reflectType = type.GetClass(parser);
                    // A type that cannot be resolved is reported by its source name. No variable
                    // is created, so the argument is dropped from the signature.
                    if(reflectType == null) {
                        String errorId = IlrMessages.Format("messages.Names.51",
                                                            type.GetName());
                        MakeError(parser, errorId);
                        InsertErrors(parser);
                    } else {
                        var = new IlrVariable(vname, reflectType);
                    }
                }
            }
            return var;
        }

        // END NotIRL
    }
}
