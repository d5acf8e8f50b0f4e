/*
 * Declares an internal contract for writing an IlrObjectModel as text to a TextWriter and reading
 * one back from a TextReader. An Assembly, a native class lookup flag and a compact mode flag are
 * each held through a get/set pair. A full read either returns a new IlrDynamicObjectModel or
 * fills a caller-supplied IlrMutableObjectModel. A partial read fills the mutable model and
 * returns an ICollection.
 */
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using System.Collections;
using System.IO;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	internal interface IlrSerializer
	{
		string GetName();

		Assembly GetClassLoader();

		void SetClassLoader(Assembly classloader);

		bool IsNativeClassLookupEnabled();

		void SetNativeClassLookupEnabled(bool flag);

		void NativeClassNotFound(string str);

		bool IsCompactMode();

		void SetCompactMode(bool flag);

		int GetMaximumLookahead();

		/// <summary>
		/// Takes the same TextReader type the read methods take and answers with a bool.
		/// </summary>
		bool CheckStreamHeader(TextReader reader);

		void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer);

		void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector);

		/// <summary>
		/// The widest write overload: it adds an IIterator to the model, writer and selector.
		/// </summary>
		void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector, IIterator iterator);

		void WritePartialObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector);

		IlrDynamicObjectModel ReadObjectModel(TextReader s);

		void ReadObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s);

		ICollection ReadPartialObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s);

		ICollection ReadPartialObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s, IlrProperties ilrproperties);
	}
}
