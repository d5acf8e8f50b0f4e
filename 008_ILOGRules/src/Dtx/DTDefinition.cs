/*
 * An abstract decision-table definition element that owns one ExpressionDefinition child and
 * exposes it through several model interfaces. SetExpressionText builds a replacement expression
 * definition, lets the current expression instances react unless the document is refactoring, and
 * then swaps the new definition into the XML tree. InvalidateCore marks this element, its
 * expression definition and every expression instance supplied by the subclass for revalidation.
 * Id is read lazily from the "Id" attribute and cached until SetId clears it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Xml;
namespace ILOG.Rules.Dtx
{
/// <summary>
/// Base implementation of <see cref="ILOG.Rules.Dt.Model.Common.DTDefinition"/>
/// <para>This definition uses a <see cref="DTExpressionDefinition"/>.
/// Invalidating the definition invalidates its expression definition
/// and its expression instances.</para>
/// </summary>
public abstract class DTDefinition : DTElement, ILOG.Rules.Dt.Model.Common.DTDefinition, ILOG.Rules.Dt.Model.Common.DTExpressionDefinitionHolder, ILOG.Rules.Dt.Model.Common.DTExpressionHolder
{
    /// <summary>
    /// Cached value of the "Id" attribute; null means it must be read again from the XML.
    /// </summary>
    private String _id;

    protected DTDefinition(String prefix, String localName, String namespaceURI, DTDocument dtDocument)
        : base(prefix, localName, namespaceURI, dtDocument) {
    }

    protected override void InvalidateCore() {
        base.InvalidateCore();
        // The expression definition is absent until SetExpressionText first appends one, so it may
        // be null here.
        ILOG.Rules.Dtx.DTExpressionDefinition brlDefinition = ExpressionDefinition;
        if (brlDefinition != null) brlDefinition.Invalidate();
        foreach (ILOG.Rules.Dtx.DTExpressionInstance expression in GetExpressionInstances()) {
            expression.Invalidate();
        }
    }
    public abstract int DefinitionIndex { get; }

    protected abstract String DefaultDefinitionName { get; }

    /// <summary>
    /// Gets and Sets the definition's name.
    /// <para><code>definitionName</code> defines an optional name associated
    /// to a definition.
    /// </para>
    /// </summary>
    [Obsolete("The definition name is not part of the converged DT format")]
    public String DefinitionName {
        get {
            XmlAttribute nameAttr = Attributes["Name"];
            // A missing "Name" attribute falls back to the subclass default rather than returning
            // null.
            return nameAttr == null ? DefaultDefinitionName : nameAttr.Value;
        }
        set {
            XmlAttribute nameAttr = Attributes["Name"];
            // A null value removes the attribute, and an attribute is only created for a non-null
            // value, so setting null when none exists changes nothing.
            if (nameAttr == null) {
                if (value != null) {
                    nameAttr = OwnerDocument.CreateAttribute("Name");
                    nameAttr.Value = value;
                    Attributes.Append(nameAttr);
                }
            }else{
                if (value == null) {
                    Attributes.Remove(nameAttr);
                }else{
                    nameAttr.Value = value;
                }
            }
        }
    }

    /// <summary>
    /// The definition's identifier.
    /// </summary>
    public String Id {
        get {
            if (_id == null) {
                _id = GetAttribute("Id");
            }
            return _id;
        }
    }

    internal void SetId(String id) {
        // The cache is cleared before writing so that the next Id read picks up the new attribute
        // value.
        _id = null;
        SetAttribute("Id", id);
    }

    public DTExpressionDefinition ExpressionDefinition {
        get { return (DTExpressionDefinition)this.Element("ExpressionDefinition"); }
    }

    public abstract bool LockDefinitionEdition { get; set;}

    public abstract bool LockEdition { get; set;}

    public abstract IEnumerable<DTExpressionInstance> GetExpressionInstances();

    public void SetExpressionText(String expressionText, IList<String> defaultValues) {
        DTExpressionDefinition oldDefinition = ExpressionDefinition;
        // The new definition is built before the old one is replaced, so OnExpressionChanging can
        // compare both.
        DTExpressionDefinition newDefinition = CreateExpressionDefinition(expressionText, defaultValues);
        // During refactoring the instances are not notified. Otherwise the notification runs
        // inside an InternalChange update, and the finally block pairs EndUpdate with BeginUpdate
        // even if a handler throws.
        if (DTDocument.DocumentAction != DTDocumentAction.Refactoring) {
            try {
                DTDocument.BeginUpdate(DTDocumentAction.InternalChange,true);
                OnExpressionChanging(
                    newDefinition.BrlExpressionDefinition,
                    oldDefinition != null ? oldDefinition.BrlExpressionDefinition : null);
            }finally {
                DTDocument.EndUpdate();
            }
        }
        // Replacing keeps the child's position; the first call, with no existing definition,
        // appends instead.
        if (oldDefinition != null) {
            ReplaceChild(newDefinition, oldDefinition);
        }else{
            AppendChild(newDefinition);
        }
    }

    public abstract IlrDTExpressionInstance NewExpressionInstance();

    protected virtual void OnExpressionChanging(IlrDTExpressionDefinition newBrlExprDefinition, IlrDTExpressionDefinition oldBrlExprDefinition) {
        // Instances are only notified when the new expression is valid, so invalid text leaves
        // them untouched.
        if ((newBrlExprDefinition != null) && newBrlExprDefinition.IsExpressionValid()) {
            foreach (ILOG.Rules.Dtx.DTExpressionInstance expression in GetExpressionInstances()) {
                expression.OnExpressionDefinitionChanging(newBrlExprDefinition, oldBrlExprDefinition);
            }
        }
    }

    /// <summary>
    /// Both the text and the default values are set on a definition that is not yet attached to
    /// this element.
    /// </summary>
    protected DTExpressionDefinition CreateExpressionDefinition(String expressionText, IList<String> defaultValues) {
        return new DTExpressionDefinition(DTDocument) {
            ExpressionText = expressionText,
            DefaultValues = defaultValues
        };
    }

    public override String ToString() {
        // This expects an expression definition to be present, as do GetPlaceHolderCount and
        // GetExpressionDefinition.
        return String.Format(System.Globalization.CultureInfo.InvariantCulture, "DTDefinition [@{0}]: {1}", Id, ExpressionDefinition.ExpressionText);
    }

    int ILOG.Rules.Dt.Model.Common.DTDefinition.GetPlaceHolderCount() {
        return ExpressionDefinition.PlaceHolders.Count;
    }

    String ILOG.Rules.Dt.Model.Common.DTDefinition.GetId() {
        return this.Id;
    }

    #region DTDefinition Members

    public IlrDTExpressionDefinition GetExpressionDefinition() {
        return ExpressionDefinition.BrlExpressionDefinition;
    }

    /// <summary>
    /// The definition's expression.
    /// </summary>
    /// <returns>A non null expression.</returns>
    IlrDTExpression ILOG.Rules.Dt.Model.Common.DTExpressionHolder.GetExpression() {
        return GetExpressionDefinition();
    }
	#endregion
}
}
