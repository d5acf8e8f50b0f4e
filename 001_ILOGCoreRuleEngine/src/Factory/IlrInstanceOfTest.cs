/*
 * Represents a test of whether a value is an instance of a class, holding the tested value and the
 * class as a type value. The accessors expose that class as a native type, as an IlrClass from its
 * XOM class, or as a reflect class.
 */
using System;

using ILOG.CoreRuleEngine.Bom;

using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrInstanceOfTest : IlrBaseTest
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue value;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassTypeValue type;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrInstanceOfTest(IlrValue value, IlrClassTypeValue type)
		{
			this.value = value;
			this.type = type;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetValue()
		{
			return value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTypeValue GetType()
		{
			return type;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type GetClassArgument()
		{
            // The cast assumes the reflect class is an IlrType; any other class raises
            // InvalidCastException.
            return ((IlrType)type.GetReflectValue()).GetNativeClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClass GetXOMClassArgument()
		{
			return (IlrClass)type.GetReflectValue().GetXOMClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetReflectClassArgument()
		{
			return type.GetReflectValue();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreTest(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}
