using System;

namespace ILOG.CoreRuleEngine.Data
{
	
	/// <summary> Instances of this class hold the information about a keyword and its position.
	/// The information is gathered during the execution of method compile
	/// performed over a source. That information is stored in an
	/// IlrSourceSupport.
	/// 
	/// IlrSourceSupport objects are kept in hash tables by
	/// IlrSourceSupportBank objects and as values in these hash tables.
	/// 
	/// </summary>
	/// <seealso cref="IlrSourceZone">
	/// 
	/// </seealso>
	/// <seealso cref="IlrSourceSupportBank">
	/// 
	/// </seealso>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSourceSupport
	{
		/// <summary> The keyword for this IlrSourceSupport.</summary>
		/// <seealso cref="String">
		/// 
		/// </seealso>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.String keyword;
		
		/// <summary> The IlrSourceZone holding the source file
		/// position for this.keyword.
		/// </summary>
		/// <seealso cref="IlrSourceZone">
		/// 
		/// </seealso>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrSourceZone keywordZone;
		
		/// <summary> Builds a new instance.</summary>
		/// <param name="keyword">
		/// A keyword.
		/// 
		/// </param>
		/// <param name="keywordZone">
		/// The zone in the source file where the keyword is.
		/// 
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSourceSupport(System.String keyword, IlrSourceZone keywordZone)
		{
			// Both values are stored as given. Null is accepted here and only affects the ToString
			// output.
			this.keyword = keyword;
			this.keywordZone = keywordZone;
		}
		
		
		/// <summary> Gets the keyword.</summary>
		/// <returns> The keyword.
		/// 
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetKeyword()
		{
			return keyword;
		}
		
		/// <summary> Gets the keyword zone.</summary>
		/// <returns> The keyword zone.
		/// 
		/// </returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSourceZone GetKeywordZone()
		{
			return keywordZone;
		}
		
		/// <summary> Builds a human-readable representation of the content of the instance.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.String ToString()
		{
			// Both the keyword and its zone must be set to produce text. If either is missing the
			// result is an empty string rather than an exception.
			if ((System.Object) keyword != null && keywordZone != null)
			{
				System.String zoneToString = keywordZone.ToString();
				// Adding a char to a string appends the space character, giving text of the form
				// "if <zone>".
				return keyword + ' ' + zoneToString;
			}
			else
				return "";
		}
	}
}
