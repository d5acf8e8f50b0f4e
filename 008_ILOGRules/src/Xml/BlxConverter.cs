using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Bom;

namespace ILOG.Rules.Xml {

   /// <summary>
   /// Converts between the syntax tree of a rule text and the structured XML form of the rule
   /// (Bindings, Conditions, Actions, ElseActions) that the compiler reads. Vocabulary sentences
   /// become paths on the business object model members their fact types stand for; variables of
   /// the definitions become bindings; ruleset parameters become parameters.
   /// </summary>
   public class BlxConverter {
      /// <summary>
      /// Group 1 is the text between the braces of a template slot: "this", a role index or a role
      /// label, as FindRole reads it.
      /// </summary>
      private static readonly Regex SlotPattern = new Regex(@"\{([^}]*)\}");
      private const string Variable = "Variable";
      private const string Parameter = "Parameter";

      private enum Use { Condition, Expression, Action }

      private readonly BomModel bomModel;
      private readonly RuleModel ruleModel;
      private readonly IlrVocabulary vocabulary;
      private readonly IlrBRLDefinition definition;
      private IlrBRLConverter brlConverter;
      // Fact type identifier to the member (accessor, field or method) it verbalizes, and back.
      private Dictionary<string, BomRuntimeMember> members;
      private Dictionary<BomRuntimeMember, IlrFactType> factTypes;
      // Variables of the definitions met so far, and the pattern whose tests are being converted.
      private readonly Dictionary<string, BomType> variables = new Dictionary<string, BomType>();
      private string thisName;
      private BomType thisType;

      private BlxConverter(BomModel bomModel, RuleModel ruleModel, IlrVocabulary vocabulary, string definitionName) {
         this.bomModel = bomModel;
         this.ruleModel = ruleModel;
         this.vocabulary = vocabulary;
         // The definition is taken in the locale of the vocabulary, so sentences and values are
         // read and shown in that language.
         this.definition = IlrBRLDefinitions.GetDefinition(definitionName, vocabulary.GetLocale());
      }

      /// <summary>
      /// A converter for the business action language over the vocabulary of the model in that
      /// culture.
      /// </summary>
      public static BlxConverter Create(CultureInfo culture, BomModel bomModel, RuleModel ruleModel) {
         return Create(bomModel, ruleModel, VocabularyBuilder.CreateVocabulary(bomModel, culture));
      }

      public static BlxConverter Create(BomModel bomModel, RuleModel ruleModel, IlrVocabulary vocabulary) {
         return Create(bomModel, ruleModel, vocabulary, IlrBRLDefinitions.BAL);
      }

      /// <summary>
      /// A converter for the named language definition over the vocabulary, which must have been
      /// built from <paramref name="bomModel"/>.
      /// </summary>
      public static BlxConverter Create(BomModel bomModel, RuleModel ruleModel, IlrVocabulary vocabulary, string definitionName) {
         return new BlxConverter(bomModel, ruleModel, vocabulary, definitionName);
      }

      public IlrVocabulary Vocabulary {
         get { return vocabulary; }
      }

      /// <summary>Writes the trees of this converter as text of its language.</summary>
      public IlrBRLConverter BrlConverter {
         get {
            if (brlConverter == null) {
               brlConverter = new IlrBRLConverter(vocabulary, definition);
            }
            return brlConverter;
         }
      }

      #region XML to syntax tree

      /// <summary>The tree of a rule (<c>T-rule</c>) from its structured elements.</summary>
      public IlrSyntaxTree ToSyntaxTree(XmlElement rule) {
         // Variables and the pattern name from an earlier conversion must not leak into this one.
         Reset();
         IlrSyntaxTree.Node root = NewNode("T-rule", IlrSyntaxTreeType.NODE);
         XmlElement bindings = XmlUtilities.GetChildElement(rule, "Bindings");
         if (XmlUtilities.GetChildElement(bindings, "Binding") != null) {
            root.AddSubNode(ReadBindings(bindings));
         }
         XmlElement conditions = XmlUtilities.GetChildElement(rule, "Conditions");
         if (XmlUtilities.GetChildElement(conditions, "Condition") != null) {
            IlrSyntaxTree.Node test = NewNode("T-if", IlrSyntaxTreeType.NODE);
            test.AddSubNode(ReadConditions(conditions));
            root.AddSubNode(test);
         }
         // The then part is always added, empty when there is no Action, while bindings, if and
         // else parts appear only when they have content.
         root.AddSubNode(ReadActions(XmlUtilities.GetChildElement(rule, "Actions"), "T-then"));
         XmlElement elseActions = XmlUtilities.GetChildElement(rule, "ElseActions");
         if (XmlUtilities.GetChildElement(elseActions, "Action") != null) {
            root.AddSubNode(ReadActions(elseActions, "T-else"));
         }
         return NewTree(root);
      }

      /// <summary>The tree of the actions of a ruleflow body (<c>T-actions</c>).</summary>
      public IlrSyntaxTree ToStandardActions(XmlElement actions) {
         Reset();
         return NewTree(ReadActions(actions, "T-actions"));
      }

      /// <summary>The tree of the condition of a ruleflow transition (<c>T-condition</c>).</summary>
      public IlrSyntaxTree ToCondition(XmlElement conditions) {
         Reset();
         IlrSyntaxTree.Node root = NewNode("T-condition", IlrSyntaxTreeType.NODE);
         root.AddSubNode(ReadConditions(conditions));
         return NewTree(root);
      }

      /// <summary>The tree of the rule selection of a ruleflow task: the condition itself.</summary>
      public IlrSyntaxTree ToSelect(XmlElement conditions) {
         Reset();
         return NewTree(ReadConditions(conditions));
      }

      private IlrSyntaxTree NewTree(IlrSyntaxTree.Node root) {
         IlrSyntaxTree tree = new IlrSyntaxTree(vocabulary, definition);
         tree.SetRoot(root);
         return tree;
      }

      private IlrSyntaxTree.Node ReadBindings(XmlElement bindings) {
         IlrSyntaxTree.Node definitions = NewNode("T-definitions", IlrSyntaxTreeType.NODE);
         for (XmlElement binding = XmlUtilities.GetChildElement(bindings, "Binding"); binding != null;
              binding = XmlUtilities.GetNextSiblingElement(binding, "Binding")) {
            XmlElement variable = XmlUtilities.GetChildElement(binding, "Variable");
            XmlElement kind = XmlUtilities.GetFirstChildElement(XmlUtilities.GetChildElement(binding, "BindingType"));
            // A binding without a Variable is skipped together with its BindingType.
            if (variable == null) {
               continue;
            }
            string name = variable.InnerText.Trim();
            BomType type = FindType(variable.GetAttribute("Type"));
            IlrSyntaxTree.Node declaration = NewNode("T-variable-declaration", IlrSyntaxTreeType.VARIABLE);
            declaration.SetContents(name);
            IlrSyntaxTree.Node bound;
            // A Simple binding becomes a pattern on a class; any other binding binds the value of
            // an expression.
            if (kind != null && kind.LocalName == "Simple") {
               XmlElement target = XmlUtilities.GetFirstChildElement(XmlUtilities.GetChildElement(kind, "Target"));
               // A Class target names the type in its text, any other target in its Type
               // attribute; without a target the Variable's type stands.
               type = target == null ? type : FindType(target.LocalName == "Class" ? target.InnerText.Trim() : target.GetAttribute("Type"));
               IlrConcept concept = ConceptOf(type);
               bound = NewNode("T-pattern", IlrSyntaxTreeType.VOCABULARY, concept, concept);
               XmlElement tests = XmlUtilities.GetChildElement(kind, "Tests");
               if (XmlUtilities.GetChildElement(tests, "Condition") != null) {
                  // While the tests of this pattern are read, a LocalVariable member reads as this
                  // binding's name; it is cleared afterwards so later bindings do not inherit it.
                  thisName = name;
                  bound.AddSubNode(ReadConditions(tests));
                  thisName = null;
               }
            } else {
               bound = NewNode("T-expression-binding", IlrSyntaxTreeType.NODE, null, ConceptOf(type));
               // Only an Expression kind is read; any other or missing kind becomes a placeholder
               // of the variable's type.
               bound.AddSubNode(kind != null && kind.LocalName == "Expression"
                  ? ReadExpression(XmlUtilities.GetFirstChildElement(kind), ConceptOf(type), Use.Expression)
                  : PlaceHolder(ConceptOf(type), kind));
            }
            variables[name] = type;
            IlrSyntaxTree.Node node = NewNode("T-definition", IlrSyntaxTreeType.NODE);
            node.AddSubNode(declaration);
            node.AddSubNode(bound);
            definitions.AddSubNode(node);
         }
         return definitions;
      }

      /// <summary>
      /// The condition of a list of Condition and NextCondition elements, combined as the
      /// compiler does: a run of Or (or Nor) separators makes one disjunction, and the And
      /// separators join the rest.
      /// </summary>
      private IlrSyntaxTree.Node ReadConditions(XmlElement list) {
         IlrSyntaxTree.Node conjunction = null;
         // A missing or And separator closes the current disjunction; any other separator (Or,
         // Nor) extends it. For A Or B And C Or D the result is and(or(A, B), or(C, D)); A And B
         // And C gives and(and(A, B), C).
         IlrSyntaxTree.Node current = ReadCondition(XmlUtilities.GetChildElement(list, "Condition"));
         for (XmlElement next = XmlUtilities.GetChildElement(list, "NextCondition"); next != null;
              next = XmlUtilities.GetNextSiblingElement(next, "NextCondition")) {
            XmlElement separator = XmlUtilities.GetFirstChildElement(XmlUtilities.GetChildElement(next, "Separator"));
            IlrSyntaxTree.Node condition = ReadCondition(XmlUtilities.GetChildElement(next, "Condition"));
            if (separator != null && separator.LocalName != "And") {
               current = Binary("T-or", current, condition);
            } else {
               conjunction = conjunction == null ? current : Binary("T-and", conjunction, current);
               current = condition;
            }
         }
         return conjunction == null ? current : Binary("T-and", conjunction, current);
      }

      private IlrSyntaxTree.Node ReadCondition(XmlElement condition) {
         XmlElement test = XmlUtilities.GetFirstChildElement(XmlUtilities.GetChildElement(condition, "Test"));
         IlrSyntaxTree.Node node;
         // SubConditions nest recursively, a TestChoice holds a boolean expression, and anything
         // else becomes a placeholder named after the element.
         if (test != null && test.LocalName == "SubConditions") {
            node = ReadConditions(test);
         } else if (test != null && test.LocalName == "TestChoice") {
            node = ReadExpression(XmlUtilities.GetFirstChildElement(test), BooleanConcept, Use.Condition);
         } else {
            node = PlaceHolder(BooleanConcept, test);
         }
         // Not is applied after the test is read, so it negates the whole test, subconditions
         // included.
         if (XmlUtilities.GetChildElement(condition, "Not") != null) {
            IlrSyntaxTree.Node not = NewNode("T-not", IlrSyntaxTreeType.NODE);
            not.AddSubNode(node);
            node = not;
         }
         return node;
      }

      private IlrSyntaxTree.Node ReadActions(XmlElement actions, string name) {
         IlrSyntaxTree.Node node = NewNode(name, IlrSyntaxTreeType.NODE);
         for (XmlElement action = XmlUtilities.GetChildElement(actions, "Action"); action != null;
              action = XmlUtilities.GetNextSiblingElement(action, "Action")) {
            XmlElement statement = XmlUtilities.GetFirstChildElement(action);
            IlrSyntaxTree.Node wrapper = NewNode("T-action", IlrSyntaxTreeType.NODE);
            // An AttributeSetter becomes an assignment or a setter sentence; every other statement
            // is read as an action sentence.
            wrapper.AddSubNode(statement != null && statement.LocalName == "AttributeSetter"
               ? ReadSetter(statement)
               : ReadExpression(statement, null, Use.Action));
            node.AddSubNode(wrapper);
         }
         return node;
      }

      private IlrSyntaxTree.Node ReadSetter(XmlElement setter) {
         XmlElement target = XmlUtilities.GetChildElement(setter, "AttributeTarget");
         XmlElement member = XmlUtilities.GetChildElement(target, "Member");
         XmlElement value = XmlUtilities.GetFirstChildElement(XmlUtilities.GetChildElement(setter, "AttributeValue"));
         BomType type = member == null ? null : FindType(member.GetAttribute("Type"));
         // Setting a variable or parameter is an assignment, not a sentence of the business object
         // model.
         if (member != null && IsVariableKind(member.GetAttribute("MemberType"))) {
            IlrSyntaxTree.Node assignment = NewNode("T-assignment", IlrSyntaxTreeType.NODE, null, ConceptOf(type));
            assignment.AddSubNode(VariableNode(member, type));
            assignment.AddSubNode(ReadExpression(value, ConceptOf(type), Use.Expression));
            return assignment;
         }
         BomRuntimeMember runtimeMember = member == null ? null : bomModel.FindRuntimeMember(member.InnerText.Trim());
         BomProperty property = runtimeMember as BomProperty;
         // Property fact types are joined to their accessors, so a setter is looked up through the
         // set accessor.
         IlrFactType factType = FactTypeOf(property != null ? property.SetMethod : runtimeMember);
         IlrSentence sentence = factType == null ? null : factType.GetSentence(IlrSentenceCategory.ACTION_LITERAL);
         if (sentence == null) {
            return PlaceHolder(null, setter);
         }
         // The assigned value fills the last role of the fact type; the other roles come from the
         // target's Object and Arguments.
         int valueRole = factType.GetRoles().Count - 1;
         return SentenceNode(sentence, null, (role, concept) =>
            role == valueRole ? ReadExpression(value, concept, Use.Expression) : ReadRole(target, runtimeMember, role, concept));
      }

      /// <summary>
      /// The node of a Path or Value element: a value, a variable, a concept instance or the
      /// sentence of a member, the one that reads as <paramref name="use"/> asks.
      /// </summary>
      private IlrSyntaxTree.Node ReadExpression(XmlElement element, IlrConcept expected, Use use) {
         if (element != null && element.LocalName == "Value") {
            // The Value's own Type decides its concept; the expected concept is used only when
            // that Type names none.
            return ValueNode(element.InnerText, ConceptOf(FindType(element.GetAttribute("Type"))) ?? expected);
         }
         XmlElement member = element != null && element.LocalName == "Path" ? XmlUtilities.GetChildElement(element, "Member") : null;
         if (member == null) {
            return PlaceHolder(expected, element);
         }
         string kind = member.GetAttribute("MemberType");
         BomType type = FindType(member.GetAttribute("Type"));
         if (IsVariableKind(kind)) {
            return VariableNode(member, type);
         }
         // An ImplicitVariable with a name is read as a variable; one with empty text stands for
         // the automatic variable of its type.
         if (kind == "ImplicitVariable" && member.InnerText.Trim().Length > 0) {
            return VariableNode(member, type);
         }
         if (kind == "ImplicitVariable") {
            IlrConcept concept = ConceptOf(type);
            return NewNode("T-automatic-variable", IlrSyntaxTreeType.VOCABULARY, concept, concept);
         }
         // A member of kind Property is not looked up, so it finds no fact type and ends as a
         // placeholder.
         BomRuntimeMember runtimeMember = kind != "Property" ? bomModel.FindRuntimeMember(member.InnerText.Trim()) : null;
         // A static field may be verbalized as a concept instance whose identifier is the concept
         // identifier, a slash and the field name; T-instance writing reads the name back after
         // the first slash.
         if (runtimeMember is BomField && runtimeMember.IsStatic) {
            IlrConcept concept = ConceptOf(runtimeMember.DeclaringType);
            IlrConceptInstance instance = concept == null ? null
               : vocabulary.GetVocabularyElement(concept.GetIdentifier() + "/" + runtimeMember.Name) as IlrConceptInstance;
            if (instance != null) {
               return NewNode("T-instance", IlrSyntaxTreeType.VOCABULARY, instance, concept);
            }
         }
         BomProperty property = runtimeMember as BomProperty;
         IlrFactType factType = FactTypeOf(property != null ? property.GetMethod : runtimeMember);
         // An action takes only an action sentence; a condition prefers a predicate, then
         // navigation, then operator; an expression prefers navigation, then operator, then
         // predicate.
         IlrSentence sentence = factType == null ? null : (use == Use.Action
            ? factType.GetSentence(IlrSentenceCategory.ACTION_LITERAL)
            : use == Use.Condition
               ? GetSentence(factType, IlrSentenceCategory.PREDICATE_LITERAL, IlrSentenceCategory.NAVIGATION_LITERAL, IlrSentenceCategory.OPERATOR_LITERAL)
               : GetSentence(factType, IlrSentenceCategory.NAVIGATION_LITERAL, IlrSentenceCategory.OPERATOR_LITERAL, IlrSentenceCategory.PREDICATE_LITERAL));
         if (sentence == null) {
            return PlaceHolder(expected, element);
         }
         IList roles = factType.GetRoles();
         // The last role of the fact type is its result, whose concept the sentence carries.
         IlrRole result = (IlrRole)roles[roles.Count - 1];
         return SentenceNode(sentence, result.GetConcept(), (role, concept) => ReadRole(element, runtimeMember, role, concept));
      }

      /// <summary>
      /// The operand of a role of a member: its Object for the holder (the implicit variable of
      /// the declaring type when there is none), its Arguments in order for the parameters.
      /// </summary>
      private IlrSyntaxTree.Node ReadRole(XmlElement path, BomRuntimeMember member, int role, IlrConcept concept) {
         // Role 0 is the holder; without an Object it is the automatic variable of the declaring
         // type.
         if (role == 0) {
            XmlElement target = XmlUtilities.GetChildElement(path, "Object");
            if (target == null) {
               IlrConcept holder = ConceptOf(member.DeclaringType);
               return NewNode("T-automatic-variable", IlrSyntaxTreeType.VOCABULARY, holder, holder);
            }
            return ReadExpression(XmlUtilities.GetFirstChildElement(target), concept, Use.Expression);
         }
         XmlElement argument = XmlUtilities.GetChildElement(path, "Argument");
         // Role n takes the n-th Argument element, role 1 the first.
         for (int i = 1; i < role && argument != null; i++) {
            argument = XmlUtilities.GetNextSiblingElement(argument, "Argument");
         }
         return ReadExpression(XmlUtilities.GetFirstChildElement(argument), concept, Use.Expression);
      }

      private IlrSyntaxTree.Node SentenceNode(IlrSentence sentence, IlrConcept concept, Func<int, IlrConcept, IlrSyntaxTree.Node> operand) {
         // Only navigation and operator sentences carry a result concept; predicates and actions
         // get none.
         IlrSyntaxTree.Node node = NewNode("T-sentence", IlrSyntaxTreeType.VOCABULARY, sentence,
            sentence.GetCategory() == IlrSentenceCategory.NAVIGATION_LITERAL || sentence.GetCategory() == IlrSentenceCategory.OPERATOR_LITERAL ? concept : null);
         // Operands are added in the order of the template's slots, not of the roles;
         // WriteSentence depends on that order to map them back.
         foreach (Match slot in SlotPattern.Matches(sentence.GetTextTemplate())) {
            IlrRole role = FindRole(sentence.GetFactType(), slot.Groups[1].Value);
            node.AddSubNode(operand(role.GetIndex(), role.GetConcept()));
         }
         return node;
      }

      private IlrSyntaxTree.Node VariableNode(XmlElement member, BomType type) {
         IlrSyntaxTree.Node node = NewNode("T-variable", IlrSyntaxTreeType.VARIABLE, null, ConceptOf(type));
         string name = member.InnerText.Trim();
         // Only inside the tests of a pattern is a LocalVariable renamed to the pattern's
         // variable; elsewhere it keeps its own text.
         node.SetContents(member.GetAttribute("MemberType") == "LocalVariable" && thisName != null ? thisName : name);
         return node;
      }

      /// <summary>A literal, its value read from the invariant text of the XML form.</summary>
      private IlrSyntaxTree.Node ValueNode(string text, IlrConcept concept) {
         IlrSyntaxTree.Node node = NewNode("T-value", IlrSyntaxTreeType.VALUE, null, concept);
         IlrValueDescriptor descriptor = IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, vocabulary);
         // The value is parsed from the invariant XML text and shown localized for the definition;
         // without a descriptor the raw text serves as both.
         object value = descriptor == null ? text : descriptor.GetValue(text);
         node.SetProperty(IlrSyntaxTree.VALUE, value);
         node.SetContents(descriptor == null ? text : descriptor.GetLocalizedText(value, definition));
         return node;
      }

      /// <summary>A placeholder for what has no text: a missing fragment or an unknown element.</summary>
      private static IlrSyntaxTree.Node PlaceHolder(IlrConcept concept, XmlElement element) {
         IlrSyntaxTree.Node node = NewNode("T-placeholder", IlrSyntaxTreeType.NODE, null, concept);
         node.SetPlaceHolder(true);
         // The contents name the element that had no text, or MissingFragment when there was no
         // element.
         node.SetContents(element == null ? "MissingFragment" : element.LocalName);
         return node;
      }

      private static IlrSyntaxTree.Node Binary(string name, IlrSyntaxTree.Node left, IlrSyntaxTree.Node right) {
         IlrSyntaxTree.Node node = NewNode(name, IlrSyntaxTreeType.NODE);
         node.AddSubNode(left);
         node.AddSubNode(right);
         return node;
      }

      private static IlrSyntaxTree.Node NewNode(string name, IlrSyntaxTreeType type) {
         return new IlrSyntaxTree.Node(name, type);
      }

      private static IlrSyntaxTree.Node NewNode(string name, IlrSyntaxTreeType type, IlrVocabularyElement element, IlrConcept concept) {
         IlrSyntaxTree.Node node = new IlrSyntaxTree.Node(name, type);
         if (element != null) {
            node.SetProperty(IlrSyntaxTree.ELEMENT, element);
         }
         if (concept != null) {
            node.SetProperty(IlrSyntaxTree.CONCEPT, concept);
         }
         return node;
      }

      private static IlrSentence GetSentence(IlrFactType factType, params IlrSentenceCategory[] categories) {
         foreach (IlrSentenceCategory category in categories) {
            IlrSentence sentence = factType.GetSentence(category);
            if (sentence != null) {
               return sentence;
            }
         }
         return null;
      }

      #endregion

      #region Syntax tree to XML

      /// <summary>
      /// Replaces the structured elements of a rule by those of the tree of its text: the
      /// definitions become Bindings, the if part Conditions, the then and else parts Actions and
      /// ElseActions. A tree that is not a rule (such as the tree of a text that does not parse)
      /// throws <see cref="ArgumentException"/>.
      /// </summary>
      public void FromSyntaxTree(IlrSyntaxTree tree, XmlElement rule) {
         // The root is checked before anything else, so an invalid tree throws before the rule is
         // changed.
         IlrSyntaxTree.Node root = GetRoot(tree, "T-rule");
         Reset();
         XmlRuleUtilities.RemoveBlxCodeFragment(rule);
         foreach (IlrSyntaxTree.Node part in root.GetOperands()) {
            switch (part.GetName()) {
               case "T-definitions":
                  WriteBindings(part, XmlUtilities.AppendElement(rule, "Bindings"));
                  break;
               case "T-if":
                  WriteConditions(XmlUtilities.AppendElement(rule, "Conditions"), part.GetOperands(), "And");
                  break;
               case "T-then":
                  WriteActions(part, XmlUtilities.AppendElement(rule, "Actions"));
                  break;
               case "T-else":
                  WriteActions(part, XmlUtilities.AppendElement(rule, "ElseActions"));
                  break;
            }
         }
      }

      /// <summary>Writes the actions of a ruleflow body (<c>T-actions</c>) into an Actions element.</summary>
      public void FromStandardActions(IlrSyntaxTree tree, XmlElement actions) {
         Reset();
         WriteActions(GetRoot(tree, "T-actions"), actions);
      }

      /// <summary>Writes the condition of a ruleflow transition (<c>T-condition</c>) into a Conditions element.</summary>
      public void FromCondition(IlrSyntaxTree tree, XmlElement conditions) {
         Reset();
         WriteConditions(conditions, GetRoot(tree, "T-condition").GetOperands(), "And");
      }

      /// <summary>Writes the rule selection of a ruleflow task into a Conditions element.</summary>
      public void FromSelect(IlrSyntaxTree tree, XmlElement conditions) {
         Reset();
         WriteConditions(conditions, new IlrSyntaxTree.Node[] { GetRoot(tree, null) }, "And");
      }

      private static IlrSyntaxTree.Node GetRoot(IlrSyntaxTree tree, string name) {
         IlrSyntaxTree.Node root = tree == null ? null : tree.GetRoot();
         // A tree built with error recovery is rejected even when its root has the expected name;
         // a null name accepts any root.
         if (root == null || tree.HasErrorRecovery() || (name != null && root.GetName() != name)) {
            throw new ArgumentException("The syntax tree is not a valid " + (name ?? "condition") + ": "
               + (tree == null ? "null" : tree.GetText() ?? tree.ToString()), "tree");
         }
         return root;
      }

      private void WriteBindings(IlrSyntaxTree.Node definitions, XmlElement bindings) {
         foreach (IlrSyntaxTree.Node definition in definitions.GetOperands()) {
            IList<IlrSyntaxTree.Node> operands = definition.GetOperands();
            // A definition holds the declaration first and the bound pattern or expression second.
            string name = operands[0].GetContents();
            IlrSyntaxTree.Node bound = operands[1];
            XmlElement binding = XmlUtilities.AppendElement(bindings, "Binding");
            XmlElement variable = XmlUtilities.AppendElement(binding, "Variable");
            variable.InnerText = name;
            XmlElement kind = XmlUtilities.AppendElement(binding, "BindingType");
            BomType type;
            if (bound.GetName() == "T-pattern") {
               type = TypeOf(bound.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept);
               XmlElement simple = XmlUtilities.AppendElement(kind, "Simple");
               XmlUtilities.AppendElement(XmlUtilities.AppendElement(simple, "Target"), "Class").InnerText = type.FullName;
               if (bound.GetOperands().Count > 0) {
                  // While the pattern's own tests are written, references to its variable are
                  // written as LocalVariable this of the pattern's type.
                  thisName = name;
                  thisType = type;
                  WriteConditions(XmlUtilities.AppendElement(simple, "Tests"), bound.GetOperands(), "And");
                  thisName = null;
               }
            } else {
               type = WriteExpression(XmlUtilities.AppendElement(kind, "Expression"), bound.GetOperands()[0], null);
            }
            // The Type attribute is set only now, since an expression binding's type is known only
            // after its expression is written.
            variable.SetAttribute("Type", type.FullName);
            // Recorded after the tests, so later bindings, conditions and actions write this name
            // as a Variable.
            variables[name] = type;
         }
      }

      /// <summary>
      /// Writes conditions joined by one operator as a Condition and NextCondition list. The
      /// left operands of a chain of the same operator join the list; any other nested and/or
      /// condition becomes SubConditions, so the compiler groups it as the text does.
      /// </summary>
      private void WriteConditions(XmlElement list, IList<IlrSyntaxTree.Node> nodes, string separator) {
         List<IlrSyntaxTree.Node> items = new List<IlrSyntaxTree.Node>();
         // A single and/or node gives its own operator as separator, overriding the one passed in.
         if (nodes.Count == 1 && (nodes[0].GetName() == "T-and" || nodes[0].GetName() == "T-or")) {
            separator = nodes[0].GetName() == "T-and" ? "And" : "Or";
            Flatten(nodes[0], items);
         } else {
            items.AddRange(nodes);
         }
         for (int i = 0; i < items.Count; i++) {
            XmlElement parent = list;
            if (i > 0) {
               parent = XmlUtilities.AppendElement(list, "NextCondition");
               XmlUtilities.AppendElement(XmlUtilities.AppendElement(parent, "Separator"), separator);
            }
            WriteCondition(XmlUtilities.AppendElement(parent, "Condition"), items[i]);
         }
      }

      /// <summary>
      /// Only left-nested chains of the same operator are flattened: and(and(A, B), C) gives A, B,
      /// C, while and(A, and(B, C)) gives A and and(B, C), the latter written as SubConditions.
      /// </summary>
      private static void Flatten(IlrSyntaxTree.Node node, List<IlrSyntaxTree.Node> items) {
         IList<IlrSyntaxTree.Node> operands = node.GetOperands();
         if (operands[0].GetName() == node.GetName()) {
            Flatten(operands[0], items);
         } else {
            items.Add(operands[0]);
         }
         items.Add(operands[1]);
      }

      private void WriteCondition(XmlElement condition, IlrSyntaxTree.Node node) {
         // Not is written before Test, matching the order ReadCondition expects.
         if (node.GetName() == "T-not") {
            XmlUtilities.AppendElement(condition, "Not");
            node = node.GetOperands()[0];
         }
         XmlElement test = XmlUtilities.AppendElement(condition, "Test");
         if (node.GetName() == "T-and" || node.GetName() == "T-or") {
            // The nested node is passed alone so WriteConditions takes its operator as the
            // separator.
            WriteConditions(XmlUtilities.AppendElement(test, "SubConditions"), new IlrSyntaxTree.Node[] { node }, "And");
         } else {
            WriteExpression(XmlUtilities.AppendElement(test, "TestChoice"), node, BooleanType);
         }
      }

      private void WriteActions(IlrSyntaxTree.Node actions, XmlElement list) {
         foreach (IlrSyntaxTree.Node action in actions.GetOperands()) {
            // Statements are accepted with or without a T-action wrapper.
            IlrSyntaxTree.Node statement = action.GetName() == "T-action" ? action.GetOperands()[0] : action;
            XmlElement element = XmlUtilities.AppendElement(list, "Action");
            if (statement.GetName() == "T-assignment") {
               IList<IlrSyntaxTree.Node> operands = statement.GetOperands();
               XmlElement setter = XmlUtilities.AppendElement(element, "AttributeSetter");
               // The target's type is the expected type of the value, so a numeric literal takes
               // the type of what it is assigned to.
               BomType type = WriteVariable(XmlUtilities.AppendElement(setter, "AttributeTarget"), operands[0]);
               WriteExpression(XmlUtilities.AppendElement(setter, "AttributeValue"), operands[1], type);
            } else {
               WriteExpression(element, statement, null);
            }
         }
      }

      /// <summary>
      /// Appends the Path, Value or MissingFragment of an expression and returns its type (the
      /// expected one for a value, when given).
      /// </summary>
      private BomType WriteExpression(XmlElement parent, IlrSyntaxTree.Node node, BomType expected) {
         IlrConcept concept = node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
         switch (node.GetName()) {
            case "T-value": {
               // A number takes the numeric type expected where it stands; other literals keep
               // the type of their own concept (a string compared to an object stays a string).
               BomType type = TypeOf(concept);
               // A Number literal, whose concept maps to System.Double, assigned to an
               // System.Int32 target is written with Type System.Int32; a literal typed
               // System.Object always takes the expected type.
               if (expected != null && (type.FullName == "System.Object" || (type.TypeRef.IsNumericType && expected.TypeRef.IsNumericType))) {
                  type = expected;
               }
               IlrValueDescriptor descriptor = IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, vocabulary);
               object value = node.GetProperty(IlrSyntaxTree.VALUE);
               XmlElement element = XmlUtilities.AppendElement(parent, "Value");
               element.SetAttribute("Type", type.FullName);
               // The persistent text of the descriptor is used when there is a value; otherwise
               // the invariant string of the value, or of the node's text.
               element.InnerText = descriptor == null || value == null ? Convert.ToString(value ?? node.GetContents(), CultureInfo.InvariantCulture) : descriptor.GetPersistentText(value);
               return type;
            }
            case "T-variable": {
               XmlElement path = XmlUtilities.AppendElement(parent, "Path");
               BomType type = WriteVariable(path, node);
               path.SetAttribute("Type", type.FullName);
               return type;
            }
            case "T-automatic-variable": {
               BomType type = TypeOf(concept);
               // Empty member text marks the automatic variable; ReadExpression reads an empty
               // ImplicitVariable back as one.
               AppendMember(AppendPath(parent, type), type, string.Empty).SetAttribute("MemberType", "ImplicitVariable");
               return type;
            }
            case "T-instance": {
               BomType type = TypeOf(concept);
               string id = node.GetVocabularyElement().GetIdentifier();
               // The identifier is the concept identifier, a slash and the field name, as
               // ReadExpression looks it up.
               string name = id.Substring(id.IndexOf('/') + 1);
               foreach (BomRuntimeMember field in type.RuntimeMembers) {
                  if (field is BomField && field.Name == name) {
                     // The Path has the field's declared type, which may differ from the concept's
                     // type.
                     AppendMember(AppendPath(parent, field.DeclaredType.Type), field.DeclaredType.Type, field.UniqueName);
                     return field.DeclaredType.Type;
                  }
               }
               throw new ArgumentException("The business object model has no field for " + id + ".");
            }
            case "T-sentence":
               return WriteSentence(parent, node);
            case "T-expression-binding":
               return WriteExpression(parent, node.GetOperands()[0], expected);
            default:
               XmlUtilities.AppendElement(parent, XmlRuleUtilities.MissingFragmentTag);
               // Placeholders and unknown nodes become MissingFragment, typed as expected or else
               // by their concept.
               return expected ?? TypeOf(concept);
         }
      }

      /// <summary>
      /// Writes a variable of the definitions (LocalVariable this inside the tests of its own
      /// pattern) or a ruleset parameter, as the Member of a Path or AttributeTarget. Any other
      /// variable (one a variable provider gives, such as the rule a ruleflow task selects) is
      /// an implicit variable of its type, matched by a pattern of that name.
      /// </summary>
      private BomType WriteVariable(XmlElement parent, IlrSyntaxTree.Node node) {
         string name = node.GetContents();
         BomType type;
         string kind = Variable;
         // A name is resolved first as the current pattern variable, then as a definition
         // variable, then as a ruleset parameter, and otherwise as an implicit variable.
         if (name == thisName) {
            type = thisType;
            kind = "LocalVariable";
            name = "this";
         } else if (!variables.TryGetValue(name, out type)) {
            RuleSetParameter parameter = FindParameter(name);
            kind = parameter != null ? Parameter : "ImplicitVariable";
            // A parameter of a simple type names it by its C# alias ("int"), read as its .NET name.
            type = (parameter == null ? null : FindType((string)ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.DOTNET_SHORTNAME2FQN_MAP[parameter.Type] ?? parameter.Type))
               ?? TypeOf(node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept);
         }
         AppendMember(parent, type, name).SetAttribute("MemberType", kind);
         return type;
      }

      /// <summary>
      /// Writes the member of a sentence's fact type: a Path with the holder as Object and the
      /// parameters as Arguments, or for the action of a field or property setter an
      /// AttributeSetter.
      /// </summary>
      private BomType WriteSentence(XmlElement parent, IlrSyntaxTree.Node node) {
         IlrSentence sentence = (IlrSentence)IlrSyntaxTreeHelper.FindVocabularyElement(node, vocabulary);
         BomRuntimeMember member = MemberOf(sentence.GetFactType());
         if (member == null) {
            throw new ArgumentException("The sentence \"" + sentence.GetTextTemplate() + "\" stands for no member of the business object model.");
         }
         // Operands stand in slot order, as SentenceNode added them, and are keyed here by role
         // index.
         Dictionary<int, IlrSyntaxTree.Node> roles = new Dictionary<int, IlrSyntaxTree.Node>();
         IList<IlrSyntaxTree.Node> operands = node.GetOperands();
         int index = 0;
         foreach (Match slot in SlotPattern.Matches(sentence.GetTextTemplate())) {
            roles[FindRole(sentence.GetFactType(), slot.Groups[1].Value).GetIndex()] = operands[index++];
         }
         // A property accessor is written under its property's name and type.
         BomProperty property = member.Parent as BomProperty;
         BomRuntimeMember shown = property ?? member;
         BomType type = shown.DeclaredType.Type;
         // Only the action of a field or a property setter becomes an AttributeSetter; other
         // actions, such as method calls, are written as a Path.
         if (sentence.GetCategory() == IlrSentenceCategory.ACTION_LITERAL && (member is BomField || (property != null && property.SetMethod == member))) {
            XmlElement setter = XmlUtilities.AppendElement(parent, "AttributeSetter");
            XmlElement target = XmlUtilities.AppendElement(setter, "AttributeTarget");
            AppendMember(target, type, shown.UniqueName);
            // Static members and sentences without a holder operand get no Object.
            if (!member.IsStatic && roles.ContainsKey(0)) {
               WriteExpression(XmlUtilities.AppendElement(target, "Object"), roles[0], member.DeclaringType);
            }
            // The value is the last role of the fact type, as ReadSetter reads it.
            WriteExpression(XmlUtilities.AppendElement(setter, "AttributeValue"), roles[sentence.GetFactType().GetRoles().Count - 1], type);
            return type;
         }
         XmlElement path = AppendPath(parent, type);
         AppendMember(path, type, shown.UniqueName);
         if (!member.IsStatic && roles.ContainsKey(0)) {
            WriteExpression(XmlUtilities.AppendElement(path, "Object"), roles[0], member.DeclaringType);
         }
         // Parameter i is role i + 1; a parameter with no operand still gets an Argument holding
         // MissingFragment so later arguments keep their positions.
         for (int i = 0; i < member.Parameters.Count; i++) {
            XmlElement argument = XmlUtilities.AppendElement(path, "Argument");
            IlrSyntaxTree.Node operand;
            if (roles.TryGetValue(i + 1, out operand)) {
               WriteExpression(argument, operand, member.Parameters[i].TypeRef.Type);
            } else {
               XmlUtilities.AppendElement(argument, XmlRuleUtilities.MissingFragmentTag);
            }
         }
         return type;
      }

      private static XmlElement AppendPath(XmlElement parent, BomType type) {
         XmlElement path = XmlUtilities.AppendElement(parent, "Path");
         path.SetAttribute("Type", type.FullName);
         return path;
      }

      private static XmlElement AppendMember(XmlElement parent, BomType type, string text) {
         XmlElement member = XmlUtilities.AppendElement(parent, "Member");
         // A member of unknown type is written as System.Object.
         member.SetAttribute("Type", type == null ? "System.Object" : type.FullName);
         member.InnerText = text;
         return member;
      }

      #endregion

      #region Vocabulary and business object model

      private void Reset() {
         variables.Clear();
         thisName = null;
         thisType = null;
      }

      private static bool IsVariableKind(string kind) {
         // Any kind starting with Parameter counts as a variable.
         return kind == Variable || kind == "LocalVariable" || kind.StartsWith(Parameter, StringComparison.Ordinal);
      }

      private RuleSetParameter FindParameter(string name) {
         if (ruleModel != null) {
            foreach (RuleSetParameter parameter in ruleModel.Parameters) {
               if (parameter.Name == name) {
                  return parameter;
               }
            }
         }
         return null;
      }

      private IlrConcept BooleanConcept {
         get { return ConceptOf(BooleanType); }
      }

      private BomType BooleanType {
         get { return bomModel.FindType("System.Boolean"); }
      }

      /// <summary>
      /// The type of a name, a nested type being found under its name with dots, as the
      /// vocabulary names it.
      /// </summary>
      private BomType FindType(string name) {
         if (string.IsNullOrEmpty(name)) {
            return null;
         }
         BomType type = BomUtilities.FindReferencedType(bomModel, name);
         // Each try turns the last remaining dot into a plus: A.B.C is tried as A.B+C, then A+B+C.
         // The replacement keeps the length, so the earlier dot positions stay valid.
         for (int dot = name.LastIndexOf('.'); type == null && dot > 0; dot = name.LastIndexOf('.', dot - 1)) {
            name = name.Substring(0, dot) + "+" + name.Substring(dot + 1);
            type = bomModel.FindType(name);
         }
         return type;
      }

      /// <summary>The type a concept stands for: ilog.rules.brl.Number for System.Double, ...</summary>
      private BomType TypeOf(IlrConcept concept) {
         if (concept == null) {
            return bomModel.FindType("System.Object");
         }
         // A business concept is mapped to its native type first; an unknown concept or type falls
         // back to System.Object.
         return FindType(BomUtilities.BrlTypeToNativeType(concept.GetIdentifier()) ?? concept.GetIdentifier())
            ?? bomModel.FindType("System.Object");
      }

      private IlrConcept ConceptOf(BomType type) {
         if (type == null) {
            return null;
         }
         // Nested type names use a plus in the model and a dot in the vocabulary.
         return vocabulary.GetConcept(BomUtilities.NativeTypeToBrlType(type.FullName) ?? type.FullName.Replace('+', '.'));
      }

      private static IlrRole FindRole(IlrFactType factType, string slot) {
         // A numeric slot matches a role index, any other text a role label; an unmatched numeric
         // slot within range is taken by position, and anything else falls back to the holder.
         if (slot == "this") {
            return factType.GetHolderRole();
         }
         int index;
         IList roles = factType.GetRoles();
         foreach (IlrRole role in roles) {
            if (int.TryParse(slot, out index) ? role.GetIndex() == index : role.GetLabel() == slot) {
               return role;
            }
         }
         return int.TryParse(slot, out index) && index < roles.Count ? (IlrRole)roles[index] : factType.GetHolderRole();
      }

      private BomRuntimeMember MemberOf(IlrFactType factType) {
         BuildMemberTables();
         BomRuntimeMember member;
         members.TryGetValue(factType.GetIdentifier(), out member);
         return member;
      }

      private IlrFactType FactTypeOf(BomRuntimeMember member) {
         BuildMemberTables();
         IlrFactType factType = null;
         if (member != null) {
            factTypes.TryGetValue(member, out factType);
         }
         return factType;
      }

      /// <summary>
      /// Joins each fact type of the vocabulary to the member of the business object model that
      /// its object model member was made from (property accessors apart).
      /// </summary>
      private void BuildMemberTables() {
         // The tables are built once per converter, on first use.
         if (members != null) {
            return;
         }
         members = new Dictionary<string, BomRuntimeMember>();
         factTypes = new Dictionary<BomRuntimeMember, IlrFactType>();
         IlrBOMVocabulary bomVocabulary = vocabulary as IlrBOMVocabulary;
         // With a vocabulary that is not built from the business object model the tables stay
         // empty, so no sentence maps to a member.
         if (bomVocabulary == null) {
            return;
         }
         foreach (IlrFactType factType in vocabulary.GetFactTypes()) {
            BomRuntimeMember member = FindBomMember(bomVocabulary.GetMember(factType));
            if (member != null) {
               members[factType.GetIdentifier()] = member;
               // Each fact type maps to its member, but a member keeps only the first fact type
               // found for it.
               if (!factTypes.ContainsKey(member)) {
                  factTypes[member] = factType;
               }
            }
         }
      }

      /// <summary>
      /// The member an object model member was made from: same declaring type (the native type
      /// of a business type such as ilog.rules.brl.Number), same name as the object model gives
      /// it, same kind and parameters.
      /// </summary>
      private BomRuntimeMember FindBomMember(IlrMember member) {
         if (member == null) {
            return null;
         }
         IlrClass declaringClass = member.GetDeclaringClass();
         // A business type such as ilog.rules.brl.Number records the native type it came from
         // under original_type.
         BomType type = FindType(declaringClass.GetPropertyValue("original_type") as string ?? declaringClass.GetFullyQualifiedName());
         if (type == null) {
            return null;
         }
         IlrMethod method = member as IlrMethod;
         int count = method == null ? 0 : method.GetParameters().Count;
         BomRuntimeMember found = null;
         foreach (BomRuntimeMember runtimeMember in type.RuntimeMembers) {
            BomProperty property = runtimeMember as BomProperty;
            BomRuntimeMember[] candidates = property == null
               ? new BomRuntimeMember[] { runtimeMember }
               : new BomRuntimeMember[] { property.GetMethod, property.SetMethod };
            foreach (BomRuntimeMember candidate in candidates) {
               // A candidate must match in kind (method or not), parameter count and object model
               // name.
               if (candidate == null || (method != null) != (candidate is BomMethod)
                  || candidate.Parameters.Count != count || ObjectModelName(candidate) != member.GetName()) {
                  continue;
               }
               if (SameParameters(method, candidate)) {
                  return candidate;
               }
               // A candidate with matching parameter types wins at once; otherwise the first
               // candidate of the same name and count is used.
               found = found ?? candidate;
            }
         }
         return found;
      }

      /// <summary>The name the object model builder gives a member.</summary>
      private static string ObjectModelName(BomRuntimeMember member) {
         string name = BomUtilities.GetMethodNameMapping(member.FullName);
         if (name != null) {
            return name;
         }
         name = member.Name;
         // Members of native types that map to business types are named with a lowercase first
         // letter, ToString as toString, except static fields.
         if (BomUtilities.NativeTypeToBrlType(member.DeclaringType.FullName) != null && !(member.IsStatic && member is BomField)) {
            return char.ToLower(name[0]) + name.Substring(1);
         }
         return name;
      }

      private static bool SameParameters(IlrMethod method, BomRuntimeMember member) {
         // A member that is not a method has no parameters to compare and always matches.
         for (int i = 0; method != null && i < member.Parameters.Count; i++) {
            string name = ((IlrParameter)method.GetParameters()[i]).GetParameterType().GetFullyQualifiedName();
            string bomName = member.Parameters[i].TypeRef.FullName;
            // A parameter matches when the names agree once nested types use dots, or when the
            // object model names the business type of the native one.
            if (name != bomName.Replace('+', '.') && name != BomUtilities.NativeTypeToBrlType(bomName)) {
               return false;
            }
         }
         return true;
      }

      #endregion
   }
}
