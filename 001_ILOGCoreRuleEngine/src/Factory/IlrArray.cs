/*
 * Static helpers that create and access arrays whose element type is an IlrType. If the type has a
 * native .NET class, an ordinary array of that class is created. A class type with no native class
 * gets an IlrDynamicArray built from the mapped class's driver root class and tester, and any
 * other type raises ArgumentException. Length, Get and Set handle IlrDynamicArray themselves and
 * pass anything else to the System.Array-based helpers. Typed getters unbox the result of Get, and
 * typed setters box their value before calling Set.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrArray
	{
		
		/// <summary>
		/// The private constructor means the class holds only static members and is never
		/// instantiated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrArray()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Object NewInstance(IlrType componentType, int length)
		{
			// A one-dimensional request; for example, a length of 3 becomes the dimensions {3}.
			int[] dimensions;
			dimensions = new int[]{length};
			return NewInstance(componentType, dimensions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Object NewInstance(IlrType componentType, int[] dimensions)
		{
			System.Type nativeClass = componentType.GetNativeClass();
			// A native class takes precedence, even when the type is also a class.
			if (nativeClass != null)
				return Arrays.NewInstance(nativeClass, dimensions);
			if (componentType.IsClass())
			{
				// These casts assume that the type belongs to an IlrReflect object model and is an
				// IlrClass; otherwise InvalidCastException is thrown.
				IlrReflect objectModel = (IlrReflect) ((System.Object) componentType.GetObjectModel());
				IlrReflectClass cl = objectModel.MapClass(componentType);
				System.Type rootClass = (System.Type) cl.GetDriver().GetRootClass();
				IlrClassDriver_Constants.ClassTester tester = cl.GetTester();
				return IlrDynamicArray.Create(tester, rootClass, (IlrClass) ((System.Object) componentType), dimensions);
			}
			throw new System.ArgumentException("Cannot create array of type" + componentType.GetFullyQualifiedName());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetLength(System.Object array)
		{
			if (!(array is IlrDynamicArray))
			{
				// Anything that is not an IlrDynamicArray must be a System.Array; any other object
				// throws InvalidCastException, and null throws NullReferenceException.
				return ((System.Array) array).Length;
			}
			return ((IlrDynamicArray) array).length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Object Get(System.Object array, int index)
		{
			if (!(array is IlrDynamicArray))
			{
				return Arrays.Get(array, index);
			}
			return ((IlrDynamicArray) array).Get(index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool GetBoolean(System.Object array, int index)
		{
			// Unboxing needs an exact boxed bool: an int element throws InvalidCastException, and
			// a null element throws NullReferenceException.
			return (System.Boolean) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static char GetChar(System.Object array, int index)
		{
			return (char) (System.Char) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static byte GetByte(System.Object array, int index)
		{
			return (byte) (System.Byte) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static short GetShort(System.Object array, int index)
		{
			return (short) (System.Int16) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int GetInt(System.Object array, int index)
		{
			// Unboxing never widens, so a boxed short stored at the index makes GetInt throw; use
			// the getter that matches the element's type.
			return (int) (System.Int32) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static long GetLong(System.Object array, int index)
		{
			return (long) (System.Int64) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static float GetFloat(System.Object array, int index)
		{
			return (float) (System.Single) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static double GetDouble(System.Object array, int index)
		{
			return (double) (System.Double) Get(array, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void Set(System.Object array, int index, System.Object value_ren)
		{
			if (!(array is IlrDynamicArray))
			{
				Arrays.Set(array, index, value_ren);
				return ;
			}
			((IlrDynamicArray) array).Set(index, value_ren);
			return ;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetBoolean(System.Object array, int index, bool value_ren)
		{
			// Each typed setter boxes its value and calls Set, so native arrays and dynamic arrays
			// follow the same path.
			Set(array, index, (System.Boolean) value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetChar(System.Object array, int index, char c)
		{
			Set(array, index, (char) c);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetByte(System.Object array, int index, byte b)
		{
			Set(array, index, (byte) b);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetShort(System.Object array, int index, short s)
		{
			Set(array, index, (short) s);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetInt(System.Object array, int index, int i)
		{
			Set(array, index, (int) i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetLong(System.Object array, int index, long l)
		{
			Set(array, index, (long) l);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetFloat(System.Object array, int index, float f)
		{
			Set(array, index, (float) f);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetDouble(System.Object array, int index, double d)
		{
			Set(array, index, (double) d);
		}
	}
}
