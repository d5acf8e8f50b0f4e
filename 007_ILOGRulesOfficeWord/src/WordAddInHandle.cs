// --------------------------------------------------------------------------------------------
// <summary>
// Defines the WordAddInHandle class that implements the IRsoAddInHandle interface for
// pseudo aspect on Word IAddIn instances.
// </summary>
// --------------------------------------------------------------------------------------------

using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;
using ILOG.Rules.Office.Common;

namespace ILOG.Rules.Office.Word
{

  /// <summary>
  /// Implements the IRsoAddInHandle interface for pseudo aspect on Word IAddIn instances.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class WordAddInHandle : IRsoAddInHandle, IRsoRibbonHandler
  {
    #region IRsoAddInHandle Members

    /// <summary>
    /// Any add-in other than the ruleflow UI may connect. That one may connect only when a rule
    /// document is active and its ruleflow editor is editing, so the check on ActiveDocumentManager
    /// must come before RuleflowEditor is read.
    /// </summary>
    bool IRsoAddInHandle.AllowConnect(string progId)
    {
      return progId != "ILOG.Rules.Office.Word.RuleflowUI.AddIn" ||
        (_addIn.ActiveDocumentManager != null && 
        _addIn.ActiveDocumentManager.RuleflowEditor.IsEditing);
    }

    /// <summary>
    /// Only IRsoRibbonHandler is served, taken from the active document's ruleflow editor. Any
    /// other type, or having no active document manager, yields null.
    /// </summary>
    object IRsoAddInHandle.GetService(Type serviceType) 
    {
      RuleDocumentManager dm = _addIn.ActiveDocumentManager;
      if (dm == null)
        return null;

      if (serviceType == typeof(IRsoRibbonHandler))
        return dm.RuleflowEditor.RibbonHandler;

      return null;
    }
    #endregion

    #region IRsoRibbonHandler Members

    /// <summary>
    /// Reads the ribbon UI from the owning add-in on every access, so each call sees the add-in's
    /// current Ribbon.
    /// </summary>
    Microsoft.Office.Core.IRibbonUI IRsoAddInHandle.RibbonUI
    {
      get
      {
        return _addIn.Ribbon.RibbonUI;
      }
    }

    /// <summary>
    /// When GetRibbonHandler finds no valid rule document for the control, custom controls report
    /// hidden.
    /// </summary>
    bool IRsoRibbonHandler.GetVisible(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return false;

      return ribbonHandler.GetVisible(control);
    }

    /// <summary>
    /// Unlike GetVisible, this falls back to true, so built-in Office controls stay visible when
    /// the control's document is not a valid rule document.
    /// </summary>
    bool IRsoRibbonHandler.GetMsoVisible(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return true;

      return ribbonHandler.GetMsoVisible(control);
    }

    bool IRsoRibbonHandler.GetPressed(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return false;

      return ribbonHandler.GetPressed(control);
    }

    /// <summary>
    /// The text callbacks return an empty string rather than null when no rule document handler is
    /// found.
    /// </summary>
    public string GetLabel(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return string.Empty;

      return ribbonHandler.GetLabel(control);
    }

    public string GetScreentip(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return string.Empty;

      return ribbonHandler.GetScreentip(control);
    }

    public string GetSupertip(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return string.Empty;

      return ribbonHandler.GetSupertip(control);
    }

    /// <summary>
    /// Controls are disabled when no valid rule document backs them.
    /// </summary>
    bool IRsoRibbonHandler.GetEnabled(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return false;

      return ribbonHandler.GetEnabled(control);
    }

    /// <summary>
    /// Toggle and click actions are silently ignored when no handler is found.
    /// </summary>
    void IRsoRibbonHandler.OnToggleAction(IRibbonControl control, bool isPressed)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler != null)
        ribbonHandler.OnToggleAction(control, isPressed);
    }

    void IRsoRibbonHandler.OnAction(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler != null)
        ribbonHandler.OnAction(control);
    }

    stdole.IPictureDisp IRsoRibbonHandler.GetImage(IRibbonControl control)
    {
      IRsoRibbonHandler ribbonHandler = GetRibbonHandler(control);
      if (ribbonHandler == null)
        return null;

      return ribbonHandler.GetImage(control);
    }
    #endregion

    #region events

    /// <summary>
    /// Raised only through InvalidateRibbon.
    /// </summary>
    public event RsoRibbonInvalidatedEventHandler RibbonInvalidated;

    #endregion

    #region Internal

    /// <summary>
    /// Passes controlId to subscribers in the event arguments. With no subscribers the call does
    /// nothing.
    /// </summary>
    internal void InvalidateRibbon(string controlId)
    {
      if (RibbonInvalidated != null)
      {
        RibbonInvalidated(this, new RsoRibbonInvalidatedEventArgs(controlId));
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Every member dereferences _addIn without a null check, so addIn must be non-null.
    /// </summary>
    internal WordAddInHandle(WordAddIn addIn)
    {
      _addIn = addIn;
    }

    #endregion

    #region Private

    /// <summary>
    /// Finds the document manager tied to the control through the add-in and returns null unless
    /// IsValidRuleDoc accepts it. Each ribbon callback treats that null as the cue to return its
    /// default value.
    /// </summary>
    private IRsoRibbonHandler GetRibbonHandler(IRibbonControl control)
    {
      RuleDocumentManager dm = _addIn.GetDocumentManager(control);
      if (!WordAddInCommands.IsValidRuleDoc(dm))
        return null;

      return dm.RuleflowEditor.RibbonHandler;
    }

    /// <summary>
    /// The owning add-in, set once in the constructor and used to look up document managers and the
    /// ribbon.
    /// </summary>
    private readonly WordAddIn _addIn;
    #endregion

  }
}
