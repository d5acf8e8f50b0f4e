// --------------------------------------------------------------------------------------------
// <summary>
// Provides a "serializable" object to hold user options at the application level.
// </summary>
// --------------------------------------------------------------------------------------------
using System.Drawing;
using ILOG.Rules.Office.Common;

namespace ILOG.Rules.Office.Word
{
  /// <summary>
  /// Provides a "serializable" object to hold user options at the application level.
  /// </summary>
  internal class WordAddInOptions : RsoAddInOptions
  {
    #region Public

    /// <summary>
    /// Indicates whether auto-display during a typing should be performed in the BRL editor.
    /// </summary>
    public bool AutoDisplayCompletion
    {
      // Each option falls back to the default given here when the key has not been stored.
      get { return (bool)GetOption("AutoDisplayCompletion", typeof(bool), true); }
      set { this["AutoDisplayCompletion"] = value; }
    }

    /// <summary>
    /// Indicates whether the BRL template mode of the editor is enabled.
    /// </summary>
    public bool TemplateCompletionEnabled
    {
      // The stored key is "TemplateModeEnabled", not the property name; renaming it would orphan
      // values already saved.
      get { return (bool)GetOption("TemplateModeEnabled", typeof(bool), true); }
      set { this["TemplateModeEnabled"] = value; }
    }

    /// <summary>
    /// Indicates whether the Word add-in should warn the user 
    /// when there are duplicated rules in the current document.
    /// </summary>
    public bool ShowDuplicatedRuleBodyWarning
    {
      get { return (bool)GetOption("ShowDuplicatedRuleBodyWarning", typeof(bool), true); }
      set { this["ShowDuplicatedRuleBodyWarning"] = value; }
    }

    /// <summary>
    /// Indicates whether the Word add-in should prompt the user 
    /// to set the current document as rule default document.
    /// </summary>
    public bool PromptSetAsDefaultRuleFormat
    {
      get { return (bool)GetOption("PromptSetAsDefaultRuleFormat", typeof(bool), true); }
      set { this["PromptSetAsDefaultRuleFormat"] = value; }
    }

    /// <summary>
    /// Returns the size of the auto-complete menu or set the size to change.
    /// </summary>
    public Size CompletionMenuSize
    {
      // Reading and writing must use the same key, "CompletionMenu.Size".
      get { return (Size)GetOption("CompletionMenu.Size", typeof(Size), _defaultCompletionMenuSize); }
      set
      {
        // A size equal to the default is stored as null, so only sizes that differ from 200 x 180
        // are kept; for example, setting 200 x 180 clears the entry and the getter returns the
        // default again.
        if (value != _defaultCompletionMenuSize)
          this["CompletionMenu.Size"] = value;
        else
          this["CompletionMenu.Size"] = null;
      }
    }

    /// <summary>
    /// Indicates whether the links in a diagram should be automatically recomputed just after
    /// the activation of Automatic layout mode.
    /// </summary>
    public bool AutoLinkLayout
    {
      // Diagram options use the "RuleflowEditor." key prefix, set apart from the completion menu
      // keys.
      get { return (bool)GetOption("RuleflowEditor.AutoLinkLayout", typeof(bool), true); }
      set { this["RuleflowEditor.AutoLinkLayout"] = value; }
    }

    /// <summary>
    /// Indicates whether the automatic layout should be animated.
    /// </summary>
    public bool IncrementalLayout
    {
      // This option and CompletionMenuResizable default to false, while the other flags default to
      // true.
      get { return (bool)GetOption("RuleflowEditor.IncrementalLayout", typeof(bool), false); }
      set { this["RuleflowEditor.IncrementalLayout"] = value; }
    }

    /// <summary>
    /// Indicates whether to make the auto completion menu resizable
    /// </summary>
    public bool CompletionMenuResizable
    {
      get { return (bool)GetOption("CompletionMenu.Resizable", typeof(bool), false); }
      set { this["CompletionMenu.Resizable"] = value; }
    }
    #endregion

    #region Constructor

    /// <summary>
    /// "WordAddIn" is passed to the base class alongside the add-in.
    /// </summary>
    internal WordAddInOptions(WordAddIn addIn)
      : base(addIn, "WordAddIn")
    {
		_addIn = addIn;
    }

	/// <summary>
	/// Gets the Word add-in that owns these options.
	/// </summary>
	public WordAddIn WordAddIn
	{
		get
		{
			return _addIn;
		}
	}

    #endregion

    #region Private
	
	private WordAddIn _addIn;

    /// <summary>
    /// Also serves as the equality test in the CompletionMenuSize setter, so changing it alters
    /// which sizes get stored.
    /// </summary>
    private static readonly Size _defaultCompletionMenuSize = new Size(200, 180);
    #endregion

  }
}
