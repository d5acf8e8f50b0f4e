using System.Globalization;
using System.Resources;
using ILOG.J2CsMapping.Text;
using System.Reflection;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Issue
{
	/// <summary>
	/// An object identified by a message id, a base name and many parameters.
	/// <para/>
	/// The locale independent description can be built by substituing the
	/// parameters in the message built from the multi-locale English message
	/// resource corresponding to <c>baseName</c>.
	/// The locale dependent ones can be built by substituing the parameters in the
	/// localized message built from the multi-locale message
	/// resource corresponding to <c>baseName</c>.
	/// @since 4.5
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultFormattedMessage : IlrFormattedMessage
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal object[] parameters;
		
		/// <summary>
		/// Constructs this object with the specified parameters.
		/// </summary>
		/// <param name="baseName">The base name.</param>
		/// <param name="id">The message identifier.</param>
		/// <param name="parameters">the description message parameters, may be empty.</param>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultFormattedMessage(string baseName, string id, params object[] parameters)
			
			 : base(baseName, id)
		{
			{
				this.parameters = parameters;
			}
		}
		
		/// <summary>
		/// Gets the formatted message parameters.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public object[] GetParameters()
		{
			return parameters;
		}
		
		/// <summary>
		/// Gets the formatted message, with locale dependent values, with the given locale
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetMessage(CultureInfo locale, Assembly loader)
		{
			try
			{
				string format = GetResourceMessage(locale, loader);
				// The parameters are substituted into the looked-up text.
				return MessageFormat.Format(format, parameters);
			}
			catch (MissingManifestResourceException)
			{
				// If the resource is missing, the unformatted id is returned instead of throwing.
				return id;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Equals(object o)
		{
			if (this == o)
				return true;
			// Exact type match, so a subclass never equals a base-class instance.
			if (o == null || this.GetType() != o.GetType())
				return false;
			IlrDefaultFormattedMessage that = (IlrDefaultFormattedMessage) o;
			// Throws if baseName or id is null.
			if (!baseName.Equals(that.baseName))
				return false;
			if (!id.Equals(that.id))
				return false;
			// Arrays are compared element by element, so equal contents in different arrays are
			// equal.
			if (!IlrUtils.Equals(parameters, that.parameters))
				return false;
			return true;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// Uses the same fields as Equals; a null baseName, id or parameters array throws here.
			int result = baseName.GetHashCode();
			result = 31 * result + id.GetHashCode();
			int paramsHash = 1;
			foreach (object p in parameters)
				paramsHash = 31 * paramsHash + (p == null ? 0 : p.GetHashCode());
			result = 31 * result + paramsHash;
			return result;
		}
	}
}
