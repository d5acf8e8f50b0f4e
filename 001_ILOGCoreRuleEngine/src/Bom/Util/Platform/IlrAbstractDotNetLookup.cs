/*
 * Supplies the .NET answers shared by the lookup classes: the full type names used for the object,
 * string, serializable, cloneable and number roots. It also provides a default primitive-type list
 * built from the native binding's primitive table. Subclasses inherit the name getters and may
 * replace InitPrimitiveTypes.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrAbstractDotNetLookup : IlrClassLookup {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrAbstractDotNetLookup(IlrMutableObjectModel objectModel) : base(objectModel) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IList InitPrimitiveTypes() {
			IList result = new ArrayList();
			IlrModelFactory mf = GetObjectModel().GetModelFactory();
			{
				// Visits every index of IlrNativeBinding.primitiveTypesTable. Each index gives a
				// primitive Type and a wrapper Type, and their full names plus the index make one
				// primitive type, so the result keeps the table's order.
				for (int k = IlrNativeBinding.primitiveTypesTable.Length, i = 0; i < k; ++i) {
					Type primitiveClazz = IlrNativeBinding.GetPrimitiveClass(i);
					Type wrapperClazz = IlrNativeBinding.GetWrapperClass(i);
					IlrClass type = mf.CreatePrimitiveType(primitiveClazz.FullName, wrapperClazz.FullName, i);
					Collections.Add(result, type);
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetObjectClassname() {
			return typeof(object).FullName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetStringClassname() {
			return typeof(string).FullName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetSerializableClassname() {
			return typeof(System.Runtime.Serialization.ISerializable).FullName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetCloneableClassname() {
			return typeof(ICloneable).FullName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetNumberClassname() {
			// The number root is mapped to System.ValueType, the base of .NET value types, rather
			// than to a numeric interface.
			return typeof(ValueType).FullName;
		}
	}
}
