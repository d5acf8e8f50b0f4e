using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Text;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Issue
{
	/// <summary>
	/// An object able to produce a formatted message.
	/// <para/>
	/// A formatted message is identified with its baseName and its id.
	/// It can be used as a key to locate a string in a multi-locale
	/// English message resource.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrFormattedMessage
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string baseName;
		/// <summary>
		/// Message lookup key. When baseName is empty, the id itself is used as the message text.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string id;
		
		/// <summary>
		/// Gets the description message according to the specified locale.
		/// </summary>
		/// <param name="locale">The locale must not be
		/// <c>null</c>.</param>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public abstract string GetMessage(CultureInfo locale, Assembly loader);
		
		/// <summary>
		/// Creates a formatted message from the specified baseName and id.
		/// </summary>
		/// <param name="baseName">The baseName may be null or empty. If so,
		/// it is not used to find the message within a multi-locale English
		/// message resource.</param>
		/// <param name="id">The message id may be null or empty; however,
		/// providing a non empty String is recommended.</param>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFormattedMessage(string baseName, string id)
		{
			{
				{
					this.baseName = baseName;
					this.id = id;
				}
			}
		}
		
		/// <summary>
		/// Gets this instance identifier.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public string GetId()
		{
			return id;
		}
		
		/// <summary>
		/// Returns an empty string in every case; it does not look up or format the message.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public string GetMessage()
		{
			return "";
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string GetResourceMessage(CultureInfo locale)
		{
			if (!string.IsNullOrEmpty(baseName))
			{
				return id;
			}
			return id;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string GetResourceMessage(CultureInfo locale, Assembly loader)
		{
			if (!string.IsNullOrEmpty(baseName))
			{
				ResourceManager bundle = new ResourceManager(baseName,loader);
				// Returns null when the id is missing from a resource that exists, and a null id
				// throws.
				return bundle.GetString(id, locale);
			}
			return id;
		}
	}
}
