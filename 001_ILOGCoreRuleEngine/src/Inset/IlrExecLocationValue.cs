/*
 * Base class for values stored in an indexed slot of the match context. Subclasses decide how to
 * read the slot, while SetValue writes it. SetValue narrows boxed ints to byte or short when the
 * declared type is the reflected byte or short type, and it reports named assignments to the
 * context.
 */
namespace ILOG.CoreRuleEngine.Inset {
	using System;
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecLocationValue : IlrExecValue, IlrExecAssignable {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass type;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool rhsVariable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract override object GetValue(IlrMatchContext env);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecLocationValue(int index) {
            this.index = index;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecLocationValue(string name, IlrReflectClass type, int index, bool rhs) {
			this.name = name;
			this.type = type;
			this.index = index;
			this.rhsVariable = rhs;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetValue(object value, IlrMatchContext env) {
			// With no declared type, or with a null value, the value is stored without conversion.
			if (value == null || type == null) {
				env.SetLocationValue(index, value);
			} else {
                System.Type valueClass = value.GetType();
                IlrReflect reflect = type.GetReflect();
                Type INT_TYPE = (typeof(int));
                // Types are compared by reference with the instances returned by the reflect's
                // ByteType and ShortType.
                if ((object) type == (object) reflect.ByteType()) {
                    if (valueClass == INT_TYPE) {
                        int temp= (int)value;
                        // Example: a boxed int 65 is stored as byte 65; in an unchecked context
                        // the cast keeps only the low bits, so 300 becomes 44.
                        Byte arg = ((byte)temp);
                        env.SetLocationValue(index, arg);
                    } else {
                        env.SetLocationValue(index, value);
                    }
                } else if ((object) type == (object) reflect.ShortType()) {
                    if (valueClass == INT_TYPE) {
                        int temp= (int)value;
                        short arg = ((short)temp);
                        env.SetLocationValue(index, arg);
                    } else {
                        env.SetLocationValue(index, value);
                    }
                } else {
                    env.SetLocationValue(index, value);
                }
			}
            if (name != null) {
                // The notification receives the original argument, so a narrowed int is reported
                // as the int rather than as the byte or short actually stored.
                env.NotifyAssignVariable(name, type, value, rhsVariable);
            }
		}
    }
}
