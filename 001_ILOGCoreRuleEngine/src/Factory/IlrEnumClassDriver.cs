/*
 * Class driver for enumerated values represented as IlrEnumObject. It recognizes such objects,
 * tests their class, and reads static attributes by returning an enum object named after the
 * attribute. Writers, unknown checkers, invokers and constructors are not offered, so those
 * factories return null.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using ILOG.CoreRuleEngine.Bom;

    public class IlrEnumClassDriver : IlrClassDriver
    {
        internal IlrReflect reflect;

        public IlrEnumClassDriver(IlrReflect reflect)
        {
            this.reflect = reflect;
        }

        public static IlrClassDriver Create(IlrReflect reflect)
        {
            return new IlrEnumClassDriver(reflect);
        }

        public virtual Type GetRootClass()
        {
            return typeof(IlrEnumObject);
        }


        public virtual IlrClass GetXOMClass(Object obj0)
        {
            if (!(obj0 is IlrEnumObject))
            {
                return null;
            }

            return ((IlrEnumObject)obj0).GetXOMClass(reflect);
        }

        public virtual IlrClassDriver_Constants.ClassTester GetTester(IlrClass aclass)
        {
            return new DynamicTester(aclass);
        }

        /// <summary>
        /// Only static attributes get a reader; for instance attributes the driver returns null.
        /// For a static attribute RED declared on Color, the reader yields an IlrEnumObject of
        /// class Color whose ToString gives "RED".
        /// </summary>
        public virtual IlrClassDriver_Constants.Reader GetReader(IlrAttribute attribute)
        {
            if (attribute.IsStatic())
            {
                return new StaticReader(attribute.GetDeclaringClass(), attribute.GetName());
            }
            return null;
        }

        public virtual IlrClassDriver_Constants.Writer GetWriter(IlrAttribute attribute)
        {
            return null;
        }

        public virtual IlrClassDriver_Constants.UnknownChecker GetUnknownChecker(IlrAttribute attribute)
        {
            return null;
        }

        public virtual IlrClassDriver_Constants.Invoker GetInvoker(IlrMethod method)
        {
            return null;
        }

        public virtual IlrClassDriver_Constants.Constructor GetConstructor(IlrConstructor constructor)
        {
            return null;
        }
        internal class DynamicTester : IlrClassDriver_Constants.ClassTester
        {
            internal IlrClass clazz;

            internal DynamicTester(IlrClass clazz)
            {
                this.clazz = clazz;
            }

            /// <summary>
            /// Rejects every object that is not an IlrEnumObject; otherwise matches by class after
            /// resolving the object's class in the tester's object model.
            /// </summary>
            public virtual bool IsInstance(Object arg)
            {
                if (!(arg is IlrEnumObject))
                {
                    return false;
                }

                IlrEnumObject objj = (IlrEnumObject)arg;
                return clazz.IsAssignableFrom(objj.GetXOMClass(clazz.GetObjectModel()));
            }
        }

        /// <summary>
        /// Builds its enum object once at creation; Get ignores its argument and returns that same
        /// instance on every call.
        /// </summary>
        internal class StaticReader : IlrClassDriver_Constants.Reader
        {
            internal IlrEnumObject obj;

            internal StaticReader(IlrClass clazz, String fieldname)
            {
                obj = new IlrEnumObject(clazz, fieldname);
            }

            public virtual Object Get(Object obj0)
            {
                return obj;
            }
        }
    }
}
