/*
 * Converts a rule held as XML into BAL text and checks it against the BAL body the same element
 * carries. The service keeps a business object model, a rule model and a culture, and lazily
 * builds a RuleParser and a BlxConverter from them; setting either model discards both so they are
 * rebuilt against the new one. ConvertRule can validate the element first, gathering messages
 * through HandleBlxValidationEvent into fields it resets on each call. It then parses the Body
 * text, converts the structured part to a syntax tree and BAL, compares the two trees and packs
 * everything into a ConversionResult. The nested Environment exposes the service's models and
 * parser to the validator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Collections;
using ILOG.J2CsMapping.Util.Culture;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Compilers.Blx;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml {

   public class BlxConverterService {
      private CultureInfo cultureInfo;
      private BomModel bomModel;
      private RuleModel ruleModel;
      private RuleParser parser;
      private BlxConverter blxConverter;
      private bool blxValidationSucceed;
      private List<ErrorMessage> validationErrors;

      /// <summary>
      /// Defaults to the US culture.
      /// </summary>
      public BlxConverterService(): this(CultureInfoHelper.US) {}

      public BlxConverterService(CultureInfo cultureInfo) {
         this.cultureInfo = cultureInfo;
      }

      public BomModel BusinessObjectModel {
         get { return bomModel; }
         // Both cached objects were built from the models, so they are dropped when a model
         // changes.
         set { blxConverter = null; parser = null; bomModel = value; }
      }

      public RuleModel RuleModel {
         get { return ruleModel; }
         set { blxConverter = null; parser = null; ruleModel = value; }
      }

      public RuleParser Parser {
         get {
            if (parser == null) {
               // Without a converter the parser is built from the business model; otherwise it is
               // built from the converter's vocabulary so both use the same one.
               parser = blxConverter == null
                  ? RuleParser.Create(BusinessObjectModel, RuleModel, cultureInfo)
                  : RuleParser.Create(blxConverter.Vocabulary, RuleModel, "ILOG/Rules/Brl/Bal60/bal");
            }
            return parser;
         }
         // Dropping the converter makes the next one take its vocabulary from the new parser.
         set { blxConverter = null; parser = value; }
      }

      public BlxConverter BlxConverter {
         get {
            if (blxConverter == null) {
               // Whichever of Parser or BlxConverter is created first decides where the other gets
               // its vocabulary.
               if (parser == null) {
                  blxConverter = BlxConverter.Create(
                     cultureInfo, BusinessObjectModel, RuleModel);
               } else {
                  var vocabulary = Parser.BrlParser.GetVocabulary(cultureInfo);
                  blxConverter = BlxConverter.Create(BusinessObjectModel, RuleModel, vocabulary);
               }
            }
            return blxConverter;
         }
      }

      public ConversionResult ConvertRule(XmlElement ruleElement) {
         return ConvertRule(ruleElement, false);
      }

      public ConversionResult ConvertRule(XmlElement ruleElement, bool forceValidation) {
         // Reset on every call because HandleBlxValidationEvent writes these fields while the
         // validator runs.
         blxValidationSucceed = true;
         validationErrors = null;

         // Use missing fragments = false to convert a temporary unfinished BLX to BAL
         if (forceValidation) {
            BlxCodeValidator blxValidator = new BlxCodeValidator();
            blxValidator.CheckMissingFragments = false;
            blxValidator.ValidationEvent += HandleBlxValidationEvent;
            // The Environment wraps this service, so validation sees the same models and parser
            // used below.
            blxValidator.ValidateRule(new CompilerEnvironment(new Environment(this)), ruleElement);
         }

         // parse the Bal content of the artifact.
         string original = null;
         string converted = null;
         bool parseSucceed = false;
         bool conversionSucceed = false;
         bool compareSucceed = false;

         IlrSyntaxTree balTree = null, blxTree = null;
         // With no Body, original stays null and parsing counts as failed.
         XmlElement el = XmlUtilities.GetChildElement(ruleElement, "Body");
         List<RuleParsingError> parserErrors = null;
         if (el != null) {
            original = el.InnerText;
            var input = new SimpleParserInput(original, true);
            Parser.Parse(input, true);
            balTree = input.SyntaxTree;
            // Parsing succeeds only if the syntax is valid and no pattern recovery was needed.
            parseSucceed = input.IsSyntaxValid && !input.PatternRecoveryInvolved;
            parserErrors = input.Errors;
         }

         // convert the BLX into Bal if validation was ok
         el = XmlUtilities.GetChildElement(ruleElement, "Bindings");
         // The first of Bindings, Conditions or Actions is looked up only to see whether a
         // structured part exists; the whole ruleElement is what gets converted.
         if (el == null) {
            el = XmlUtilities.GetChildElement(ruleElement, "Conditions");
         }
         if (el == null) {
            el = XmlUtilities.GetChildElement(ruleElement, "Actions");
         }
         // When forceValidation is false the flag stays true, so conversion is always attempted.
         if (el != null && blxValidationSucceed) {
            blxTree = BlxConverter.ToSyntaxTree(ruleElement);
            // Any exception from Convert leaves conversionSucceed false; ToSyntaxTree is outside
            // this try.
            try {
               converted = BlxConverter.BrlConverter.Convert(blxTree);
               conversionSucceed = true;
            } catch {}
         }

         // if both conversion were ok then compare the two BAL flows.
         if (parseSucceed) {
            if (conversionSucceed) {
               // Trees are compared only when both the parse and the conversion succeeded.
               compareSucceed = IlrSyntaxTreeHelper.Compare(balTree, blxTree, true, true);
            }
         }

         ConversionResult result = new ConversionResult(original, converted, parseSucceed, conversionSucceed, compareSucceed, balTree, parserErrors, validationErrors);
         return result;
      }

      void HandleBlxValidationEvent(object sender, ValidationEventArgs args) {
         // Collect validation errors
         if (validationErrors == null) {
            validationErrors = new List<ErrorMessage>();
         }
         validationErrors.Add(args.Error);
         // Warnings and other lower severities are recorded but do not block conversion; only
         // Error or Fatal do.
         if (args.Error.Severity == ErrorMessageSeverity.Error || args.Error.Severity == ErrorMessageSeverity.Fatal) {
            blxValidationSucceed = false;
         }
      }

      /// <summary>
      /// Maps each parameter name of the given mode to its type; for a repeated name the later
      /// parameter wins.
      /// </summary>
      IDictionary GetRuleSetParameters(RuleSetParameterModes mode) {
         IDictionary result = new Hashtable();
         foreach (RuleSetParameter p in ruleModel.Parameters) {
            if (p.Mode == mode) result[p.Name] = p.Type;
         }
         return result;
      }

      void GetRuleSetParameters(IDictionary<string, string> p, RuleSetParameterModes mode) {
         foreach (RuleSetParameter parameter in ruleModel.Parameters) {
            if (parameter.Mode == mode) p[parameter.Name] = parameter.Type;
         }
      }

      //----------------------------------------------------------------
      // Used for blx validation
      //----------------------------------------------------------------
      class Environment : ILoaderEnvironment {
         BlxConverterService _converterService;
         public Environment(BlxConverterService converterService) {
            _converterService = converterService;
         }

         public CultureInfo CurrentCulture { 
            // Reading the culture from Parser forces the parser to be created if it was not yet.
            get { return _converterService.Parser.Culture; }
         }

         public BomModel BusinessObjectModel {
            get { return _converterService.BusinessObjectModel; }
         }

         public RuleModel RuleModel {
            get { return _converterService.RuleModel; }
         }

         public RuleParser RuleParser {
            get { return GetRuleParser(CurrentCulture, "ILOG/Rules/Brl/Bal60/bal"); }
         }

         /// <summary>
         /// Both arguments are ignored; the service's single parser is always returned.
         /// </summary>
         public RuleParser GetRuleParser(CultureInfo ci, string definition) {
            return _converterService.Parser;
         }
      }
   }
}
