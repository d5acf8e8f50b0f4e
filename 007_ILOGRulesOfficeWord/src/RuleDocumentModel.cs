/*
 * Ties rule artifacts from the base RuleModel to the content controls of the Word document owned
 * by RuleDocumentManager. It keeps a list of owned (non-external) artifacts in document order:
 * rebuilt whole on a Refresh change, otherwise updated one element at a time as artifacts are
 * added or removed, and queried through GetArtifactPosition. OnDocumentDataLoaded caches the
 * concrete BRL rule and ruleflow types sorted by display name. New artifacts get default
 * properties taken first from the DefaultProperties dictionary, then from the document store, the
 * existing artifacts and the Word application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Utilities;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word
{
	/// <summary>
	/// Implements core rule model for the Rules for Microsoft Office Word add-in.
	/// </summary>
	/// 
	/// <since>7.1</since>
	public class RuleDocumentModel : RuleModel
	{
		readonly RuleDocumentManager _documentManager;
		/// <summary>
		/// Overrides read by CreateDefaultProperties under the keys "Package", "Name" and
		/// "Categories"; a null Package or Name value falls through to the computed default.
		/// </summary>
		readonly IDictionary _defaultProperties;
		#region Sorting rules

		/// <summary>
		/// Orders artifacts by where their Word ranges sit in the document; artifacts without a
		/// range sort after those that have one.
		/// </summary>
		class RulePositionComparer : IComparer<RuleDocumentArtifact>
		{
			public static readonly RulePositionComparer Instance = new RulePositionComparer();

			public int Compare(RuleDocumentArtifact rule1, RuleDocumentArtifact rule2)
			{
				// Trivial case check.
				if (rule1 == rule2)
					return 0;

				// Get rule ranges.
				Range range1 = rule1.Range;
				Range range2 = rule2.Range;
				// Example: range1 null and range2 set gives range1 != null false, so 1 is returned
				// and the range-less artifact goes later.
				if (range1 == null || range2 == null)
				{
					if (range1 != range2)
						return range1 != null ? -1 : 1;
					return 0;
				}

				// An artifact whose range ends at or after the other's start is placed after it,
				// so 0 only comes from the same reference or two null ranges.
				if (range1.End >= range2.Start)
				{
					return 1;
				}

				return -1;
			}
		}

		/// <summary>
		/// Holds owned artifacts only, kept in comparer order by OnModelChanged.
		/// </summary>
		readonly List<RuleDocumentArtifact> _sortedArtifacts;
		/// <summary>
		/// Both type arrays stay null until OnDocumentDataLoaded runs.
		/// </summary>
		ILOG.Rules.Model.RuleArtifactType[] _brlTypes;
		ILOG.Rules.Model.RuleArtifactType[] _ruleflowTypes;

		/// <summary>
		/// Returns a view of sorted artifacts.
		/// </summary>
		public IList<RuleDocumentArtifact> SortedArtifacts
		{
			get { return _sortedArtifacts; }
		}

		public RuleArtifactType[] BrlTypes
		{
			get { return _brlTypes; }
		}

		public RuleArtifactType[] RuleflowTypes
		{
			get { return _ruleflowTypes; }
		}

		/// <summary>
		/// Returns the position of the rule in the various documents.
		/// </summary>
		/// <param name="artifact">The artifact.</param>
		public int GetArtifactPosition(RuleDocumentArtifact artifact)
		{
			// Follows List.BinarySearch: the index when found, otherwise the bitwise complement of
			// the insertion point; it depends on _sortedArtifacts already being in comparer order.
			return _sortedArtifacts.BinarySearch(artifact, RulePositionComparer.Instance);
		}
		#endregion

		public RuleDocumentModel(RuleDocumentManager documentManager)
			: base(documentManager, new RuleDocumentModelDefinition())
		{
			_documentManager = documentManager;
			_defaultProperties = new Hashtable();

			_sortedArtifacts = new List<RuleDocumentArtifact>();

			AutoTrimEmptyPackages = false;
		}

		public RuleDocumentManager DocumentManager
		{
			get { return _documentManager; }
		}

		internal bool InUndoRedo { get; set; }

		public RuleDocumentArtifact GetRuleArtifactForControl(ContentControl control)
		{
			Guid ruleId;
			// Only top-level rule or ruleflow controls yield an id to look up; any other control
			// returns null.
			if (WordAddInUtilities.IsTopLevelRuleControl(control, out ruleId) || WordAddInUtilities.IsTopLevelRuleflowControl(control, out ruleId))
			{
				return (RuleDocumentArtifact)AllArtifacts[ruleId];
			}
			return null;
		}

		public IEnumerable<RuleDocumentArtifact> SelectRuleflows()
		{
			return _documentManager.DocumentModel.SelectArtifacts(RuleArtifactType.Ruleflow, true).Cast<RuleDocumentArtifact>();
		}

		public IEnumerable<RuleDocumentArtifact> SelectOwnedArtifacts()
		{
			// External references are left out, the same set that _sortedArtifacts holds.
			return _documentManager.DocumentModel.AllArtifacts.Where(artifact => !artifact.IsExternalRef).
				Cast<RuleDocumentArtifact>();
		}

		internal void OnDocumentDataLoaded()
		{
			// Scan all types in the preferred order.
			List<RuleArtifactType> brlTypes = new List<RuleArtifactType>(ModelDefinition.ArtifactTypes.
					Where(type => type.IsA(RuleArtifactType.BrlRule) && !type.IsAbstract));
			// Concrete subtypes of BrlRule, ordered by display name with the culture-sensitive
			// String.CompareTo.
			brlTypes.Sort(delegate(RuleArtifactType t1, RuleArtifactType t2)
			{
				return t1.DisplayName.CompareTo(t2.DisplayName);
			});
			_brlTypes = brlTypes.ToArray();

			// Scan all types in the preferred order.
			List<RuleArtifactType> ruleflowTypes = new List<RuleArtifactType>(ModelDefinition.ArtifactTypes.
					Where(type => type.IsA(RuleArtifactType.Ruleflow) && !type.IsAbstract));
			ruleflowTypes.Sort(delegate(RuleArtifactType t1, RuleArtifactType t2)
			{
				return t1.DisplayName.CompareTo(t2.DisplayName);
			});
			_ruleflowTypes = ruleflowTypes.ToArray();
		}

		protected override RuleArtifact CreateRuleArtifact(RuleArtifactType type, RuleProperties properties)
		{
			return new RuleDocumentArtifact(type, properties);
		}

		public override RuleProperties
			CreateDefaultProperties(string namespaceUri, string sourcePath)
		{
			RuleProperties properties = base.CreateDefaultProperties(namespaceUri, sourcePath);

			DateTime time = DateTime.Now;

			string packageName = null;
			if (_defaultProperties.Contains("Package"))
				packageName = (string)_defaultProperties["Package"];
			// Package fallback order: DefaultProperties, then the store's DefaultPackage, then the
			// first non-null package among the artifacts in document order; it stays null if none
			// has one.
			if (packageName == null)
			{
				packageName = DocumentManager.DocumentStore.DefaultPackage
					 ?? SortedArtifacts.Select(artifact => artifact.PackageName).Where(s => s != null).FirstOrDefault();
			}

			string name = null;
			if (_defaultProperties.Contains("Name"))
				name = (string)_defaultProperties["Name"];
			if (name == null)
			{
				// A namespace URI with no matching artifact type falls back to BalRule when the
				// unique name is generated.
				RuleArtifactType type = ModelDefinition.GetArtifactType(namespaceUri)
					?? RuleArtifactType.BalRule;
				name = RuleModelHelper.GenerateUniqueRuleName(this, type, packageName, null, false, DocumentManager.DocumentStore.RuleCulture);
			}

			properties["Name"] = name;

			properties["Package"] = packageName;

			// Categories default to the single value "Any" when no override is given.
			properties["Categories"] =
					_defaultProperties.Contains("Categories") ? _defaultProperties["Categories"] : new string[] { "Any" };

			properties["Author"] = DocumentManager.Application.UserName;

			properties["LastModificationAuthor"] = DocumentManager.Application.UserName;

			// Creation and modification dates share one DateTime.Now reading, so they start out
			// equal.
			properties["CreationDate"] = time;

			properties["LastModificationDate"] = time;

			properties["Locale"] = DocumentManager.DocumentStore.RuleCulture;

			return properties;
		}

		public IDictionary DefaultProperties
		{
			get { return _defaultProperties; }
		}

		protected override void OnElementPropertyChanged(RuleModelElement element, string propertyName, object oldValue)
		{
			base.OnElementPropertyChanged(element, propertyName, oldValue);

			RuleDocumentArtifact artifact = element as RuleDocumentArtifact;
			// Only a change to the built-in Categories property makes the rule re-parse; other
			// property changes pass through to the base only.
			if (artifact != null && propertyName == RuleArtifact.GetBuiltInPropertyQName("Categories"))
			{
				// Re-parse this rule.
				DocumentManager.Parser.ParseRule(artifact, true, true);
			}
		}

		protected override void OnModelChanged(RuleModelChangedEventArgs e)
		{
			// A refresh binds artifacts to their controls first, then refills and sorts the list
			// from scratch; an empty model just leaves it cleared.
			if (e.Action == RuleModelChangeAction.Refresh)
			{
				InitArtifactControls();
				_sortedArtifacts.Clear();
				if (AllArtifacts.Count > 0)
				{
					_sortedArtifacts.AddRange(SelectOwnedArtifacts());
					_sortedArtifacts.Sort(RulePositionComparer.Instance);
				}
			}
			else
			{
				RuleDocumentArtifact artifact = e.Element as RuleDocumentArtifact;
				if (artifact != null && !artifact.IsExternalRef)
				{
					if (e.Action == RuleModelChangeAction.ElementAdded)
					{
						// Example: BinarySearch returning -3 means insertion point 2, so -(-3) - 1
						// = 2; a non-negative result inserts at that index.
						int index = _sortedArtifacts.BinarySearch(artifact, RulePositionComparer.Instance);
						if (index < 0)
							_sortedArtifacts.Insert(-index - 1, artifact);
						else
							_sortedArtifacts.Insert(index, artifact);
					}
					else if (e.Action == RuleModelChangeAction.ElementRemoved)
					{
						_sortedArtifacts.Remove(artifact);
					}
				}
			}

			// The base is notified only after the sorted list has been updated.
			base.OnModelChanged(e);
		}

		private void InitArtifactControls()
		{
			// Walks every content control in the document; nodes whose tag names an artifact
			// present in AllArtifacts get their controls bound.
			ContentControlHierarchy ch = ContentControlHierarchy.CreateHierarchy(_documentManager.Document);

			Guid artifactId = Guid.Empty;
			foreach (ContentControlNode node in ch)
			{
				if (WordDocumentUtilities.IsRuleArtifactTag(node.ControlTag, ref artifactId))
				{
					RuleDocumentArtifact artifact = (RuleDocumentArtifact)AllArtifacts[artifactId];
					if (artifact != null)
					{
						ILOG.Rules.Collections.Generic.TreeEnumerable<ContentControlNode> subtree =
							new ILOG.Rules.Collections.Generic.TreeEnumerable<ContentControlNode>(node,
								delegate(ContentControlNode n) { return n.Children; });

						// Find a control below the rule control designated to store the rule body or ruleflow diagram.
						ContentControlNode brlText = subtree.FirstOrDefault(delegate(ContentControlNode n)
						{
							// BRL rules look for a rule body tag, every other artifact type for a
							// ruleflow diagram tag.
							return artifact.IsA(RuleArtifactType.BrlRule) ? WordDocumentUtilities.IsRuleBodyTag(n.ControlTag) : WordDocumentUtilities.IsRuleflowDiagramTag(n.ControlTag);
						});

						ContentControl control = node.Control;
						ContentControl bodyControl = null;
						bool hasTranslations = false;
						if (brlText != null)
						{
							bodyControl = brlText.Control;
							// Translations are reported whenever the body node has a non-null
							// Children collection.
							hasTranslations = brlText.Children != null;
						}
						// With no body node found, bodyControl is null and hasTranslations false.
						artifact.InitControls(control,
												  bodyControl,
												  hasTranslations);
					}
				}
			}
		}
	}
}
