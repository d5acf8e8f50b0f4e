using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>Utilities on Rules and Rulesets.
	/// 
	/// 
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrUtil
	{
		/// <summary>Constructs an <code>IlrUtil</code>.
		/// 
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrUtil()
		{
		}
		
		/// <summary>Returns a <code>String</code> computed by transferring the contents of this
		/// resource as text. End-of-line terminators are appended to each line read.
		/// 
		/// param <code>input</code>The input stream from which dataare to be read.
		/// return The string containing characters read form the input stream.
		/// <exception cref="System.IO.IOException"><p></p></exception>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.String GetContentsAsText(System.IO.TextReader input)
		{
			// The reader is always closed before returning, so the caller cannot read from it
			// afterwards.
			System.IO.TextReader br = (System.IO.TextReader) input;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.String str;
			// Every line, including the last, gets a trailing '\n', so "a\r\nb" becomes "a\nb\n"
			// and empty input gives an empty string.
			while ((str = br.ReadLine()) != null)
			{
				sb.Append(str);
				sb.Append('\n');
			}
			br.Close();
			return sb.ToString();
		}
		
		/// <summary>Restores the contents of this resource.#br# A new instance of
		/// <code>IlrRuleSetFactory</code> is returned each time this method is called.
		/// 
		/// param  <code>ins</code>The <CODE>InputStream</CODE> used to read the
		/// byte sequence to restore.
		/// return The restored ruleset factory. 
		/// <exception cref="System.IO.IOException"><p></p></exception>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrRulesetFactory GetContentsAsFactory(System.IO.Stream ins)
		{
			// The stream is read as gzip-compressed data holding one serialized factory object;
			// the object stream wraps the gzip reader.
			ILOG.J2CsMapping.IO.GZipReader gzInput = new GZipReader(ins);
			ILOG.J2CsMapping.IO.IlObjectInputStream objInput = new IlObjectInputStream(gzInput);
			IlrRulesetFactory factory = (IlrRulesetFactory) objInput.ReadObject();
			// Closing the object stream here comes only after a successful read; if ReadObject
			// throws, nothing is closed.
			objInput.Close();
			return factory;
		}
	}
}
