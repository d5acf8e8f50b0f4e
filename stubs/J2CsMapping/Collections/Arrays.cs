// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Java array helpers (java.util.Arrays, java.lang.reflect.Array). Arrays of several
	/// dimensions are jagged (arrays of arrays), as in Java.
	/// </summary>
	public static class Arrays
	{
		/// <summary>The array as a fixed-size list backed by it.</summary>
		public static IList AsList(object[] array)
		{
			return array;
		}

		public static Array CreateArray(Type componentType, int length)
		{
			return Array.CreateInstance(componentType, length);
		}

		/// <summary>A jagged array with the given lengths, innermost elements of componentType.</summary>
		public static object NewInstance(Type componentType, int[] dimensions)
		{
			return NewInstance(componentType, dimensions, 0);
		}

		public static Array CreateJaggedArray(Type componentType, params int[] dimensions)
		{
			return NewInstance(componentType, dimensions, 0);
		}

		private static Array NewInstance(Type componentType, int[] dimensions, int level)
		{
			Type elementType = componentType;
			for (int i = level + 1; i < dimensions.Length; i++)
				elementType = elementType.MakeArrayType();
			Array array = Array.CreateInstance(elementType, dimensions[level]);
			if (level + 1 < dimensions.Length)
				for (int i = 0; i < array.Length; i++)
					array.SetValue(NewInstance(componentType, dimensions, level + 1), i);
			return array;
		}

		public static object Get(object array, int index)
		{
			return ((Array)array).GetValue(index);
		}

		public static void Set(object array, int index, object value)
		{
			((Array)array).SetValue(value, index);
		}

		public static void Fill<T>(T[] array, T value)
		{
			Fill(array, 0, array.Length, value);
		}

		/// <summary>Sets the elements from fromIndex (included) to toIndex (excluded).</summary>
		public static void Fill<T>(T[] array, int fromIndex, int toIndex, T value)
		{
			for (int i = fromIndex; i < toIndex; i++)
				array[i] = value;
		}
	}
}
