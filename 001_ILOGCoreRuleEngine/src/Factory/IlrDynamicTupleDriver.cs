/*
 * Class driver that lets the engine treat IlrDynamicTuple objects as instances of business
 * classes. Type tests go through the tuple's class, attribute reads and writes go by attribute
 * name into the tuple's values, and construction wraps an existing tuple. The factory methods
 * return small helper objects that capture a name or class once and are then called for each
 * object. Methods are not supported, so GetInvoker yields null.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using ILOG.CoreRuleEngine.Lut.Runtime;
    using ILOG.CoreRuleEngine.Bom;

    public class IlrDynamicTupleDriver : IlrClassDriver
    {
        internal IlrReflect reflect;

        public IlrDynamicTupleDriver(IlrReflect reflect)
        {
            this.reflect = reflect;
        }

        public static IlrClassDriver Create(IlrReflect reflect)
        {
            return new IlrDynamicTupleDriver(reflect);
        }

        public virtual Type GetRootClass()
        {
            return typeof(IlrDynamicTuple);
        }


        /// <summary>
        /// Returns null for any object that is not a dynamic tuple; otherwise resolves its class
        /// within this driver's reflect model.
        /// </summary>
        public virtual IlrClass GetXOMClass(Object obj0)
        {
            if (!(obj0 is IlrDynamicTuple))
            {
                return null;
            }

            return ((IlrDynamicTuple)obj0).GetXOMClass(reflect);
        }

        public virtual IlrClassDriver_Constants.ClassTester GetTester(IlrClass aclass)
        {
            return new DynamicTester(aclass);
        }

        public virtual IlrClassDriver_Constants.Reader GetReader(IlrAttribute attribute)
        {
            return new Reader(attribute.GetName());
        }

        public virtual IlrClassDriver_Constants.Writer GetWriter(IlrAttribute attribute)
        {
            return new Writer(attribute.GetName());
        }

        public virtual IlrClassDriver_Constants.UnknownChecker GetUnknownChecker(IlrAttribute attribute)
        {
            return new UnknownChecker(attribute.GetName());
        }

        public virtual IlrClassDriver_Constants.Invoker GetInvoker(IlrMethod method)
        {
            return null;
        }

        /// <summary>
        /// The created Constructor is bound to the constructor's declaring class, not to the
        /// constructor's own parameters.
        /// </summary>
        public virtual IlrClassDriver_Constants.Constructor GetConstructor(IlrConstructor constructor)
        {
            return new Constructor(constructor.GetDeclaringClass());
        }
        internal class DynamicTester : IlrClassDriver_Constants.ClassTester
        {
            internal IlrClass clazz;

            internal DynamicTester(IlrClass clazz)
            {
                this.clazz = clazz;
            }

            /// <summary>
            /// Resolves the tuple's class in the tester class's own object model before the
            /// assignability check, so a tuple created against another model is still matched by
            /// class name.
            /// </summary>
            public virtual bool IsInstance(Object arg)
            {
                if (!(arg is IlrDynamicTuple))
                {
                    return false;
                }

                IlrDynamicTuple atuple = (IlrDynamicTuple)arg;
                return clazz.IsAssignableFrom(atuple.GetXOMClass(clazz.GetObjectModel()));
            }
        }

        internal class Reader : IlrClassDriver_Constants.Reader
        {
            internal String fieldname;

            internal Reader(String fieldname)
            {
                this.fieldname = fieldname;
            }

            /// <summary>
            /// Casts without checking, so obj0 must be an IlrDynamicTuple or an
            /// InvalidCastException is thrown.
            /// </summary>
            public virtual Object Get(Object obj0)
            {
                return ((IlrDynamicTuple)obj0).GetValue(fieldname);
            }
        }

        internal class Writer : IlrClassDriver_Constants.Writer
        {
            internal String fieldname;

            internal Writer(String fieldname)
            {
                this.fieldname = fieldname;
            }

            public virtual void Set(Object obj0, Object value)
            {
                ((IlrDynamicTuple)obj0).SetValue(fieldname, value);
            }
        }

        internal class Constructor : IlrClassDriver_Constants.Constructor
        {
            internal IlrClass clazz;

            internal Constructor(IlrClass clazz)
            {
                this.clazz = clazz;
            }

            /// <summary>
            /// Expects the tuple to wrap as the first argument; any further arguments are ignored.
            /// </summary>
            public virtual Object NewInstance(Object[] arguments)
            {
                return new IlrDynamicTuple(clazz, (IlrTuple)arguments[0]);
            }
        }

        internal class UnknownChecker : IlrClassDriver_Constants.UnknownChecker
        {
            internal String fieldname;

            internal UnknownChecker(String fieldname)
            {
                this.fieldname = fieldname;
            }

            /// <summary>
            /// Reports every attribute as known, whatever the tuple holds.
            /// </summary>
            public virtual bool IsUnknown(Object obj0)
            {
                return false;
            }
        }
    }
}
