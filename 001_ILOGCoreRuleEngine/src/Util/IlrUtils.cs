/*
 * Static helpers that create objects by reflection, edit object arrays and make small string
 * changes. BuildInstance resolves a type by name and, when arguments are given, asks
 * GetConstructor for a public constructor whose parameters accept the runtime types of the
 * arguments; any failure becomes a RuntimeException with a localized message. Most array methods
 * return a new array rather than changing the input. They build on each other: Add(src, obj) and
 * Merge go through Add(src, obj, index), the Remove overloads go through IndexOf and Remove(src,
 * index), and Merge and Remove(array1, array2) start from Copy. Lookups use Equals, so a null
 * element is never found.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace ILOG.CoreRuleEngine.Util
{



	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrUtils
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object BuildInstance(string className, object[] args)
		{
			object nativeInstance = null;
			try
			{
				Type aClass = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(className);
				// Null or empty args means the parameterless constructor is used. Otherwise every
				// argument must be non-null, because its runtime type is read to match a
				// constructor.
				if (args != null && args.Length > 0)
				{
					ConstructorInfo konstructorInfo = GetConstructor(aClass, args);
					if (konstructorInfo == (ConstructorInfo)null)
					{
						// Lists the argument types for the error, e.g. "(System.String,
						// System.Int32)".
						StringBuilder builder = new StringBuilder("(");
						builder.Append(args[0].GetType().FullName);
						for (int i = 1; i < args.Length; i++)
						{
							builder.Append(", ").Append(args[i].GetType().FullName);
						}
						builder.Append(")");
						string message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("ui.error.NoConstructorWithArgs", new object[2] { className, builder.ToString() });
						// This throw is inside the try, so the general catch below wraps its
						// message in a CannotInstantiate message.
						throw new ILOG.J2CsMapping.RuntimeException(message);
					}
					nativeInstance = ILOG.J2CsMapping.Reflect.Helper.Invoke(konstructorInfo, args);
				}
				else
				{
					nativeInstance = Activator.CreateInstance(aClass);
				}
			}
			catch (TargetInvocationException ex)
			{
				string message2 = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("ui.error.CannotInstantiate", new object[2] { className, ex.InnerException.Message });
				throw new ILOG.J2CsMapping.RuntimeException(message2);
			}
			catch (Exception ex2)
			{
				string message3 = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("ui.error.CannotInstantiate", new object[2] { className, ex2.Message });
				throw new ILOG.J2CsMapping.RuntimeException(message3);
			}
			return nativeInstance;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ConstructorInfo GetConstructor(Type clazz, object[] args)
		{
			// Only public constructors are searched. The first one whose arity matches and whose
			// parameters all accept the arguments wins.
			ConstructorInfo[] constructors = clazz.GetConstructors();
			for (int i = 0; i < constructors.Length; i++)
			{
				Type[] types = new ILOG.J2CsMapping.Reflect.IlrMethodInfoAdapter(constructors[i].GetParameters()).GetTypes();
				if (types.Length == args.Length)
				{
					bool flag = true;
					for (int j = 0; j < args.Length; j++)
					{
						// IsAssignableFrom accepts subclasses and interface implementations, e.g.
						// a string argument matches an object parameter.
						if (!types[j].IsAssignableFrom(args[j].GetType()))
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						return constructors[i];
					}
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ClassName(object obj)
		{
			if (obj == null)
			{
				return "null";
			}
			string fullName = obj.GetType().FullName;
			// Keeps the text after the last dot: "System.String" gives "String". A nested type
			// keeps its '+', so "A.B+C" gives "B+C".
			return fullName.Substring(fullName.LastIndexOf('.') + 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Add(object[] src, object obj0, int index)
		{
			if (src == null || src.Length == 0)
			{
				object[] anArray = new object[1];
				anArray[0] = obj0;
				return anArray;
			}
			object[] array = new object[src.Length + 1];
			// The index must lie between 0 and src.Length. Elements before it keep their
			// positions, and the rest shift up by one.
			if (index > 0)
			{
				System.Array.Copy(src, 0, array, 0, index);
			}
			array[index] = obj0;
			if (index < src.Length)
			{
				System.Array.Copy(src, index, array, index + 1, src.Length - index);
			}
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Add(object[] src, object obj0)
		{
			return (src == null) ? Add(src, obj0, 0) : Add(src, obj0, src.Length);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Remove(object[] src, int index)
		{
			// -1 is what IndexOf returns when nothing matches, so the Remove-by-object overload
			// hands back the same array unchanged.
			if (src == null || src.Length == 0 || index == -1)
			{
				return src;
			}
			object[] array = new object[src.Length - 1];
			if (index > 0)
			{
				System.Array.Copy(src, 0, array, 0, index);
			}
			// Copies the tail after the removed slot one position down, e.g. removing index 1 from
			// {a,b,c} gives {a,c}.
			if (index < src.Length - 1)
			{
				System.Array.Copy(src, index + 1, array, index, src.Length - index - 1);
			}
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Remove(object[] src, object obj0)
		{
			return Remove(src, IndexOf(src, obj0));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Remove(object[] array1, object[] array2)
		{
			if (array1 == null)
			{
				return new object[0];
			}
			if (array1 != null && array2 == null)
			{
				return array1;
			}
			object[] array3 = Copy(array1);
			// Each element of array2 removes only the first equal occurrence, so {a,b,a} minus {a}
			// gives {b,a}.
			for (int i = 0; i < array2.Length; i++)
			{
				int num = IndexOf(array3, array2[i]);
				if (num != -1)
				{
					array3 = Remove(array3, array2[i]);
				}
			}
			return array3;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int IndexOf(object[] src, object obj0)
		{
			int num = -1;
			if (src != null && src.Length != 0 && obj0 != null)
			{
				for (int i = 0; i < src.Length; i++)
				{
					if (obj0.Equals(src[i]))
					{
						return i;
					}
				}
				return num;
			}
			return num;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] SetElementAt(object[] src, object obj0, int index)
		{
			// When src is null, an array of index+1 slots is created and then filled in place
			// below.
			if (src == null)
			{
				src = new object[index + 1];
			}
			// The array is changed in place and returned when it is large enough. Otherwise it is
			// grown to exactly index+1, with the gap left null.
			if (src.Length > index)
			{
				src[index] = obj0;
				return src;
			}
			object[] array = new object[index + 1];
			if (src.Length > 0)
			{
				System.Array.Copy(src, 0, array, 0, src.Length);
			}
			array[index] = obj0;
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Copy(object[] src)
		{
			if (src == null || src.Length == 0)
			{
				return new object[0];
			}
			object[] array = new object[src.Length];
			System.Array.Copy(src, 0, array, 0, src.Length);
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static object[] Merge(object[] array1, object[] array2)
		{
			if (array1 == null && array2 == null)
			{
				return new object[0];
			}
			// When one input is null, the other array itself is returned, not a copy.
			if (array1 != null && array2 == null)
			{
				return array1;
			}
			if (array1 == null && array2 != null)
			{
				return array2;
			}
			object[] array3 = Copy(array1);
			// Only elements not already present are appended, so {a,b} merged with {b,c} gives
			// {a,b,c}. Duplicates already inside array1 stay.
			for (int i = 0; i < array2.Length; i++)
			{
				int num = IndexOf(array3, array2[i]);
				if (num == -1)
				{
					array3 = Add(array3, array2[i]);
				}
			}
			return array3;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Equals(object[] array1, object[] array2)
		{
			if (array1 == null && array2 == null)
			{
				return true;
			}
			if (array1 != null && array2 == null)
			{
				return false;
			}
			if (array1 == null && array2 != null)
			{
				return false;
			}
			if (array1.Length != array2.Length)
			{
				return false;
			}
			for (int i = 0; i < array1.Length; i++)
			{
				// Elements are compared pairwise by position. Two nulls count as equal, and
				// otherwise Equals on array1's element decides.
				if (array1[i] != null && array2[i] == null)
				{
					return false;
				}
				if (array1[i] == null && array2[i] != null)
				{
					return false;
				}
				if (array1[i] != null || array2[i] != null)
				{
					if (!array1[i].Equals(array2[i]))
					{
						return false;
					}
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IList List(object[] objects)
		{
			if (objects == null || objects.Length == 0)
			{
				// Null or empty input gives the shared empty list rather than a new ArrayList.
				return ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST;
			}
			IList list = new ArrayList(objects.Length);
			for (int i = 0; i < objects.Length; i++)
			{
				ILOG.J2CsMapping.Collections.Collections.Add(list, objects[i]);
			}
			return list;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] PatchString(object[] objects)
		{
			if (objects == null)
			{
				return new string[0];
			}
			string[] array = new string[objects.Length];
			for (int i = 0; i < objects.Length; i++)
			{
				array[i] = objects[i].ToString();
			}
			return array;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ToUpperCaseFirstLetter(string str)
		{
			if (str == null || str.Length == 0)
			{
				// An empty string gives null, not an empty string.
				return null;
			}
			if (str.Length == 1)
			{
				return str.ToUpper();
			}
			// Only the first character is upper-cased, using the current culture, e.g. "abc"
			// becomes "Abc".
			return str.Substring(0, 1).ToUpper() + str.Substring(1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ReplaceAll(string src, string findex, string replacement)
		{
			string text = src;
			StringBuilder stringBuilder = new StringBuilder(text);
			int num = text.IndexOf(findex);
			int length = findex.Length;
			int length2 = replacement.Length;
			// The next search starts just past the inserted replacement, so text inside a
			// replacement is not replaced again. For example, "aXbX" with "X" replaced by "YY"
			// becomes "aYYbX", then "aYYbYY".
			while (num != -1)
			{
				stringBuilder.Remove(num, num + length - num);
				stringBuilder.Insert(num, replacement);
				text = stringBuilder.ToString();
				num = ILOG.J2CsMapping.Util.StringUtil.IndexOf(text, findex, num + length2);
			}
			return text;
		}
	}



}
