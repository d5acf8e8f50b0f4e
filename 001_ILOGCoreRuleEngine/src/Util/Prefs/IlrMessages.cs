using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace ILOG.CoreRuleEngine.Util.Prefs
{
	/// <summary>
	/// A holder of the product messages, accessible as a singleton object per process.
	/// <br />
	/// It gets its texts from the "messages" resource bundle; a text is a pattern in which
	/// {0}, {1}... stand for the arguments.
	/// </summary>
	/// <seealso cref="IlrPropertyBundle" />
	/// <seealso cref="IlrPropertyManager" />
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMessages : IlrPropertyManager
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrMessages messages;

		/// <summary>
		/// Returns the singleton containing the messages.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrMessages GetMessages()
		{
			if (messages == null)
			{
				Init();
			}
			return messages;
		}


		/// <summary>
		/// Create the singleton for messages.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		private static void Init()
		{
			if (messages == null)
			{
				messages = new IlrMessages();
				messages.SetPrefixes(new string[]{"ilog.rules",""});
				messages.SetSuffixes(new string[]{""});
			}
		}

		/// <summary>
		/// Creates a new <code>IlrMessages</code> instance.
		/// Do not call this constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrMessages()
			: base()
		{
		}


		/// <summary>
		/// Returns the class simple name of this instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override string GetBaseClassName()
		{
			return "messages";
		}


		/// <summary>
		/// Returns the text of a message, or the key itself if it is not found.
		/// </summary>
		/// <param name="key"> The message key. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetMessage(string key)
		{
			string text = GetMessages().GetValue(key);
			return text == null ? key : text;
		}


		/// <summary>
		/// Returns the text of a message filled with the arguments; if the key is not found, the
		/// key itself is used as the pattern.
		/// </summary>
		/// <param name="key"> The message key. </param>
		/// <param name="args"> The arguments for {0}, {1}... </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetMessage(string key, params object[] args)
		{
			return GetMessage(null, key, key, args);
		}


		/// <summary>
		/// Same as <code>GetMessage(key, args)</code>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string Format(string key, params object[] args)
		{
			return GetMessage(null, key, key, args);
		}


		/// <summary>
		/// Returns the text of a message filled with the arguments, or the default text filled
		/// with them if the key is not found.
		/// </summary>
		/// <param name="bundle"> The bundle to look up (<code>null</code> for the messages). </param>
		/// <param name="key"> The message key. </param>
		/// <param name="defaultText"> The pattern used when the key is not found. </param>
		/// <param name="args"> The arguments for {0}, {1}... (may be <code>null</code>). </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetMessage(IlrPropertyBundle bundle, string key, string defaultText, object[] args)
		{
			string pattern = bundle == null ? GetMessages().GetValue(key) : bundle.GetString(key);
			if (pattern == null)
				pattern = defaultText;
			if (pattern == null || args == null)
				return pattern;
			return Regex.Replace(pattern, @"\{(\d+)\}", delegate(Match m)
			{
				int index = Int32.Parse(m.Groups[1].Value);
				if (index >= args.Length)
					return m.Value;
				return args[index] == null ? "null" : args[index].ToString();
			});
		}
	}
}
