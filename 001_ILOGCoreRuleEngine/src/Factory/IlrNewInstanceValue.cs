/*
 * Describes an object-creation expression: a resolved reflect constructor plus the argument values
 * held by IlrNaryValue. Some constructors receive the reflect constructor directly or map it from
 * a native ConstructorInfo or an IlrConstructor. Others derive it from a class by matching the
 * argument types in InitConstructor. The useVarArgs flag records whether that match needed the
 * varargs fallback, and the other accessors read the stored constructor.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.Reflection;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrNewInstanceValue : IlrNaryValue 
    {
        private IlrReflectConstructor constructor;

        private bool useVarArgs;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitConstructor(IlrReflectClass clazz)
        {
            // Argument types are read from the base, which the calling constructors have already
            // given the argument values.
            IlrReflectClass[] reflectArgumentTypes = GetReflectArgumentTypes();
            constructor = clazz.GetConstructor(reflectArgumentTypes);
            if (constructor == null)
            {
                constructor = clazz.GetVarargsConstructor(reflectArgumentTypes);
                if (constructor != null)
                {
                    useVarArgs = true;
                }
            }
            else
            {
                useVarArgs = false;
            }
        }

        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
        }

        public IlrNewInstanceValue(IlrReflect reflect)
            : base(reflect, null)
        {
            useVarArgs = false;
        }

        public IlrNewInstanceValue(IlrReflect reflect, Type clazz, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            useVarArgs = false;
            InitConstructor(reflect.MapClass(clazz));
        }

        public IlrNewInstanceValue(IlrReflect reflect, string className, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            useVarArgs = false;
            IlrReflectClass ilrReflectClass = reflect.FindClassByName(className);
            // A class name that does not resolve leaves constructor null, because InitConstructor
            // is never called.
            if(ilrReflectClass != null)
            {
                InitConstructor(ilrReflectClass);
            }
        }

        public IlrNewInstanceValue(IlrReflect reflect, ConstructorInfo constructor_0, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            useVarArgs = false;
            this.constructor = reflect.MapConstructor(constructor_0);
        }

        public IlrNewInstanceValue(IlrConstructor constructor_0, IlrValue[] arguments)
            : base((IlrReflect)constructor_0.GetObjectModel(), arguments)
        {
            useVarArgs = false;
            // Uses the reflect field set by the base constructor, which took it from the
            // constructor's object model.
            constructor = this.reflect.MapConstructor(constructor_0);
        }

        public IlrNewInstanceValue(IlrReflectClass clazz, IlrValue[] arguments)
            : base(clazz.GetReflect(), arguments)
        {
            useVarArgs = false;
            InitConstructor(clazz);
        }

        public IlrNewInstanceValue(IlrReflectConstructor constructor_0, IlrValue[] arguments)
            : base(constructor_0.GetReflect(), arguments)
        {
            useVarArgs = false;
            // Stored as given, so useVarArgs stays false even if this constructor takes variable
            // arguments.
            this.constructor = constructor_0;
        }

        /// <summary>
        /// Resolves the constructor again against the current arguments, and InitConstructor
        /// updates useVarArgs.
        /// </summary>
        public void SetConstructor(Type clazz)
        {
            InitConstructor(reflect.MapClass(clazz));
        }

        public void SetConstructor(string className)
        {
            IlrReflectClass ilrReflectClass = reflect.FindClassByName(className);
            if(ilrReflectClass != null)
            {
                InitConstructor(ilrReflectClass);
            }
        }

        /// <summary>
        /// This method and the accessors down to GetShortClassName dereference constructor, so it
        /// must be resolved first. GetReflectType and ToString handle null by returning null or the
        /// base text.
        /// </summary>
        public ConstructorInfo GetConstructor()
        {
            return constructor.GetNativeConstructor();
        }

        public IlrConstructor GetXOMConstructor()
        {
            return constructor.GetXOMConstructor();
        }

        public IlrReflectConstructor GetReflectConstructor()
        {
            return constructor;
        }

        public string GetClassName()
        {
            return constructor.GetDeclaringReflectClass().GetClassName();
        }

        public string GetShortClassName()
        {
            return constructor.GetDeclaringReflectClass().GetShortClassName();
        }

        public override IlrReflectClass GetReflectType()
        {
            return constructor == null ? null : constructor.GetDeclaringReflectClass();
        }

        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        public override string ToString()
        {
            return constructor != null ? "new " + constructor.GetDisplayName() : base.ToString();
        }

        public bool IsUsingVarArgs()
        {
            return useVarArgs;
        }
    }
}
