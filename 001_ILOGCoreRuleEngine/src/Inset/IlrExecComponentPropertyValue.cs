/*
 * Reads and writes a component property of the object produced by an optional target expression,
 * so the class serves as both a computed value and an assignment target. For each direction, the
 * constructor picks the property's native MethodInfo when it has one and otherwise takes an
 * invoker from the property, and GetValue and SetValue follow that choice. Native calls go through
 * the breakpoint utilities when the context has debug notification on and through Helper.Invoke
 * otherwise. Exceptions from native calls go to the context's handler.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Inset.Debug;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.J2CsMapping.Reflect;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecComponentPropertyValue : IlrComputingValue, IlrExecAssignable {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectComponentProperty property;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Reflection.MethodInfo readMethod;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Reflection.MethodInfo writeMethod;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassDriver_Constants.Invoker readInvoker;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassDriver_Constants.Invoker writeInvoker;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecComponentPropertyValue(IlrExecValue obj, IlrReflectComponentProperty property) {
            this.objectValue = obj;
            this.property = property;
            // When a native read method exists, readInvoker stays null, and the reverse holds too;
            // a property that cannot be read leaves both null.
            if (property.CanRead()) {
                readMethod = ((System.Reflection.MethodInfo) property.GetNativeReadMethod());
                if (readMethod == null) {
                    readInvoker = property.GetReaderInvoker();
                }
            }
            if (property.CanWrite()) {
                writeMethod = ((System.Reflection.MethodInfo) property.GetNativeWriteMethod());
                if (writeMethod == null) {
                    writeInvoker = property.GetWriterInvoker();
                }
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer) {
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env) {
            object obj;
            // A null objectValue means the property is read with no target object, and the debug
            // path then makes a static call.
            if (objectValue == null) {
                obj = null;
            } else {
                obj = objectValue.GetValue(env);
            }
            // The invoker call sits outside the try block, so exceptions from readInvoker reach
            // the caller unhandled.
            if (readMethod == null) {
                object result = readInvoker.Invoke(obj, new Object[0]);
                return result;
            }
            try {
                if (env.debugNotification) {
                    if (obj == null) {
                        return IlrEclipseBreakpointUtils.InvokeStaticMethod(readMethod, null);
                    } else {
                        return IlrEclipseBreakpointUtils.InvokeMethod(readMethod, obj, null);
                    }
                } else {
                    return Helper.Invoke(readMethod, obj, (object[]) null);
                }
            } catch (System.MemberAccessException memberAccExc0) {
                // A member-access failure on read passes true as the handler's third argument;
                // every other read or write failure passes false.
                env.context.HandleException(memberAccExc0, readMethod, true);
            } catch (System.ArgumentException argExc0) {
                env.context.HandleException(argExc0, readMethod, false);
            } catch (System.Exception exc) {
                env.context.HandleException(exc, readMethod, false);
            }
            // Reached only when HandleException returns instead of throwing; the read then yields
            // null.
            return null;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetValue(object value, IlrMatchContext env) {
            object obj;
            if (objectValue == null) {
                obj = null;
            } else {
                obj = objectValue.GetValue(env);
            }
            // The value is wrapped as the single argument of the write method or invoker.
            Object[] args = new Object [] { value };
            // As with reads, the invoker write runs outside the try block.
            if (writeMethod == null) {
                writeInvoker.Invoke(obj, args);
                return;
            }
            try {
                if (env.debugNotification) {
                    if (obj == null) {
                        IlrEclipseBreakpointUtils.InvokeStaticMethod(writeMethod, args);
                    } else {
                        IlrEclipseBreakpointUtils.InvokeMethod(writeMethod, obj, args);
                    }
                } else {
                    Helper.Invoke(writeMethod, obj, args);
                }
            } catch (System.MemberAccessException memberAccExc1) {
                env.context.HandleException(memberAccExc1, writeMethod, false);
            } catch (System.ArgumentException argExc1) {
                env.context.HandleException(argExc1, writeMethod, false);
            } catch (System.Exception exc0) {
                env.context.HandleException(exc0, writeMethod, false);
            }
        }
    }
}
