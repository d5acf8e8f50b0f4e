/*
 * Walks one rule's XML element and fills a new CodeGeneratorContext with the conditions and
 * actions the BLX code generator needs, using a BOM model to resolve type and member names.
 * BuildContext runs the passes in a fixed order: Bindings, then Conditions, then Actions, then
 * ElseActions. Each pass can add simple conditions for types that paths reach without a bound
 * variable, so the generated code has a variable for each receiver. The per-build state lives in
 * instance fields, so one instance must not run two builds at the same time. Action handling also
 * appends update-object and update-context actions, keeping one per variable after the latest
 * action that needs it.
 */
namespace ILOG.Rules.Compilers.Blx
{
	using System;
	using System.Xml;
	using ILOG.Rules.BusinessModel;
	using ILOG.Rules.Xml;
    using BomRuntimeMember = ILOG.Rules.BusinessModel.BomRuntimeMember;
	    
	/// <summary>
	/// Create a CodeGeneratorContext for a blx file.
	/// </summary>
	public class CodeGeneratorContextBuilder
	{
	    /// <summary>
	    /// Rule element being built. BuildContext sets it, and every pass reads its Bindings,
	    /// Conditions, Actions, ElseActions or Properties children.
	    /// </summary>
	    private XmlElement rule;
	    /// <summary>
	    /// Model used to turn type names and member names from the XML into BomType and
	    /// BomRuntimeMember objects.
	    /// </summary>
	    private BomModel model;
	    /// <summary>
	    /// Context under construction. Each builder method appends to it, and BuildContext returns
	    /// it.
	    /// </summary>
	    private CodeGeneratorContext context;
	    /// <summary>
	    /// True when the rule has an ElseActions child. When set, BuildExistenceCondition and
	    /// BuildBoundCondition always take their collect-condition branch.
	    /// </summary>
	    private bool hasElse;
	    /// <summary>
	    /// Number of priority conditions added in this build. BuildPropertySetterBinding uses it as
	    /// a suffix: the first is '?var_Priority', the next '?var_Priority1', then
	    /// '?var_Priority2'.
	    /// </summary>
	    private int prioCount;
		/// <summary>
		/// Source of the numbers in '?local_N' names. BuildContext does not reset it, so the
		/// numbering goes on across builds on the same instance.
		/// </summary>
		private int localVariableCount;
	    
	    /// <summary>
	    /// Create a new builder
	    /// </summary>
	    public CodeGeneratorContextBuilder()
	    {    
	    }
	        
	    /// <summary>
	    /// Build th context
	    /// </summary>
	    /// <param name="elt">the source xml element</param>
	    /// <param name="model">a bom model</param>
	    /// <returns>the built context</returns>
	    public CodeGeneratorContext BuildContext(XmlElement elt, BomModel model)
	    {
	        // All passes read these fields, so they must be set before any Build* call.
	        rule = elt;
	        this.model = model;
	        context = new CodeGeneratorContext();
	        
	        // Must be known before the condition passes run, because existence and count
	        // conditions choose their form from it.
	        hasElse = XmlUtilities.GetChildElement(rule, "ElseActions") != null;
	        // Reset per build so that priority identifier suffixes start again at none for each
	        // rule.
	        prioCount = 0;
	        
	        // Bindings go first, so identifiers they add are already in the context when later
	        // passes call ContainsBinding, GetSimpleBinding or the unique-name helpers.
	        BuildConditionsFromBindingsElement();
	        
	        BuildConditionsFromConditionsElement();
	        
	        // Main actions come before else actions. The flag sends each added action into
	        // context.Actions or context.ElseActions.
	        BuildActions(false);
	        BuildActions(true);
	        
	        return context;
	    }
	    
	    /// <summary>
	    /// Adds conditions for each Binding under the rule's Bindings element. A rule with no
	    /// Bindings element adds nothing here.
	    /// </summary>
	    private void BuildConditionsFromBindingsElement()
	    {
	        XmlElement bindings = XmlUtilities.GetChildElement(rule, "Bindings");
	        if(bindings == null)
	            return;
	            
	        // Scans the whole Bindings subtree for paths first, so implicit variables used inside
	        // binding targets and tests exist before the binding conditions that refer to them.
	        BuildImplicitVariablesTypePatterns(bindings);
	        
	        for(XmlElement binding = XmlUtilities.GetChildElement(bindings, "Binding");
	        	binding != null; binding = XmlUtilities.GetNextSiblingElement(binding, "Binding"))
	        {
	            XmlElement bindingType = XmlUtilities.GetChildElement(binding, "BindingType");
	            // The first child of BindingType names the binding kind. A binding whose
	            // BindingType has no child element is skipped.
	            XmlElement bindingTypeChild = XmlUtilities.GetFirstChildElement(bindingType);
	            if(bindingTypeChild != null)
	            {	            
		            XmlElement variable = XmlUtilities.GetChildElement(binding, "Variable");
		            string id = IrlUtilities.GetVariableIdentifier(variable);
		            
		            string localName = bindingTypeChild.LocalName;
		            
		            // Binding kinds not listed here add no condition.
		            switch( localName )
		            {
		                case "Simple":
		                    BuildSimpleBinding(id, bindingTypeChild);
		                    break;
		                case "FromObject":
		                    BuildObjectBinding(id, bindingTypeChild);
		                    break;
		                case "Expression":
		                    BuildExpressionBinding(id, bindingTypeChild);
		                    break;
		                case "Collect":
		                    BuildCollectBinding(id, bindingTypeChild);
		                    break;
		                case "PropertySetter":
		                    BuildPropertySetterBinding(id, bindingTypeChild);
		                    break;
		                default:
		                    break;
		            }
		        }
	        }
	    }
	    
	    /// <summary>
	    /// Gives the element that tells where a pattern takes its objects from. A RelationPath
	    /// child wins over an ArgumentList child, and the result is null when the target has
	    /// neither.
	    /// </summary>
	    private XmlElement GetInElement(XmlElement target)
	    {
	        XmlElement inElement = XmlUtilities.GetChildElement(target, "RelationPath");
	        if(inElement == null)
	        {
	            inElement = XmlUtilities.GetChildElement(target, "ArgumentList");
	        }
	        return inElement;
	    }
	    
	    /// <summary>
	    /// Adds a simple pattern condition for the binding. The type may be null if Target has no
	    /// child element, and it is passed on as is.
	    /// </summary>
	    private void BuildSimpleBinding(string identifier, XmlElement simple)
	    {
	        XmlElement target = XmlUtilities.GetChildElement(simple, "Target");
            BomType  patternType = GetTargetType(target);
	        XmlElement inElement = GetInElement(target);
	        XmlElement tests = XmlUtilities.GetChildElement(simple, "Tests");
	        context.AddSimpleCondition(identifier, patternType, tests, inElement, false);
	    }
	    
	    /// <summary>
	    /// For a FromObject binding, the Path element is used both to find the pattern type and as
	    /// the target passed to the context.
	    /// </summary>
	    private void BuildObjectBinding(string identifier, XmlElement objBinding)
	    {
	        XmlElement target = XmlUtilities.GetChildElement(objBinding, "Path");
	        BomType patternType = GetTargetType(target);
	        XmlElement tests = XmlUtilities.GetChildElement(objBinding, "Tests");
	        context.AddObjectCondition(identifier, patternType, tests, target, false);
	    }   
	    
	    /// <summary>
	    /// Binds the identifier to the first child element of the Expression binding, whatever that
	    /// element is.
	    /// </summary>
	    private void BuildExpressionBinding(string identifier, XmlElement expr)
	    {
	        XmlElement boundExpr = XmlUtilities.GetFirstChildElement(expr);
	        context.AddExpressionCondition(identifier, boundExpr);
	    }   
	    
	    /// <summary>
	    /// A collect binding passes null for the source element and the count value. Those two
	    /// arguments are only filled by BuildExistenceCondition and BuildBoundCondition.
	    /// </summary>
	    private void BuildCollectBinding(string identifier, XmlElement collect)
	    {
	        XmlElement target = XmlUtilities.GetChildElement(collect, "Target");
	        BomType type = GetTargetType(target);
	        XmlElement inElement = GetInElement(target);
	        XmlElement tests = XmlUtilities.GetChildElement(collect, "Tests");
	        context.AddCollectCondition(identifier, type, tests, null, null, inElement, false);
	    }   

	    /// <summary>
	    /// Only a binding named '?Priority' is handled; PropertySetter bindings with any other
	    /// identifier add nothing. Each call gets its own identifier: three calls in one build give
	    /// '?var_Priority', '?var_Priority1', '?var_Priority2'.
	    /// </summary>
	    private void BuildPropertySetterBinding(string identifier, XmlElement expr)
	    {
	        if(identifier != "?Priority")
	            return;
	        XmlElement boundExpr = XmlUtilities.GetFirstChildElement(expr);
	        string id = "?var_Priority";
	        if(prioCount > 0)
	        {
	            id = id + prioCount;
	        }
	        ++prioCount;
	        context.AddPriorityCondition(id, boundExpr);
	    }   

	    /// <summary>
	    /// Resolves the BOM type named by the first child of a target element. A 'Class' child
	    /// names the type in its trimmed text; any other child names it in its Type attribute. A
	    /// resolved type also has its matching bindings added, so calling this has side effects on
	    /// the context.
	    /// </summary>
	    private BomType GetTargetType(System.Xml.XmlElement target)
	    {
	        XmlElement type = XmlUtilities.GetFirstChildElement(target);
	        // A target without a child element resolves to no type, and callers get null.
	        if (type == (System.Xml.XmlElement) null)
	        {
	            return (BomType) null;
	        }
	        BomType bomType = (BomType) null;
	        string localName = type.LocalName;
	        string str = localName;
	        if (localName != null && str == "Class")
	        {
	            bomType = BomUtilities.FindReferencedType(this.model, type.InnerText.Trim());
	        }
	        else
	        {
	            bomType = BomUtilities.FindReferencedType(this.model, type.GetAttribute("Type", ""));
	        }
	        if (bomType != (BomType) null)
	        {
	            this.BuildMatchingBindings(bomType);
	        }
	        return bomType;
	    }
	    
	    /// <summary>
	    /// Scans every Condition element under the rule's Conditions element and adds existence,
	    /// not, count and collect conditions for the tests it finds.
	    /// </summary>
	    private void BuildConditionsFromConditionsElement()
	    {
	        XmlElement conditions = XmlUtilities.GetChildElement(rule, "Conditions");
	        if(conditions == null)
	            return;
	            
	        // Implicit variables for every path under Conditions are built first, so the pattern
	        // conditions added below can use them.
	        BuildImplicitVariablesTypePatterns(conditions);
	            
	        // GetElementsByTagName gives every descendant Condition in the rule's namespace in
	        // document order, nested ones included, so an outer condition is visited before its
	        // inner ones.
	        foreach(XmlElement cond in conditions.GetElementsByTagName("Condition", rule.NamespaceURI))
	        {
	            // Conditions that sit inside a Tests element are skipped here; those belong to the
	            // pattern that owns the Tests element.
	            if (XmlUtilities.GetParentElement(cond, "Tests") == null)
	            {
	                XmlElement test = XmlUtilities.GetChildElement(cond, "Test");
	                if(test != null)
	                {
	                    XmlElement testChoice = XmlUtilities.GetFirstChildElement(test);
	                    // Only a Test whose first child is TestChoice is handled; any other Test
	                    // is skipped.
	                    if(testChoice.LocalName != "TestChoice") continue;
	                    XmlElement testElem = XmlUtilities.GetFirstChildElement(testChoice);
	                    // Count elements anywhere inside the chosen test become collect conditions
	                    // before the switch handles the test itself.
	                    BuildCountExpressions(testElem);
	                                    
		                bool hasInCondition = false;
		                switch(testElem.LocalName)
		                {
		                    // A plain path test always counts as an in-condition.
		                    case "Path":
		                        hasInCondition = true;
		                        break;
		                    case "NotExistsCondition":
		                        hasInCondition = BuildNotCondition(testElem);
		                        break;
		                    case "ExistsCondition":
		                        hasInCondition = BuildExistsCondition(testElem);
		                        break;
		                    // All bounded-count forms share one builder. The CountValue child,
		                    // when present, carries the bound.
		                    case "CountCondition":
		                    case "AtLeastCondition":
		                    case "AtMostCondition":
		                    case "AtMostOneCondition":
		                    case "OneCondition":
		                    case "MoreCondition":
		                    case "LessCondition":
		                        hasInCondition = BuildBoundCondition(testElem);
		                        break;
		                }
		                
		                // We need to check if the XML condition is in an Exists or Not condition.
		                // In this case the variable that is in the bindings list is directly
		                // used in calling the pattern so we need to prefix each xml condition
		                // found by the test with 'IN' in the BLX code generator.
		                if(hasInCondition)
		                {
		                    // Marks this condition and then each enclosing Condition up to the
		                    // top, so every level of the nesting is generated with the prefix.
		                    XmlElement currentCondition = cond;
		                    while(currentCondition != null)
		                    {
		                        context.AddInEvaluateCondition(currentCondition);
		            	        
		                        currentCondition = XmlUtilities.GetParentElement(currentCondition, "Condition");
		                    }
		                }
		            }
		        }
	        }
	    }
	    
	    /// <summary>
	    /// Returns true when the test was turned into a collect condition and must be evaluated
	    /// with the prefix.
	    /// </summary>
	    private bool BuildExistsCondition(XmlElement elt)
	    {
	        return BuildExistenceCondition(elt, true);
	    }
	    
	    private bool BuildNotCondition(XmlElement elt)
	    {
	        return BuildExistenceCondition(elt, false);
	    }
	    
	    /// <summary>
	    /// Builds an exists or not-exists test. When the rule has an else branch, an Or or Nor
	    /// separator applies, or the test lies under SubConditions, it becomes a collect condition
	    /// and the method returns true. Otherwise a Not child on an enclosing Condition flips the
	    /// test: exists with no Not gives Exists, exists with Not gives Not, not-exists with Not
	    /// gives Exists, and not-exists with no Not gives Not. Those cases return false.
	    /// </summary>
	    private bool BuildExistenceCondition(XmlElement elt, bool exists)
	    {
	        XmlElement target = XmlUtilities.GetChildElement(elt, "Target");
            BomType patternType = GetTargetType(target);
	        XmlElement tests = XmlUtilities.GetChildElement(elt, "Tests");
	        bool hasNot = HasNotOperator(elt);
	        XmlElement inElement = GetInElement(target);

	        bool hasInCondition = false;
	        // Being under SubConditions alone forces the collect form. For the Or check, the
	        // search falls back to the Conditions element when there is no SubConditions.
	        XmlElement parent = XmlUtilities.GetParentElement(elt, "SubConditions");
	        bool hasNotOperator = false;
	        if(parent == null) 
	        {
	            parent = XmlUtilities.GetParentElement(elt, "Conditions");
	        }
	        else
	        {
	            hasNotOperator = true;
	        }
	        if(hasElse || HasOrOperator(parent) || hasNotOperator)
	        {
	            // The collect variable is named after the pattern type, for example
	            // '?itemCollection' for a type named Item, with a number added on a clash.
	            string varName = MakeUniqueCollectIdentifier(patternType);
	            context.AddCollectCondition(varName, patternType, tests, elt, null, inElement, false);
	            hasInCondition = true;
	        }
	        else
	        {
	            if(exists)
	            {
	                if(hasNot)
	                {
	                    context.AddNotCondition(patternType, tests, inElement, false);
	                }
	                else
	                {
	                    context.AddExistsCondition(patternType, tests, inElement, false);
	                }
	            }
	            else
	            {
	                if(hasNot)
	                {
	                    context.AddExistsCondition(patternType, tests, inElement, false);
	                }
	                else
	                {
	                    context.AddNotCondition(patternType, tests, inElement, false);
	                }
	            }
	            hasInCondition = false;
	        }
	        return hasInCondition;
	    }
	    
		/// <summary>
		/// Finds Count elements in a subtree, depth first. A Count element is handed to
		/// BuildBoundCondition and its children are not searched.
		/// </summary>
		private void BuildCountExpressions(XmlElement root)
		{
			string localName = root.LocalName;
	        if(localName == "Count")
	        {
				BuildBoundCondition(root);
			}
			else
			{
                for (XmlElement tmp = XmlUtilities.GetFirstChildElement(root); tmp != null; tmp = XmlUtilities.GetNextSiblingElement(tmp))
		        {
                    BuildCountExpressions(tmp);
                }
			}
		}

	    /// <summary>
	    /// Adds a collect condition for a bounded count. The bound comes from a CountValue child,
	    /// or else from the element itself. Returns true if the result has to be evaluated with the
	    /// prefix.
	    /// </summary>
	    private bool BuildBoundCondition(XmlElement elt)
	    {
	        XmlElement value = XmlUtilities.GetChildElement(elt, "CountValue");
	        if (value == null)
	        {
	            value = elt;
	        }
	        XmlElement target = XmlUtilities.GetChildElement(elt, "Target");
            BomType patternType = GetTargetType(target);
            // A target whose type cannot be resolved adds nothing and is still reported as an
            // in-condition.
            if (patternType == (BomType)null)
                return true;
	        XmlElement tests = XmlUtilities.GetChildElement(elt, "Tests");
	        bool hasNot = HasNotOperator(elt);
	        XmlElement inElement = GetInElement(target);
	        
	        bool hasInCondition = false;
	        XmlElement parent = XmlUtilities.GetParentElement(elt, "SubConditions");
	        bool hasNotOperator = false;
	        if(parent == null) 
	        {
	            parent = XmlUtilities.GetParentElement(elt, "Conditions");
	        }
	        else
	        {
	            hasNotOperator = true;
	        }
	        // The unique name is made before choosing the form, so both branches add the collect
	        // condition under the same variable.
	        string varName = MakeUniqueCollectIdentifier(patternType);
	        // In the collect-only form, no count value is passed. This form is used for an else
	        // branch, a Not on an enclosing condition, a bare Count expression, an Or or Nor on
	        // the way up, or a position under SubConditions. Otherwise the count value is given to
	        // the context and the method returns false.
	        if(hasElse || hasNot || elt.LocalName == "Count" || HasOrOperator(parent) || hasNotOperator) // Custom semantics
	        {
	            context.AddCollectCondition(varName, patternType, tests, elt, null, inElement, false);
	            hasInCondition = true;
	        }
	        else
	        {
	            context.AddCollectCondition(varName, patternType, tests, elt, value, inElement, false);
	            hasInCondition = false;
	        }
	        return hasInCondition;
	    }
	    
	    /// <summary>
	    /// Returns true if any NextCondition separator in this group, or in an enclosing
	    /// SubConditions or Conditions group, is Or or Nor. A null group ends the upward search
	    /// with false.
	    /// </summary>
	    private bool HasOrOperator(XmlElement conds)
	    {
	        if(conds == null)
	        {
	            return false;
	        }
            for (XmlElement next = XmlUtilities.GetChildElement(conds, "NextCondition"); next != null; next = XmlUtilities.GetNextSiblingElement(next, "NextCondition"))
            {
                XmlElement separe = XmlUtilities.GetChildElement(next, "Separator");
                // Nor is treated the same as Or.
                if(XmlUtilities.GetFirstChildElement(separe).LocalName == "Or" ||
                   XmlUtilities.GetFirstChildElement(separe).LocalName == "Nor")
                {
                	return true;
                }
            }
            // Goes up one level, trying the enclosing SubConditions before the enclosing
            // Conditions.
            XmlElement latestSubConditionsParent = XmlUtilities.GetParentElement(conds, "SubConditions");
            if(latestSubConditionsParent == null)
            {
                latestSubConditionsParent = XmlUtilities.GetParentElement(conds, "Conditions");
            }
            return HasOrOperator(latestSubConditionsParent);
	    }

	    /// <summary>
	    /// Walks up through the enclosing Condition elements and returns true as soon as one has a
	    /// Not child. It returns false when no enclosing Condition is left.
	    /// </summary>
	    private bool HasNotOperator(XmlElement elt)
	    {
	        XmlElement parent = XmlUtilities.GetParentElement(elt, "Condition");
	        if(parent == null)
	        {
		        return false;
	        }
	        else
	        {
	        	if(XmlUtilities.GetChildElement(parent, "Not") != null)
                   return true;
                return HasNotOperator(parent);
	        }
	    }
	    
	    /// <summary>
	    /// Handles one action list. After the actions are added, a scan for Count elements inside
	    /// them adds the collect conditions those expressions need.
	    /// </summary>
	    private void BuildActions(bool elseAction)
	    {
	        XmlElement actions = XmlUtilities.GetChildElement(rule, elseAction? "ElseActions" : "Actions");
	        if(actions == null)
	            return;
	        
	        BuildActions(actions, elseAction);
	        
	        BuildCountExpressions(actions);
	    }
	    
	    /// <summary>
	    /// Walks the Action children in order and returns how many had a child element, counting
	    /// kinds that were not handled. Nested foreach bodies pass through here with the same else
	    /// flag.
	    /// </summary>
	    private int BuildActions(XmlElement actions, bool elseAction)
	    {
	        int j = 0;
	        for (XmlElement actionElt = XmlUtilities.GetChildElement(actions, "Action"); actionElt != null; actionElt = XmlUtilities.GetNextSiblingElement(actionElt, "Action"))
	        {
	            XmlElement act = XmlUtilities.GetFirstChildElement(actionElt);
	            if(act != null)
	            {
		            switch(act.LocalName)
		            {
		                case "Path":
		                    BuildActionPath(actionElt, elseAction);
		                    break;
		                case "AttributeSetter":
		                    BuildActionSetter(actionElt, elseAction);
		                    break;
		                case "Foreach":
		                    BuildActionForeach(actionElt, elseAction);
		                    break;
		                default:
		                    break;
		            }
		            
		            j++;
		        }
	        }
	        return j;
	    }
	    
	    /// <summary>
	    /// Path variables are built before the action is added, and update actions are added after
	    /// it. Because AddUpdateObject appends, each update lands after the call that changed the
	    /// object.
	    /// </summary>
	    private void BuildActionPath(XmlElement action, bool elseAction)
	    {
	        XmlElement actChild = XmlUtilities.GetFirstChildElement(action);
	        
	        BuildPathVariables(actChild);
	        
	        CodeGeneratorContext.Action act = context.AddActionPath(action, elseAction);
	        
	        BuildActionUpdateStatements(actChild, act, elseAction);
	    }
	    
	    /// <summary>
	    /// Adds update actions for calls inside an action expression. Variables, parameters and
	    /// properties change nothing by themselves and produce nothing. For any other member, the
	    /// receiver is visited first, so updates for inner calls come earlier. If the member
	    /// resolves and is marked to update its object, the receiver is updated. The arguments are
	    /// visited last.
	    /// </summary>
	    private void BuildActionUpdateStatements(XmlElement actChild, CodeGeneratorContext.Action action, bool elseAction)
	    {
	        if(actChild != null && actChild.LocalName == "Path")
	        {
	            XmlElement member = XmlUtilities.GetChildElement(actChild, "Member");
	            if(member != null)
	            {
	                switch(member.GetAttribute("MemberType", ""))
	                {
	                    case "LocalVariable":
	                    case "Parameter":
	                    case "ParameterIn":
	                    case "ParameterOut":
	                    case "ParameterInOut":
	                    case "Property":
	                    case "ImplicitVariable":
	                    case "Variable":
	                        break;
	                    default:
	                        XmlElement target = XmlUtilities.GetChildElement(actChild, "Object");
	                        if(target != null)
	                        {
	                            BuildActionUpdateStatements(XmlUtilities.GetFirstChildElement(target), action, elseAction);
	                        }
	                    
	                        // Static members and members without the update mark add no update;
	                        // GetUpdateObjectState returns false for both.
	                        BomRuntimeMember runtimeMember = model.FindRuntimeMember(member.InnerText.Trim());
				            if (runtimeMember != null && GetUpdateObjectState(runtimeMember) == true)
				            {
				                // With no Object child, the receiver is the implicit instance of
				                // the member's declaring type, found through its simple binding.
				                if(target == null)
				                {
				                    CodeGeneratorContext.Condition simpleBinding = 
				                        context.GetSimpleBinding(runtimeMember.DeclaringType);
				                    AddUpdateObject(simpleBinding.identifier, elseAction);
				                }
				                else
				                {
				                    XmlElement updateTarget = XmlUtilities.GetFirstChildElement(target);
				                    if(updateTarget != null && updateTarget.LocalName == "Path")
				                    {
				                        XmlElement member2 = XmlUtilities.GetChildElement(updateTarget, "Member");
				                        if(member2 != null)
				                        {
							                switch(member2.GetAttribute("MemberType", ""))
							                {
							                    case "Property":
							                    case "LocalVariable":
							                        break;
							                    case "ImplicitVariable":
							                        CodeGeneratorContext.Condition simpleBinding = 
							                            context.GetSimpleBinding(
							                                    BomUtilities.FindReferencedType(model, member2.GetAttribute("Type", "")));
					                                 AddUpdateObject(simpleBinding.identifier, elseAction);
					                            break;
							                    // A parameter receiver updates the whole context
							                    // rather than one object.
							                    case "Parameter":
							                    case "ParameterIn":
							                    case "ParameterOut":
							                    case "ParameterInOut":
							                        AddUpdateContext(elseAction);
							                        break;
							                    case "Variable":
							                        AddUpdateObject(IrlUtilities.GetVariableIdentifier(member2), elseAction);
							                        break;
							                    default:
							                        // When the receiver is some other expression, it is
							                        // first bound to a fresh '?local_N' variable through
							                        // a variable action tied to this action, and that
							                        // variable is updated.
							                        string variable = MakeLocalVariableName();
							                        context.AddVariableAction(variable, target, action, elseAction);
							                        AddUpdateObject(variable, elseAction);
							                        break;
							                }
							            }
					                }
				                }
				            }
				            // Arguments are visited whether or not this call added an update,
				            // because nested calls in them may need their own.
				            for (XmlElement arg = XmlUtilities.GetChildElement(actChild, "Argument"); arg != null; arg = XmlUtilities.GetNextSiblingElement(arg, "Argument"))
				            {
				                BuildActionUpdateStatements(XmlUtilities.GetFirstChildElement(arg), action, elseAction);
				            }
					        break;
	                }
		        }
	        }
	    }

		/// <summary>
		/// Post-increment gives '?local_0' on the first call, then '?local_1', and so on.
		/// </summary>
		private string MakeLocalVariableName()
		{
			return "?local_" + localVariableCount++;
		}
	    
	    /// <summary>
	    /// Handles an attribute assignment. The value's variables are built and the setter action
	    /// added, then updates for calls in the value, then target variables and the update for the
	    /// assigned object. A setter with no AttributeTarget or no Member stops after the value's
	    /// updates.
	    /// </summary>
	    private void BuildActionSetter(XmlElement action, bool elseAction)
	    {
	        XmlElement setter = XmlUtilities.GetChildElement(action, "AttributeSetter");
	        XmlElement target = XmlUtilities.GetChildElement(setter, "AttributeTarget");
	        XmlElement value = XmlUtilities.GetChildElement(setter, "AttributeValue");
	        
	        if(value != null)
	        {
	            BuildArgumentVariables(value);
	        }
	        
	        CodeGeneratorContext.Action act = context.AddActionSetter(setter, elseAction);
	        
	        // With no AttributeValue, null is passed, and the update walk returns at once.
	        BuildActionUpdateStatements(value != null ? XmlUtilities.GetFirstChildElement(value) : null, act, elseAction);
	        
	        if(target == null)
	            return;
	        
	        XmlElement member = XmlUtilities.GetChildElement(target, "Member");
	        if(member == null)
	            return;
	        
	        BuildPathVariables(target);
	        
	        // Build condition if missing
	        switch(member.GetAttribute("MemberType", ""))
	        {
	            case "LocalVariable":
	            case "Variable":
	                // Assigning to a variable updates the object bound to that same identifier.
	                AddUpdateObject(IrlUtilities.GetVariableIdentifier(member), elseAction);
	                break;
	            case "Parameter":
	            case "ParameterIn":
	            case "ParameterOut":
	            case "ParameterInOut":
	                AddUpdateContext(elseAction);
	                break;
	            // Assigning Priority adds a priority condition only if none exists yet. Its value
	            // is the trimmed text of the Priority element under the rule's Properties in the
	            // given namespace, or "0" when that element is absent.
	            case "Property":
	                {
	                    string nm = member.InnerText.Trim();
	                    if(nm == "Priority" && !context.ContainsPriorityBinding())
	                    {
	                        XmlElement properties = XmlUtilities.GetChildElement(rule, "Properties");
	                        XmlElement prio = XmlUtilities.GetChildElement(properties, "Priority", "http://schemas.ilog.com/Rules/1.1/Properties");
	                        string priorityValue = prio != null ? prio.InnerText.Trim() : "0";
	                        ++prioCount;
	                        context.AddPriorityCondition("?var_Priority", priorityValue);
	                    }
	                    break;
	                }
	            default:
	                {
	                    BomRuntimeMember runtimeMember = this.model.FindRuntimeMember(member.InnerText.Trim());
				        if (runtimeMember == null)
				        {
				            break;
				        }
				        // An update is assumed unless the member is a property with a setter, in
				        // which case the setter's own update state decides.
				        bool updateObject = true;
				        if(((runtimeMember.MemberType & BomMemberTypes.Property) != 0) &&
				            ((BomProperty)runtimeMember).SetMethod != null)
				        {
				            updateObject = GetUpdateObjectState(((BomProperty)runtimeMember).SetMethod);
				        }
				        XmlElement target2 = XmlUtilities.GetChildElement(target, "Object");
	                    if(target2 == null)
	                    {
	                        // Static members have no receiver to update. For instance members, an
	                        // existing simple binding of the declaring type is reused; if there is
	                        // none, one is created.
	                        if(!runtimeMember.IsStatic)
	                        {
		                        CodeGeneratorContext.Condition simpleBinding = 
		                            context.GetSimpleBinding(runtimeMember.DeclaringType);
		                        if(simpleBinding != null)
		                        {
		                            if(updateObject)
		                                AddUpdateObject(simpleBinding.identifier, elseAction);
		                        }
		                        else
		                        {
		                            // For a declaring type named Customer this gives '?customer',
		                            // or '?customer0', '?customer1' when those are already bound.
		                            string varName = 
		                                this.MakeUniqueIdentifier(runtimeMember.DeclaringType);
		                            context.AddSimpleCondition(varName, 
		                                                       runtimeMember.DeclaringType, 
		                                                       null /*tests*/, 
		                                                       null /*inElement*/, 
		                                                       false);
		                            if(updateObject)
		                                AddUpdateObject(varName, elseAction);
		                        }
		                    }
	                    }
	                    else
	                    {
	                        if(updateObject)
	                        {
	                            // Updates needed by calls inside the receiver expression are only
	                            // added when this assignment updates its object.
	                            BuildActionUpdateStatements(XmlUtilities.GetFirstChildElement(target2), act, elseAction);
				            }
	                        XmlElement updateTarget = XmlUtilities.GetFirstChildElement(target2);
	                        if(updateTarget != null && updateTarget.LocalName == "Path")
	                        {
	                            XmlElement member2 = XmlUtilities.GetChildElement(updateTarget, "Member");
	                            if(member2 != null)
	                            {
						            switch(member2.GetAttribute("MemberType", ""))
						            {
						                case "Property":
						                case "LocalVariable":
						                    break;
						                case "ImplicitVariable":
					                        if(updateObject)
					                        {
						                        CodeGeneratorContext.Condition simpleBinding = 
						                            context.GetSimpleBinding(
						                                    BomUtilities.FindReferencedType(model, member2.GetAttribute("Type", "")));
					                            AddUpdateObject(simpleBinding.identifier, elseAction);
					                        }
						                    break;
						                case "Parameter":
						                case "ParameterIn":
						                case "ParameterOut":
						                case "ParameterInOut":
					                        if(updateObject)
					                        {
							                    AddUpdateContext(elseAction);
							                }
						                    break;
						                case "Variable":
					                        if(updateObject)
					                        {
						                        AddUpdateObject(IrlUtilities.GetVariableIdentifier(member2), elseAction);
						                    }
						                    break;
						                // The local variable action is added even when no update
						                // follows, so the receiver expression is still bound.
						                default:
					                        string variable = MakeLocalVariableName();
					                        context.AddVariableAction(variable, target2, act, elseAction);
					                        if(updateObject)
					                        {
					                            AddUpdateObject(variable, elseAction);
					                        }
						                    break;
						            }
						        }
	                        }
	                    }
	                    break;
	                }
	        }
	    }
	    
	    /// <summary>
	    /// With a Variable attribute, that name is the loop variable and a fresh '?local_N' fills
	    /// the second name. Without it, the fresh local is the loop variable and the second name
	    /// stays empty.
	    /// </summary>
	    private void BuildActionForeach(XmlElement action, bool elseAction)
	    {
	        XmlElement target = XmlUtilities.GetChildElement(action, "Foreach");
	        string varName;
	        string rName = "";
	        if(target.HasAttribute("Variable", ""))
	        {
	            varName = target.GetAttribute("Variable", "");
	            rName = MakeLocalVariableName();
	        }
	        else
	        {
	            varName = MakeLocalVariableName();
	        }
	        XmlElement collect = XmlUtilities.GetChildElement(target, "Target");
	        BomType type = GetTargetType(collect);
	        XmlElement inElement = GetInElement(collect);
	        // Start marker, nested actions and end marker go into the same action list in this
	        // order, so the body ends up between them.
	        context.AddStartForeach(varName, rName, target, type, inElement, elseAction);
	        
	        XmlElement actions = XmlUtilities.GetChildElement(target, "Actions");
	        BuildActions(actions, elseAction);
	        
	        context.AddEndForeach(elseAction);
	    }
	    
	    /// <summary>
	    /// Removes the first earlier UpdateObject for the same variable before appending a new one.
	    /// Updates added through here therefore keep one per variable, placed after the latest
	    /// action that needed it. Example: [A1, Update ?x, A2] becomes [A1, A2, Update ?x].
	    /// </summary>
	    private void AddUpdateObject(string varname, bool elseAction)
	    {
	        CodeGeneratorContext.ActionCollection actions = elseAction? context.ElseActions : context.Actions; 
	        
	        for(int i=0; i<actions.Count; i++)
	        {
	            CodeGeneratorContext.Action act = actions[i];
	            if((act.type == CodeGeneratorContext.ActionType.UpdateObject) && (act.variable == varname))
	            {
	                actions.RemoveAt(i);
	                break;
	            }
	        }
	        context.AddUpdateObjectAction(varname, elseAction);
	    }
	    
	    /// <summary>
	    /// Same de-duplication as AddUpdateObject, but for the single context update: any earlier
	    /// UpdateContext is moved to the end.
	    /// </summary>
	    private void AddUpdateContext(bool elseAction)
	    {
	        CodeGeneratorContext.ActionCollection actions = elseAction? context.ElseActions : context.Actions; 
	        
	        for(int i=0; i<actions.Count; i++)
	        {
	            CodeGeneratorContext.Action act = actions[i];
	            if(act.type == CodeGeneratorContext.ActionType.UpdateContext)
	            {
	                actions.RemoveAt(i);
	                break;
	            }
	        }
	        context.AddUpdateContextAction(elseAction);    
	    }
	    
	    /// <summary>
	    /// Lower-cases the first letter of the type name and adds a '?' prefix and a 'Collection'
	    /// suffix. A clash adds 0, then 1, and so on, for example '?itemCollection',
	    /// '?itemCollection0', '?itemCollection1'. The type name must be non-empty, because its
	    /// first character is read.
	    /// </summary>
	    private string MakeUniqueCollectIdentifier(BomType t)
	    {
	        string name = t.Name;
            name = "?" + char.ToLower(name[0]) + name.Substring(1) + "Collection";
            
            int count = 0;
            string identifier = name;
            while(context.ContainsBinding(identifier))
            {
                identifier = name + count++;
            }
            return identifier;
	    }
	    
	    /// <summary>
	    /// Same scheme as MakeUniqueCollectIdentifier without the suffix: type Order gives
	    /// '?order', then '?order0', '?order1' while those names are already bound.
	    /// </summary>
	    private string MakeUniqueIdentifier(BomType t)
	    {
	        string name = t.Name;
            name = "?" + char.ToLower(name[0]) + name.Substring(1);
            
            int count = 0;
            string identifier = name;
            while(context.ContainsBinding(identifier))
            {
                identifier = name + count++;
            }
            return identifier;    
	    }
	    
	    /// <summary>
	    /// Searches a subtree depth first. At a Path or RelationPath the search stops and hands the
	    /// element to BuildPathVariables, which visits that path's Object and Argument children
	    /// itself.
	    /// </summary>
	    private void BuildImplicitVariablesTypePatterns(XmlElement root)
	    {
            string localName = root.LocalName;
	        if(localName == "Path" || localName == "RelationPath")
	        {
	            BuildPathVariables(root);
	        }
	        else
	        {
	            for (XmlElement elt = XmlUtilities.GetFirstChildElement(root); elt != null; elt = XmlUtilities.GetNextSiblingElement(elt))
	            {
	                BuildImplicitVariablesTypePatterns(elt);
	            }
	        }
	    }
	    
	    /// <summary>
	    /// Makes sure each variable a path relies on is bound, dispatching on the MemberType
	    /// attribute of its Member child. A path with no Member does nothing.
	    /// </summary>
	    private void BuildPathVariables(XmlElement path)
	    {
	        XmlElement member = XmlUtilities.GetChildElement(path, "Member");
	        if(member == null)
	            return;
	            
	        switch(member.GetAttribute("MemberType", ""))
	        {
	        case "ImplicitVariable":
	            // An implicit variable with no text at all is anonymous and shares one condition
	            // per type. The text is not trimmed, so whitespace-only text takes the named
	            // branch.
	            if(member.InnerText == string.Empty)
	            {
                    BomType t = BomUtilities.FindReferencedType(model, member.GetAttribute("Type", ""));
                    BuildImplicitVariable(t, IsInBindingOrSpecialCondition(path));
	            }
	            else
	            {
			        // A named implicit variable is added as a simple condition of its Type
			        // attribute's type, but only once per identifier.
			        string id = IrlUtilities.GetVariableIdentifier(member);
			        if(!context.ContainsBinding(id))
			        {
				        context.AddSimpleCondition(id, 
				                                   BomUtilities.FindReferencedType(model, member.GetAttribute("Type", "")),
				                                   null /*tests*/, 
				                                   null /*inElement*/, 
				                                   IsInBindingOrSpecialCondition(member));
				    }
	            }
	            break;
	        case "Property":
	            {
	                string nm = member.InnerText.Trim();
	                // Same priority default as in BuildActionSetter. The increment makes a later
	                // PropertySetter '?Priority' binding take a numbered identifier.
	                if(nm == "Priority" && !context.ContainsPriorityBinding())
	                {
	                    XmlElement properties = XmlUtilities.GetChildElement(rule, "Properties");
	                    XmlElement prio = XmlUtilities.GetChildElement(properties, "Priority", "http://schemas.ilog.com/Rules/1.1/Properties");
	                    string priorityValue = prio != null ? prio.InnerText.Trim() : "0";
                        ++prioCount;
                        context.AddPriorityCondition("?var_Priority", priorityValue);
	                    break;
	                }
	                break;
	            }
	        default:
	            {
	                BomRuntimeMember runtimeMember = model.FindRuntimeMember(member.InnerText.Trim());
	                if(runtimeMember != null)
	                {
	                    // The receiver comes from the Object child when present. A non-static
	                    // member without one needs an implicit instance of its declaring type.
	                    // Static members need neither.
	                    XmlElement obj = XmlUtilities.GetChildElement(path, "Object");
	                    if(obj != null)
	                        BuildArgumentVariables(obj);
	                    else if(!runtimeMember.IsStatic)
	                    {
	                        BuildImplicitVariable(runtimeMember.DeclaringType,
	                                              IsInBindingOrSpecialCondition(path));
	                    }
	                    // Each Argument child is scanned for paths that need variables of their
	                    // own.
	                    for(XmlElement arg = XmlUtilities.GetChildElement(path, "Argument"); arg != null; arg = XmlUtilities.GetNextSiblingElement(arg, "Argument"))
	                    {
	                        BuildArgumentVariables(arg);
	                    }
	                }
	                break;
	            }
	        case "Variable":
	        case "LocalVariable":
	        case "Parameter":
	        case "ParameterIn":
	        case "ParameterOut":
	        case "ParameterInOut":
	            break;
            }
	    }
	    
	    /// <summary>
	    /// Literal values need no variables, and paths are handed to BuildPathVariables. For an
	    /// argument list, the walk starts at the first ArgumentListItem and then takes every
	    /// following sibling element, whatever its name.
	    /// </summary>
	    private void BuildArgumentVariables(XmlElement arg)
	    {
	        XmlElement child = XmlUtilities.GetFirstChildElement(arg);
	        if(child == null)
        	    return;

            string localName = child.LocalName;
            switch(localName)
            {
                case "Value":
                    break;
                case "Path":
                    BuildPathVariables(child);
                    break;
                case "ArgumentList":
                    for (XmlElement next = XmlUtilities.GetChildElement(child, "ArgumentListItem"); next != null; next = XmlUtilities.GetNextSiblingElement(next))
                    {
                        BuildArgumentVariables(next);
                    }
                    break;
                default:
                    // Invalid path
                    break;
            }
	    }
	    
	    /// <summary>
	    /// Adds an anonymous simple condition for a type, unless any Simple condition already has
	    /// that pattern type (compared with ==). Matching bindings of the type are added first, so
	    /// the conditions it depends on come before its own.
	    /// </summary>
	    private void BuildImplicitVariable(BomType t, bool prepend)
	    {
	        foreach(CodeGeneratorContext.Condition cond in context.Conditions)
	        {
	            if(cond.type == CodeGeneratorContext.ConditionType.Simple && 
	               cond.patternType == t)
	                return;
	        }
	        
	        BuildMatchingBindings(t);
	        
	        string name = MakeUniqueIdentifier(t);
	        context.AddSimpleCondition(name, t, null /*tests*/, null /*inElement*/, prepend);
	    }
	    
	    /// <summary>
	    /// Adds implicit variables for the types a type's matching declares. A From clause's
	    /// bindings are used alone; otherwise the In clause's bindings are used, and the search
	    /// goes on up the base type chain. A type with no matching, or with neither clause, adds
	    /// nothing.
	    /// </summary>
	    private void BuildMatchingBindings(BomType t)
	    {
	        BomTypeMatching matching = t.GetMatching();
	        if(matching == null)
	        {
	            return;
	        }
	        BomTypeMatching.FromStatement fromClause = matching.From;
	        if(fromClause != null)
	        {
	            foreach(BomType type in fromClause.Bindings)
	            {
	                BuildImplicitVariable(type, false);
	            }
	        }
	        else
	        {
	            BomTypeMatching.InStatement outClause = matching.In;
	            if(outClause != null)
	            {
	                foreach(BomType type in outClause.Bindings)
	                {
	                    BuildImplicitVariable(type, false);
	                }
	                
	                BomType superType = t.BaseType;
	                if(superType != (BomType)null)
	                {
	                    BuildMatchingBindings(superType);
	                }
	            }
	        }
	    }
	    
		/// <summary>
		/// Static members never update an object. For instance members, BomMemberProperties
		/// decides.
		/// </summary>
		private static bool GetUpdateObjectState(BomRuntimeMember member)
		{
		    return member.IsStatic == false && 
		           BomMemberProperties.GetUpdateObjectState(member);
		}
		
		/// <summary>
		/// Returns false for every element, so each prepend flag passed from it is false.
		/// </summary>
		private bool IsInBindingOrSpecialCondition(XmlElement elt)
		{
		    return false;
		}
	}
}
