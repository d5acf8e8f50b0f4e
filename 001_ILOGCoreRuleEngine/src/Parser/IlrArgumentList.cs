/*
 * Holds a parsed argument list: its opening and closing tokens, the argument expressions, and a
 * dimension count with a lengths list.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrArgumentList {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token open;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token close;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList arguments;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int dimension;
		
		/// <summary>
		/// Neither constructor sets lengths, so it stays null until assigned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList lengths;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrArgumentList(Token open_0, Token close_1, System.Collections.ArrayList arguments_2) {
			{
				open = open_0;
				close = close_1;
				// The caller's list is stored by reference, not copied, so the caller's later
				// changes show up here.
				arguments = arguments_2;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrArgumentList(Token open_0, Token close_1, System.Collections.ArrayList arguments_2, int dimension_3) {
			{
				open = open_0;
				close = close_1;
				arguments = arguments_2;
				dimension = dimension_3;
			}
		}
	}
}
