/*
 * Holds a native array, possibly multi-dimensional, together with its model class information.
 * Create builds the data with Arrays.NewInstance from a root element type and dimension lengths,
 * and derives the model array class by wrapping the component class once per dimension. Get and
 * Set walk nested arrays by index; when a class tester is given, Set first rejects values the
 * tester does not accept.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDynamicArray
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Type root;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass clazz;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass componentClass;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassDriver_Constants.ClassTester tester;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private object data;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int dim;

		/// <summary>
		/// Length of the first dimension, fixed at creation; inner dimensions are not tracked here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int length;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDynamicArray()
		{
			// Without a tester, Set does no type check of its own.
			tester = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrDynamicArray Create(Type root_0, IlrClass comp, int[] dims)
		{
			IlrDynamicArray ilrDynamicArray = new IlrDynamicArray();
			ilrDynamicArray.root = root_0;
			ilrDynamicArray.componentClass = comp;
			IlrClass ilrClass = ilrDynamicArray.componentClass;
			int i = 0;
			int num = dims.Length;
			// Example: dims {3, 4} on component C give C[] and then C[][], with dim 2 and length
			// 3.
			while (i < num)
			{
				ilrClass = ilrClass.GetArrayClass();
				i++;
			}
			ilrDynamicArray.clazz = ilrClass;
			ilrDynamicArray.dim = dims.Length;
			// dims must hold at least one entry, since dims[0] is read.
			ilrDynamicArray.length = dims[0];
			ilrDynamicArray.data = Arrays.NewInstance(root_0, dims);
			return ilrDynamicArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrDynamicArray Create(IlrClassDriver_Constants.ClassTester tester_0, Type root_1, IlrClass comp, int[] dims)
		{
			IlrDynamicArray ilrDynamicArray = Create(root_1, comp, dims);
			ilrDynamicArray.tester = tester_0;
			return ilrDynamicArray;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetData()
		{
			return data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Get(int index)
		{
			return Arrays.Get(data, index);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Get(int[] indexes)
		{
			// Each index descends one level, so fewer indexes than dimensions return an inner
			// array.
			object obj = data;
			int num = indexes.Length;
			int i = 0;
			while (i < num)
			{
				obj = Arrays.Get(obj, indexes[i]);
				i++;
			}
			return obj;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Set(int index, object value_ren)
		{
			// The value is checked before any index is used, so a rejected value leaves the array
			// unchanged.
			bool flag = tester != null && !tester.IsInstance(value_ren);
			if (flag)
			{
				throw new ArgumentException("The object type cannot be converted into " + componentClass.GetName());
			}
			Arrays.Set(data, index, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Set(int[] indexes, object value_ren)
		{
			bool flag = tester != null && !tester.IsInstance(value_ren);
			if (flag)
			{
				throw new ArgumentException("The object type cannot be converted into " + componentClass.GetName());
			}
			object obj = data;
			int i = 0;
			// Stops one level early so the last index addresses the element inside the innermost
			// array.
			int num = indexes.Length - 1;
			while (i < num)
			{
				obj = Arrays.Get(obj, indexes[i]);
				i++;
			}
			// A null inner array ends the call without storing the value.
			flag = obj != null;
			if (flag)
			{
				Arrays.Set(obj, indexes[indexes.Length - 1], value_ren);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass GetXOMClass()
		{
			return clazz;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetDimension()
		{
			return dim;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass GetComponentClass()
		{
			return componentClass;
		}
	}
}
