/*
 * Base for decision-table elements that carry a child Expression element. It exposes that
 * expression, whether it is valid, and a localizable Comment property. It also serves the model
 * interfaces by returning the BRL expression instance that the Expression child wraps.
 */
using System;
using ILOG.Rules.Xml;
using IlrDTElement = ILOG.Rules.Dt.Model.DTElement;
using IlrDTExpression = ILOG.Rules.Dt.Model.Expression.IlrDTExpression;
using IlrDTExpressionInstance = ILOG.Rules.Dt.Model.Expression.IlrDTExpressionInstance;
using IlrDTExpressionInstanceHolder = ILOG.Rules.Dt.Model.Common.DTExpressionInstanceHolder;
using IlrDTModelElement = ILOG.Rules.Dt.Model.Common.DTModelElement;
using IlrDTExpressionHolder = ILOG.Rules.Dt.Model.Common.DTExpressionHolder;

namespace ILOG.Rules.Dtx
{
	public abstract class DTExpressionInstanceHolder : DTElement, IlrDTExpressionInstanceHolder
	{
		protected DTExpressionInstanceHolder(String prefix, String localName, String namespaceURI, DTDocument dtDocument):base(prefix,localName,namespaceURI,dtDocument) { }
		/// <summary>
		/// Retrieves the DTExpressionInstance.
		/// </summary>
		public DTExpressionInstance Expression => (DTExpressionInstance) XmlUtilities.GetChildElement(this, "Expression");

	    /// <summary>
		/// Is the Expression valid ?
		/// </summary>
		public bool IsValid
		{
			// False when there is no Expression child, so a half-built element counts as invalid.
			get
			{
				DTExpressionInstance exp = this.Expression;
			    return (exp!=null && exp.IsValid);
			}
		}

		[System.ComponentModel.Localizable(true)]
		[System.ComponentModel.DefaultValue((string)null)]
		public string Comment
		{
			// The "*:Comment" key is passed unchanged to GetProperty and SetProperty.
			get => (string) GetProperty( "*:Comment" );
		    set => SetProperty( "*:Comment", value );
		}

		/// <summary>
		/// Null when there is no Expression child; otherwise the BRL instance wrapped by that
		/// child.
		/// </summary>
		IlrDTExpressionInstance IlrDTExpressionInstanceHolder.GetExpressionInstance () 
		{
			DTExpressionInstance ei = this.Expression;
			if( ei == null )
				return null;
			return( ei.BrlExpressionInstance );
		}

		IlrDTExpression IlrDTExpressionHolder.GetExpression () 
		{
			// Delegates to GetExpressionInstance, so both interface views return the same object.
			return ( (IlrDTExpressionInstanceHolder)this ).GetExpressionInstance();
		}
	}
}
