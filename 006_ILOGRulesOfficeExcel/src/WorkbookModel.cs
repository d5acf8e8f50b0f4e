/*
 * Rule model for a workbook: it fills in default properties for new decision tables and creates
 * each artifact as a RuleWorkbookElement. CreateDefaultProperties starts from the base properties
 * and sets name, package, categories, authors, dates and locale. Name, package and categories come
 * from DefaultProperties when present, otherwise from the store or from generated values. DTTypes
 * stays null until OnDocumentDataLoaded has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Excel.Data;

namespace ILOG.Rules.Office.Excel
{
   /// <summary>
   /// Overrides <see cref="RuleModel"/> to support more 
   /// properties relative to <see cref="RuleWorkbookElement"/>s.
   /// </summary>
   public class WorkbookModel : RuleModel 
   {
      #region Initialization

      #region Construction / Destruction

      public WorkbookModel(WorkbookManager workbookManager)
         : base(workbookManager, new WorkbookModelDefinition())
      {
         this._workbookManager = workbookManager;
         // CreateDefaultProperties reads the Name, Package and Categories keys of this table;
         // nothing in this class writes to it.
         _defaultProperties = new Hashtable();
         _sortedDts = new List<ILOG.Rules.Model.RuleArtifact>();
      }

      #endregion Construction / Destruction

      #endregion Initialization

      #region Properties

      public RuleArtifactType[] DTTypes { get; private set; }

      public IList<RuleArtifact> SortedDts
      {
         get { return _sortedDts; }
      }

      public WorkbookManager DocumentManager
      {
         get { return _workbookManager; }
      }

      public IDictionary DefaultProperties
      {
         get { return _defaultProperties; }
      }

      /// <summary>
      /// Gets or sets the value indicating whether the model status
      /// currently performs an Undo/Redo action.
      /// </summary>
      internal bool InUndoRedo { get; set; }

      #endregion Properties

      #region Implementation

      public override RuleProperties CreateDefaultProperties(string namespaceURI,
         string sourcePath)
      {
         RuleProperties properties = base.CreateDefaultProperties(namespaceURI, sourcePath);

         // One timestamp is used for both dates, so creation and last modification are equal on a
         // new artifact.
         DateTime now = DateTime.Now;

         string package = null;
         if (_defaultProperties.Contains("Package"))
         {
            package = (string)_defaultProperties["Package"];
         }

         // Package fallback order is DefaultProperties, then the store's default package, then the
         // first non-null package among existing artifacts. It stays null if none has one, and a
         // Package key holding null also falls through.
         if (package == null)
         {
            string packageName = DocumentManager.WorkbookStore.DefaultPackage;
            if (packageName == null)
               packageName = AllArtifacts.Select(artifact => artifact.PackageName).Where(s => s != null).FirstOrDefault();

            package = packageName;
         }

         string name = null;
         if (_defaultProperties.Contains("Name"))
         {
            name = (string)_defaultProperties["Name"];
         }

         if (name == null)
         {
            // Generates a name unique within this model for a decision table in the chosen
            // package, using the rule culture.
            name = RuleModelHelper.GenerateUniqueRuleName(this, RuleArtifactType.DecisionTable, package, null,
                false, DocumentManager.WorkbookStore.RuleCulture);
         }

         properties["Name"] = name;
         properties["Package"] = package;
         // Categories default to a single "Any" entry.
         properties["Categories"] =
             _defaultProperties.Contains("Categories") ? _defaultProperties["Categories"] : new[] { "Any" };
         // Both author fields are set to the Excel application's user name.
         properties["Author"] = _workbookManager.Application.UserName;
         properties["LastModificationAuthor"] = DocumentManager.Application.UserName;
         properties["CreationDate"] = now;
         properties["LastModificationDate"] = now;
         properties["Locale"] = DocumentManager.WorkbookStore.RuleCulture;

         return properties;
      }

      protected override RuleArtifact CreateRuleArtifact(RuleArtifactType type,
         RuleProperties properties)
      {
         return new RuleWorkbookElement(type, properties);
      }

      internal void OnDocumentDataLoaded()
      {
         // Keeps only concrete decision table types and sorts them by display name with
         // string.CompareTo, which compares by the current culture.
         var dts = new List<RuleArtifactType>(ModelDefinition.ArtifactTypes.Where(type => type.IsA(RuleArtifactType.DecisionTable) && !type.IsAbstract));
         dts.Sort((t1, t2) => t1.DisplayName.CompareTo(t2.DisplayName));
         DTTypes = dts.ToArray();
      }

      #endregion Implementation

      #region Fields

      private readonly WorkbookManager _workbookManager;
      readonly IDictionary _defaultProperties;
      private readonly List<RuleArtifact> _sortedDts;

      #endregion Fields
   }
}
