/*
 * Supplies a class driver made of placeholders. The root-class and XOM-class lookups throw
 * NotSupportedException, and the other getters return a tester, reader, writer, unknown checker,
 * invoker or constructor object whose single operation also throws. The one exception is a reader
 * for public static final attributes, which returns the attribute's initial value when that value
 * is an actual value. Each throwing helper is a nested class cached in a static field and created
 * on first request by its Singleton method. Create ignores the reflect argument.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrNoopDriver : IlrClassDriver 

    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrNoopDriver()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrClassDriver Create(IlrReflect reflect)
        {
            return new IlrNoopDriver();
        }

        /// <summary>
        /// Throws on every call, as does GetXOMClass, so this driver provides no class information.
        /// </summary>
        public virtual Type GetRootClass()
        {
            throw new NotSupportedException();
        }

        public virtual IlrClass GetXOMClass(object obj0)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// One tester is shared across all classes, and its IsInstance always throws.
        /// </summary>
        public virtual IlrClassDriver_Constants.ClassTester GetTester(IlrClass aclass)
        {
            return IlrNoopDriver.DynamicTester.Singleton();
        }

        /// <summary>
        /// All three modifiers must hold. For example, a public static attribute that is not final
        /// still gets the shared throwing Reader.
        /// </summary>
        public virtual IlrClassDriver_Constants.Reader GetReader(IlrAttribute attribute)
        {
            if((attribute.IsPublic() && attribute.IsStatic())
                && attribute.IsFinal())
            {
                // A new ConstantReader is built on each call, because each one holds the value of
                // its own attribute.
                return new IlrNoopDriver.ConstantReader(attribute.GetInitialValue());
            }
            return IlrNoopDriver.Reader.Singleton();
        }

        public virtual IlrClassDriver_Constants.Writer GetWriter(IlrAttribute attribute)
        {
            return IlrNoopDriver.Writer.Singleton();
        }

        /// <summary>
        /// The attribute is ignored, and one shared checker serves every attribute.
        /// </summary>
        public virtual IlrClassDriver_Constants.UnknownChecker GetUnknownChecker(IlrAttribute att)
        {
            return IlrNoopDriver.UnknownChecker.Singleton();
        }

        /// <summary>
        /// The method argument is not consulted, so every method gets the same throwing invoker.
        /// </summary>
        public virtual IlrClassDriver_Constants.Invoker GetInvoker(IlrMethod method)
        {
            return IlrNoopDriver.Invoker.Singleton();
        }

        /// <summary>
        /// The constructor argument is ignored in the same way.
        /// </summary>
        public virtual IlrClassDriver_Constants.Constructor GetConstructor(IlrConstructor constructor)
        {
            return IlrNoopDriver.Constructor.Singleton();
        }

        /// <summary>
        /// Placeholder tester with no state, so one instance serves every class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class DynamicTester : IlrClassDriver_Constants.ClassTester 

        {
            /// <summary>
            /// Null until the first Singleton call fills it, then reused.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.DynamicTester singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal DynamicTester()
            {
            }

            /// <summary>
            /// Creates the instance on the first call and returns the cached one afterwards. The
            /// other nested helpers follow the same pattern.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.DynamicTester Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.DynamicTester();
                return singleton;
            }

            public virtual bool IsInstance(object obj0)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared reader for attributes that are not public, static and final. Its Get always
        /// throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class Reader : IlrClassDriver_Constants.Reader 

        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Reader singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Reader()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Reader Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.Reader();
                return singleton;
            }

            public virtual object Get(object obj0)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reader that ignores the target object and returns a value fixed when the reader was
        /// created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class ConstantReader : IlrClassDriver_Constants.Reader
        {
            /// <summary>
            /// Set once in the constructor and returned unchanged by Get.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object value_ren;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ConstantReader(object constant)
            {
                // A null initial value and any value that is not an IlrActualValue both leave the
                // stored constant null. Only an IlrActualValue is unwrapped, through GetValue.
                if(constant == null)
                {
                    value_ren = null;
                    return;
                }
                if(constant is IlrActualValue)
                {
                    value_ren = ((IlrActualValue)constant).GetValue();
                    return;
                }
                value_ren = null;
            }

            /// <summary>
            /// The object argument is ignored, which fits the static attributes this reader is
            /// created for.
            /// </summary>
            public virtual object Get(object obj0)
            {
                return value_ren;
            }
        }

        /// <summary>
        /// Shared writer for every attribute, constant ones included. Set always throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class Writer : IlrClassDriver_Constants.Writer 

        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Writer singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Writer()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Writer Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.Writer();
                return singleton;
            }

            public virtual void Set(object obj0, object value_ren)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared placeholder for every constructor. NewInstance always throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class Constructor : IlrClassDriver_Constants.Constructor 
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Constructor singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Constructor()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Constructor Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.Constructor();
                return singleton;
            }

            public virtual object NewInstance(object[] arguments)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared checker for every attribute. IsUnknown always throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class UnknownChecker : IlrClassDriver_Constants.UnknownChecker
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.UnknownChecker singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal UnknownChecker()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.UnknownChecker Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.UnknownChecker();
                return singleton;
            }

            public virtual bool IsUnknown(object obj0)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared invoker for every method. Invoke always throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class Invoker : IlrClassDriver_Constants.Invoker 
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Invoker singleton;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Invoker()
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static IlrNoopDriver.Invoker Singleton()
            {
                if(singleton != null)
                {
                    return singleton;
                }
                singleton = new IlrNoopDriver.Invoker();
                return singleton;
            }

            public virtual object Invoke(object obj0, object[] arguments)
            {
                throw new NotSupportedException();
            }
        }
    }
}
