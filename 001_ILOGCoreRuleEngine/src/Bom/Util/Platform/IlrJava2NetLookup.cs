/*
 * A lookup for models that use Java primitive names. It keeps the C# lookup's behavior but builds
 * primitive types from its own table of primitive and wrapper names.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrJava2NetLookup : IlrCSharpLookup {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string[][] primitiveTypesTable = new string[9][] {new string[]{"void", "java.lang.Void"}, new string[]{"boolean", "java.lang.Boolean"}, new string[]{"byte", "java.lang.Byte"}, new string[]{"short", "java.lang.Short"}, new string[]{"char", "java.lang.Character"}, new string[]{"int", "java.lang.Integer"}, new string[]{"long", "java.lang.Long"}, new string[]{"float", "java.lang.Float"}, new string[]{"double", "java.lang.Double"}};

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJava2NetLookup(IlrMutableObjectModel objectModel) : base(objectModel) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IList InitPrimitiveTypes() {
			IList result = new ArrayList();
			IlrModelFactory mf = GetObjectModel().GetModelFactory();
			{
				// Each row pairs a primitive name with its wrapper class name, and the row index
				// is passed along. For example, "int" with "java.lang.Integer" becomes the
				// primitive type at index 5.
				for (int i = 0; i < primitiveTypesTable.Length; ++i) {
					IlrClass type = mf.CreatePrimitiveType(primitiveTypesTable[i][0], primitiveTypesTable[i][1], i);
					Collections.Add(result, type);
				}
			}
			return result;
		}
	}
}
