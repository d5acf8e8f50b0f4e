using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom.Generator
{
	/// <summary>
	/// The policies that decide which sentence categories a member gets. A category is given when
	/// it has policies and all of them accept; the base policies say which members can have each
	/// category at all, and no member gets an operator sentence unless a policy is added for it.
	/// The member properties the policies read are "attribute", "boolean", "void", "writable" and
	/// "multiple", all bool.
	/// </summary>
	public class IlrSentenceCategoryManager
	{
		private static IlrSentenceCategoryManager _instance;

		private readonly Hashtable _policies = new Hashtable();

		public IlrSentenceCategoryManager()
		{
			Initializes();
		}

		public static IlrSentenceCategoryManager GetInstance()
		{
			if (_instance == null)
				_instance = new IlrSentenceCategoryManager();
			return _instance;
		}

		public static void SetInstance(IlrSentenceCategoryManager manager)
		{
			_instance = manager;
		}

		/// <summary>Installs the base policies.</summary>
		protected virtual void Initializes()
		{
			AddSentenceCategoryPolicy(IlrSentenceCategory.NAVIGATION_LITERAL,
				new Policy((m, c, p) => Selected(c, p, false) && !Is(p, "void") && !Is(p, "boolean")));
			AddSentenceCategoryPolicy(IlrSentenceCategory.PREDICATE_LITERAL,
				new Policy((m, c, p) => Selected(c, p, false) && Is(p, "boolean")));
			AddSentenceCategoryPolicy(IlrSentenceCategory.ACTION_LITERAL,
				new Policy((m, c, p) => Is(p, "attribute") ? Selected(c, p, true) && Is(p, "writable") : Selected(c, p, false) && Is(p, "void")));
			Policy collection = new Policy((m, c, p) => Is(p, "attribute") && Selected(c, p, true) && Is(p, "writable") && Is(p, "multiple"));
			AddSentenceCategoryPolicy(IlrSentenceCategory.COLLECTION_ADD_LITERAL, collection);
			AddSentenceCategoryPolicy(IlrSentenceCategory.COLLECTION_REMOVE_LITERAL, collection);
		}

		public void AddSentenceCategoryPolicy(IlrSentenceCategory category, IlrSentenceCategoryPolicy policy)
		{
			ArrayList list = (ArrayList)_policies[category];
			if (list == null)
				_policies[category] = list = new ArrayList();
			list.Add(policy);
		}

		public bool Accept(IlrSentenceCategory category, IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
		{
			ArrayList list = (ArrayList)_policies[category];
			if (list == null)
				return false;
			foreach (IlrSentenceCategoryPolicy policy in list)
			{
				if (!policy.Accept(member, config, props))
					return false;
			}
			return true;
		}

		/// <summary>Attributes follow the getter or setter selection, methods the others selection.</summary>
		private static bool Selected(IlrVocabularyGeneratorConfiguration config, IDictionary props, bool setter)
		{
			if (!Is(props, "attribute"))
				return config.IsOthersSelected();
			return setter ? config.IsSetterSelected() : config.IsGetterSelected();
		}

		private static bool Is(IDictionary props, string key)
		{
			return props[key] is bool && (bool)props[key];
		}

		private class Policy : IlrSentenceCategoryPolicy
		{
			private readonly Func<IlrMember, IlrVocabularyGeneratorConfiguration, IDictionary, bool> _accept;

			public Policy(Func<IlrMember, IlrVocabularyGeneratorConfiguration, IDictionary, bool> accept)
			{
				_accept = accept;
			}

			public bool Accept(IlrMember member, IlrVocabularyGeneratorConfiguration config, IDictionary props)
			{
				return _accept(member, config, props);
			}
		}
	}
}
