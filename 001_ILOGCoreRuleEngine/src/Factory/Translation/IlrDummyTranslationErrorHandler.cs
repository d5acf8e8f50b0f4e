/*
 * Prints translation errors and warnings to the standard error stream and returns without
 * throwing. Each method is virtual, so a subclass can change how one kind of report is handled.
 */
#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
    using System;
	using IlrParserError = ILOG.CoreRuleEngine.Parser.IlrParserError;
	using System.ComponentModel;

    /// <summary>
	/// A basic error handler for custom code translation.
	/// 
    /// <para>
    /// The methods are used to specifically notify you of errors.
    /// </para>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDummyTranslationErrorHandler : IlrTranslationErrorHandler {

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ParseError(IlrTranslationBodyParseException error) {
            // Prints the element's qualified name and message, then one indented line per parser
            // error; the exception's warnings are not printed.
            System.Console.Error.WriteLine("Error when translating '" + error.GetBusinessElementFQN() + "': " + error.GetMessage());
            for (int i = 0; i < error.errors.Length; i++) {
                System.Console.Error.WriteLine("    " + error.errors[i].Message);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Error(IlrTranslationException error) {
            System.Console.Error.WriteLine("Error when translating '" + error.GetBusinessElementFQN() + "': " + error.GetMessage());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Warning(IlrTranslationException warning) {
            // Unlike errors, warnings are printed without the business element name.
            System.Console.Error.WriteLine("Warning: " + warning.GetMessage());
        }

    }

}
