using System.Collections;
using System.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Vocabulary.Classic;
using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary.Model.Bom.Generator
{
	/// <summary>
	/// Fills a BOM vocabulary from its object model, leaving out generic classes and members
	/// over type variables. Each selected class gets a concept; each member a fact type whose
	/// roles are the object (role 0), the parameters or the value (roles 1...), with the sentences
	/// that the sentence category manager accepts; static fields of a class's own type and
	/// enumerated values get concept instances. Elements are decorated by the default
	/// <see cref="IlrVocabularyBOMDecoratorRegistry"/>.
	/// </summary>
	public class IlrVocabularyGeneratorNoGenerics
	{
		private readonly IlrBOMVocabularyImpl _vocabulary;
		private readonly IlrObjectModel _objectModel;
		private readonly IlrVocabularyGeneratorConfiguration _config;
		private bool _alternateAsTemplate;

		public IlrVocabularyGeneratorNoGenerics(IlrVocabulary vocabulary, IlrObjectModel objectModel, IlrVocabularyGeneratorConfiguration config)
		{
			// The vocabulary must be an IlrBOMVocabularyImpl, or this cast throws.
			_vocabulary = (IlrBOMVocabularyImpl)vocabulary;
			_objectModel = objectModel;
			_config = config;
		}

		/// <summary>Whether the "alternate" texts of the object model give the sentence templates.</summary>
		public void ConsiderAlternateAsBOMTemplate(bool consider)
		{
			_alternateAsTemplate = consider;
		}

		public void FillVocabulary()
		{
			// All concepts are added before any fact type, so roles can find the concepts of their
			// types.
			ArrayList classes = new ArrayList();
			IIterator it = _objectModel.AllClasses();
			while (it.HasNext())
			{
				IlrClass cl = (IlrClass)it.Next();
				if (Accepts(cl))
				{
					classes.Add(cl);
					AddConcept(cl);
				}
			}
			foreach (IlrClass cl in classes)
			{
				// A null attribute or method list is treated as empty.
				foreach (IlrAttribute attribute in cl.GetAttributes() ?? new ArrayList())
				{
					if (!attribute.IsVisible() || !AcceptsType(attribute.GetAttributeType()))
						continue;
					// A static field of an enum or of its own class is an instance, not a fact
					// type. It is dropped entirely when instances are not selected.
					if (attribute.IsStatic() && (cl.IsEnum() || attribute.GetAttributeType() == cl))
					{
						if (_config.IsInstancesSelected())
							AddInstance(cl, attribute);
					}
					else
						AddFactType(attribute, attribute.GetAttributeType(), new IlrParameter[0], true, !attribute.IsReadonly() && !attribute.IsFinal());
				}
				foreach (IlrMethod method in cl.GetMethods() ?? new ArrayList())
				{
					if (method.IsVisible() && AcceptsType(method.GetReturnType()) && AcceptsParameters(method))
					{
						IList parameters = method.GetParameters();
						// Copied into an array because AddFactType takes one.
						IlrParameter[] array = new IlrParameter[parameters.Count];
						parameters.CopyTo(array, 0);
						AddFactType(method, method.GetReturnType(), array, false, false);
					}
				}
			}
		}

		private bool Accepts(IlrClass cl)
		{
			// Generic classes and arrays never get a concept. The configuration decides the rest.
			return cl.GetGenericInfo() == null && !cl.IsArray() && _config.VerbalizeClass(cl);
		}

		private static bool AcceptsType(IlrType type)
		{
			// Generic classes are rejected as member and parameter types too.
			return type != null && !type.IsTypeVariable() && !type.IsWildcardType() && !(type is IlrClass && ((IlrClass)type).GetGenericInfo() != null);
		}

		private static bool AcceptsParameters(IlrMethod method)
		{
			foreach (IlrParameter p in method.GetParameters())
			{
				if (!AcceptsType(p.GetParameterType()))
					return false;
			}
			return true;
		}

		private void AddConcept(IlrClass cl)
		{
			string id = IlrBOMVocabularyHelper.GetConceptIdentifier(cl);
			string label = Alternate(cl) ?? Words(cl.GetName());
			IlrConceptImpl concept = new IlrConceptImpl(_vocabulary, id, label);
			AddParents(concept, cl);
			Decorate(concept, cl);
			_vocabulary.AddConcept(concept);
		}

		/// <summary>A superclass that gets no concept passes its own parents on.</summary>
		private void AddParents(IlrConceptImpl concept, IlrClass cl)
		{
			IList supers = cl.GetSuperclasses();
			if (supers == null)
				return;
			foreach (IlrClass super in supers)
			{
				// For C : B : A with B rejected, C gets A as its parent.
				if (Accepts(super))
					concept.AddParentConceptIdentifier(IlrBOMVocabularyHelper.GetConceptIdentifier(super));
				else
					AddParents(concept, super);
			}
		}

		private void AddInstance(IlrClass cl, IlrAttribute attribute)
		{
			string conceptId = IlrBOMVocabularyHelper.GetConceptIdentifier(cl);
			string label = Alternate(attribute) ?? Words(attribute.GetName());
			// The instance ID is the concept ID, a "/", then the field name.
			IlrConceptInstanceImpl instance = new IlrConceptInstanceImpl(_vocabulary, conceptId + "/" + attribute.GetName(), label, conceptId);
			Decorate(instance, attribute);
			_vocabulary.AddConceptInstance(instance);
		}

		private void AddFactType(IlrMember member, IlrType valueType, IlrParameter[] parameters, bool attribute, bool writable)
		{
			IlrClass holder = member.GetDeclaringClass();
			string id = IlrBOMVocabularyHelper.GetFactTypeIdentifier(member);
			IlrFactTypeImpl factType = new IlrFactTypeImpl(_vocabulary, id, Words(member.GetName()));
			// Role 0 is always the holder with single cardinality, static members included.
			factType.AddRole(Words(holder.GetName()), IlrBOMVocabularyHelper.GetConceptIdentifier(holder), IlrCardinality.SINGLE_LITERAL);
			foreach (IlrParameter p in parameters)
				AddRole(factType, p.GetName(), p.GetParameterType(), p.GetParameterDomain());
			// Void is recognized by identity or by name.
			bool isVoid = valueType == _objectModel.GetVoidType() || valueType.GetName() == "void";
			bool isBoolean = IsBoolean(valueType);
			bool multiple = false;
			if (!isVoid)
				multiple = AddRole(factType, Words(member.GetName()), valueType, member.GetDomain()) == IlrCardinality.MULTIPLE_LITERAL;

			Hashtable props = new Hashtable();
			props["attribute"] = attribute;
			props["boolean"] = isBoolean;
			props["void"] = isVoid;
			props["writable"] = writable;
			props["multiple"] = multiple;
			string template = Template(member, parameters.Length, attribute, isVoid, isBoolean);
			// The value placeholder follows the holder {0} and the parameters {1}...{n}: with two
			// parameters it is {3}.
			int value = parameters.Length + 1;
			IlrSentenceCategoryManager manager = IlrSentenceCategoryManager.GetInstance();
			foreach (IlrSentenceCategory category in IlrSentenceCategory.VALUES)
			{
				if (!manager.Accept(category, member, _config, props))
					continue;
				string text = template;
				// Attribute actions: a boolean gives "make it {n} that ...", any other type gives
				// "set ... to {n}".
				if (category == IlrSentenceCategory.ACTION_LITERAL && attribute)
					text = isBoolean ? "make it {" + value + "} that " + template : "set " + template + " to {" + value + "}";
				else if (category == IlrSentenceCategory.COLLECTION_ADD_LITERAL)
					text = "add {" + value + "} to " + template;
				else if (category == IlrSentenceCategory.COLLECTION_REMOVE_LITERAL)
					text = "remove {" + value + "} from " + template;
				factType.AddSentence(category, text);
			}
			// A member with no accepted sentence is neither decorated nor added.
			if (factType.GetSentences().Count == 0)
				return;
			Decorate(factType, member);
			_vocabulary.AddFactType(factType, member);
		}

		/// <summary>
		/// Adds a role for a type; arrays and collections (or a collection domain) give a multiple
		/// role on their element type.
		/// </summary>
		private IlrCardinality AddRole(IlrFactTypeImpl factType, string label, IlrType type, IlrDomain domain)
		{
			IlrCardinality cardinality = IlrCardinality.SINGLE_LITERAL;
			// A collection domain takes precedence over the declared type.
			if (domain is IlrCollectionDomain && ((IlrCollectionDomain)domain).GetElementType() != null)
			{
				type = ((IlrCollectionDomain)domain).GetElementType();
				cardinality = IlrCardinality.MULTIPLE_LITERAL;
			}
			else if (IlrBOMVocabularyHelper.IsCollection(_objectModel, type))
			{
				cardinality = IlrCardinality.MULTIPLE_LITERAL;
				// A non-array collection gets the object class as its element type.
				type = type.IsArray() ? type.GetComponentType() : _objectModel.GetObjectClass();
			}
			string conceptId = BomConceptIdentifier(type);
			factType.AddRole(label, conceptId, cardinality);
			return cardinality;
		}

		private string BomConceptIdentifier(IlrType type)
		{
			string id = IlrBOMVocabularyHelper.GetConceptIdentifier(type);
			// The mapping is tried only when the ID has no concept. It is used only when the
			// mapped concept exists; otherwise the unmapped ID is kept.
			if (_vocabulary.GetConcept(id) == null)
			{
				string mapped = IlrBOMVocabularyMapping.GetMapping(type).GetMappedConceptIdentifier(id);
				if (mapped != null && _vocabulary.GetConcept(mapped) != null)
					return mapped;
			}
			return id;
		}

		/// <summary>
		/// The base template of a member: its "alternate" text when it is taken as template, its
		/// "verbalization.subject" for an attribute, else one made from its name.
		/// </summary>
		private string Template(IlrMember member, int parameterCount, bool attribute, bool isVoid, bool isBoolean)
		{
			string alternate = Alternate(member);
			// An alternate text overrides every rule below.
			if (alternate != null)
				return IlrLegacyAlternateProcessor.ToTemplate(alternate);
			string words = Words(member.GetName());
			string subject = member.GetPropertyValue("verbalization.subject") as string;
			if (subject != null)
				words = subject.StartsWith("the ") ? subject.Substring(4) : subject;
			// Static members have no {0} holder placeholder.
			string holder = member.IsStatic() ? "" : "{0}";
			StringBuilder sb = new StringBuilder();
			// A boolean setter: set_Minor gives "make it {1} that {0} is minor".
			if (isVoid && parameterCount == 1 && member.GetName().StartsWith("set_") && IsBoolean(((IlrParameter)((IlrMethod)member).GetParameters()[0]).GetParameterType()))
				return "make it {1} that " + holder + (holder.Length > 0 ? " " : "") + (words.StartsWith("is ") ? words : "is " + words);
			// Any other setter: set_Age gives "set the age of {0} to {1}".
			if (isVoid && parameterCount == 1 && member.GetName().StartsWith("set_"))
				return "set the " + words + (holder.Length > 0 ? " of " + holder : "") + " to {1}";
			if (isBoolean)
				sb.Append(holder).Append(holder.Length > 0 ? " " : "").Append(words.StartsWith("is ") || attribute == false && !member.GetName().StartsWith("get_") ? words : "is " + words);
			else if (isVoid)
				sb.Append(words).Append(holder.Length > 0 ? " " + holder : "");
			else
				sb.Append("the ").Append(words).Append(holder.Length > 0 ? " of " + holder : "");
			// Parameters are appended as " with {1}, {2}".
			for (int i = 1; i <= parameterCount; i++)
				sb.Append(i == 1 ? " with " : ", ").Append('{').Append(i).Append('}');
			return sb.ToString();
		}

		private string Alternate(IlrModelElement element)
		{
			string alternate = _alternateAsTemplate ? element.GetPropertyValue("alternate") as string : null;
			// An empty alternate counts as none. Alternates are ignored unless
			// ConsiderAlternateAsBOMTemplate(true) was called.
			return string.IsNullOrEmpty(alternate) ? null : alternate;
		}

		private static bool IsBoolean(IlrType type)
		{
			string name = type.GetFullyQualifiedName();
			// Covers both the Java and the .NET boolean names.
			return name == "ilog.rules.brl.Boolean" || name == "boolean" || name == "bool" || name == "System.Boolean";
		}

		private void Decorate(IlrVocabularyElement element, IlrModelElement modelElement)
		{
			IlrVocabularyBOMDecoratorRegistry.GetDefault().Decorate(element, modelElement);
			_vocabulary.GetController().GetCategoryManager().GetCategories(element);
		}

		/// <summary>
		/// The words of a name in lower case, accessor prefixes dropped: "CreditCard" gives
		/// "credit card", "get_Age" gives "age", "isMinor" gives "is minor".
		/// </summary>
		public static string Words(string name)
		{
			if (name.StartsWith("get_") || name.StartsWith("set_"))
				name = name.Substring(4);
			else if (name.Length > 3 && (name.StartsWith("get") || name.StartsWith("set")) && char.IsUpper(name[3]))
				name = name.Substring(3);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (c == '_')
				{
					sb.Append(' ');
					continue;
				}
				// A space goes before a capital that ends a lower-case run or starts a word after
				// an acronym: "XMLParser" gives "xml parser".
				if (char.IsUpper(c) && i > 0 && (char.IsLower(name[i - 1]) || i + 1 < name.Length && char.IsLower(name[i + 1])) && name[i - 1] != '_')
					sb.Append(' ');
				sb.Append(char.ToLowerInvariant(c));
			}
			// Trim drops the space left by a leading underscore: "_id" gives "id".
			return sb.ToString().Trim();
		}
	}
}
