/*
 * Builds a dynamic array, possibly with several dimensions, while a rule is being evaluated. Both
 * constructors record the component class and the root type from that class's driver. GetValue
 * then evaluates the size of each dimension, creates the array through IlrDynamicArray.Create and,
 * if initializer expressions are present, fills it from initValues. The sizes come from the
 * inherited argument expressions, or from the separate lengths list when no arguments were given.
 * Explore passes the node to a visitor.
 */
namespace ILOG.CoreRuleEngine.Inset
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	


using IlrClass = ILOG.CoreRuleEngine.Bom.IlrClass;
	using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
	using IlrDynamicArray = ILOG.CoreRuleEngine.Factory.IlrDynamicArray;

    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecXOMNewArrayInstanceValue : IlrExecNaryValue
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClass componentClass;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Type rootClass;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList initValues;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int dimension;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList lengths;

        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMNewArrayInstanceValue(IlrReflectClass componentType, IlrExecValue[] arguments, int dimension) : base(arguments)
		{
			this.rootClass = componentType.GetDriver().GetRootClass();
			this.componentClass = (IlrClass) componentType.GetXOMClass();
			this.dimension = dimension;
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMNewArrayInstanceValue(IlrReflectClass componentType,
                  IlrExecValue[] arguments, 
                  int dimension, IList lengths, IList initValues) : base(arguments)
		{
			this.rootClass = componentType.GetDriver().GetRootClass();
			this.componentClass = (IlrClass) componentType.GetXOMClass();
			this.dimension = dimension;
            this.lengths = lengths;
            this.initValues = initValues;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env)
		{
			// Holds the size of the first dimension, which limits how many initializer values are
			// copied.
			int? length =  new Nullable<int>();

            int[] ldims = new int[dimension];
            // Each evaluated size must be a boxed int, because a null size makes .Value throw
            // InvalidOperationException. For example, with dimension 2 and sizes 3 and 4, ldims
            // becomes {3, 4} and length becomes 3.
            if (arguments != null)
            {
                object[] args = ComputeArguments(env);
                length = (int?)args[0];
                for (int i = 0; i < dimension; i++)
                {
                    ldims[i] = ((int?)args[i]).Value;
                }           
            }
            else
            {
                // Without arguments, the sizes come from the lengths list given to the second
                // constructor and are evaluated in the same context.
                IList dims = ComputeLengths(env, lengths);
                length = (int?)dims[0];
                for (int i = 0; i < dimension; i++)
                {
                    ldims[i] = ((int?)dims[i]).Value;
                }
            }

			IlrDynamicArray array = IlrDynamicArray.Create(rootClass, componentClass, ldims);
            if (initValues != null)
            {
                FillInitValues(env, array, length.Value);
            }
			return array;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FillInitValues(IlrMatchContext env, IlrDynamicArray array, int length)
		{
			IlrExecValue arg = null;
			// Evaluates initValues[0] through initValues[length - 1] in order, at fill time, and
			// stores each result at index i with array.Set. initValues must therefore hold at
			// least length entries, and any entries beyond that are ignored.
			for (int i = 0; i < length; i++) 
            {
				arg = (IlrExecValue) initValues[i];
				array.Set(i, arg.GetValue(env));
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
