using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{

	using IList = System.Collections.IList;


	/// <summary>
	/// A run-time value that represents an array creation expression.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtNewArrayInstanceValue:IlrRtNaryValue
	{
		/// <summary>Current array initial values</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IList initValues;

		/// <summary>
		/// A boolean indicating whether a real array should be created or not.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool realArray;

		/// <summary>The array component type.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass componentType;

		/// <summary>the array total dimension</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int dimension;

		/// <summary>
		/// If a real arrayshould be created, this field contains lengths of all
		/// the array dimension
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList lengths;

		/// <summary>Required array type</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass arrayType;

		/// <summary>Creates a new array creation expression.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtNewArrayInstanceValue(IlrReflectClass type, IlrReflectClass compType, IlrRtValue[] arguments, int dimension):base(type, arguments)
		{
			this.realArray = true;
			this.componentType = compType;
			this.dimension = dimension;
		}

		/// <summary>Creates a new array creation expression</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtNewArrayInstanceValue(IlrReflectClass type, IlrReflectClass compType, int dimension, IList lengths, IList initValues):base(type, null)
		{
			// If initvalues is not null, it contains actual runtime values for the initial value
			// of the array being created.
			this.realArray = true;
			this.componentType = compType;
			this.initValues = initValues;
			this.dimension = dimension;

			// if lengths is not null, it contains all the specified array lengths. Otherwise, only the
			// least significant array length has been specified.
			this.lengths = lengths;
		}

		/// <summary>Returns the current array initial values expression.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetInitValuesAsVector()
		{
			return initValues;
		}

		/// <summary>Returns the current array initial values expression.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue[] GetInitValues()
		{
			int n = 0;
			if (initValues != null)
				n = initValues.Count;
			IlrRtValue[] values = new IlrRtValue[n];
			for (int i = 0; i < n; i++)
				values[i] = (IlrRtValue) initValues[i];
			return values;
		}

		/// <summary>Returns true if an actual array should be created.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetRealArray()
		{
			return this.realArray;
		}

		/// <summary>
		/// Sets true if an actual array should be created.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRealArray(bool realArray)
		{
			this.realArray = realArray;
		}

		/// <summary>
		/// Sets the array type.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetArrayType(IlrReflectClass arrayType)
		{
			this.arrayType = arrayType;
		}

		/// <summary>
		/// Gets the array type.
		/// </summary>
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetArrayType()
		{
			return this.arrayType;
		}

		/// <summary>
		/// The total number of dimensions, as given to the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetDimension()
		{
			return this.dimension;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetLengths()
		{
			return this.lengths;
		}

		/// <summary>
		/// Matching needs the same component type, equivalent arguments in the base, and
		/// structurally equivalent initial values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrRtNewArrayInstanceValue))
			{
				return false;
			}
			IlrRtNewArrayInstanceValue that = (IlrRtNewArrayInstanceValue) arg;

			// The base comparison runs after the component type check, so a type mismatch skips
			// comparing the arguments.
			if (!this.componentType.Equals(that.componentType) || !base.IsEquivalentTo(arg, level))
			{
				return false;
			}

			return this.IsEquivalentTo(arg, level, this.initValues, that.initValues);
		}

		/// <summary>
		/// Walks nested initial-value lists in parallel; each element is either a nested list,
		/// compared recursively, or a run-time value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsEquivalentTo(IlrRtValue arg, int level, IList values1, IList values2)
		{
			// Exactly one null list is a mismatch; two null lists count as equivalent.
			if ((values1 == null && values2 != null) || (values1 != null && values2 == null))
			{
				return false;
			}

			if (values1 != null)
			{
				IlrRtValue t1 = null;
				IlrRtValue t2 = null;

				// Lists of different lengths never match, e.g. three values against two.
				if (values1.Count != values2.Count)
				{
					return false;
				}

				int n = values1.Count;
				for (int i = 0; i < n; i++)
				{
					System.Object o1 = values1[i];
					System.Object o2 = values2[i];

					// Guards against a shape mismatch before the cast, since a nested list can
					// only match a nested list.
					if (o1 is IList && !(o2 is IList))
					{
						return false;
					}

					if (o1 is IlrRtValue && !(o2 is IlrRtValue))
					{
						return false;
					}

					// The recursion is only as deep as the initializer is nested, e.g. two levels
					// for a two-dimensional initializer.
					if (o1 is IList)
					{
						bool eq = this.IsEquivalentTo(arg, level, (IList) o1, (IList) o2);

						if (!eq)
						{
							return false;
						}
					}
					else
					{
						t1 = (IlrRtValue) o1;
						t2 = (IlrRtValue) o2;
						if (!t1.IsEquivalentTo(t2, level))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
