/*
 * Base class for parser type expressions; subclasses supply the token span, the name and the class
 * resolution. GetError builds an error that spans the subclass's begin and end tokens and is tied
 * to the current definition and section. MakeError stores that error in the error field, and
 * InsertError later sends a stored error to the reporter.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {
public abstract class IlrTypeExpression
{
   /*package-private*/ public IlrParserError error;
   public abstract Token GetBeginToken();
   public abstract Token GetEndToken();
   public abstract String GetName();
   public abstract IlrReflectClass GetClass(IlrRulesetParser parser);
	
   /*package-private*/ /* final */ 
   internal IlrParserError GetError(IlrRulesetParser parser, String message)
   {
      IlrSourceZone zone = parser.MakeSourceZone(GetBeginToken(),
				GetEndToken());
      IlrParserError result = new IlrParserError(zone, message,
				parser.support,
				parser.currentDefinition);
      // The error records which section of the ruleset the parser was in when it was created.
      result.errorPlace = parser.currentParsedSection;
      return result;
   }
	
   /*package-private*/ /* final */ 
   internal void MakeError(IlrRulesetParser parser, String message)
   {
      error = GetError(parser, message);
   }

   /*package-private*/ /* final */ internal void InsertError(IlrRulesetParser parser)
   {
      // Nothing is reported when no error was stored.
      if (error != null)
         parser.reporter.InsertError(error);
   }
	
   /*package-private*/ /* final */ 
   internal void CheckClass(IlrReflectClass clazz, IlrRulesetParser parser) {
      // A non-public class is reported straight to the reporter instead of being stored, so it
      // does not replace an earlier error held in the error field.
      if (!clazz.IsPublic()) {
         String messageError = "messages.Names.20";
         String message =
				IlrMessages.Format(messageError,
							      clazz.GetFullyQualifiedName());
         parser.reporter.InsertError(GetError(parser, message));
      }
   }
}
}
