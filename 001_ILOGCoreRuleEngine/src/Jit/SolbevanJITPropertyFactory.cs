/*
 * Builds a property of a class under construction and keeps its getter and setter as method
 * factories in the declaring class. Type, name and index parameters are meant to be set first.
 * Each accessor is built the first time GetGetMethodFactory or GetSetMethodFactory runs while the
 * matching bit is set in the access modifiers. It captures the type, name and index parameters as
 * they stand at that moment. Clearing an accessor, or dropping its bit through SetAccessModifiers,
 * also removes its method from the declaring class.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    using System;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections.Generics;

    public class SolbevanJITPropertyFactory : SolbevanJITMemberFactory, SolbevanJITProperty
    {
        public SolbevanJITPropertyFactory(SolbevanJITClassFactory declaringClass) : base(declaringClass)
        {
            this.type = null;
            this.name = null;
            this.indexParameters = new List<SolbevanJITLocal>();
            // 3 is GET | SET, so a new property is read-write until told otherwise.
            this.accessModifiers = 3;
            this.getMethodFactory = null;
            this.setMethodFactory = null;
        }

        public override void Clear()
        {
            // Clear leaves the access modifiers as they are. ClearMethods also takes the accessor
            // methods out of the declaring class.
            base.Clear();
            type = null;
            name = null;
            indexParameters.Clear();
            ClearMethods();
        }

        public void ClearMethods()
        {
            ClearGetMethod();
            ClearSetMethod();
        }

        public void ClearGetMethod()
        {
            if (getMethodFactory != null)
            {
                SolbevanJITClassFactory declaringClass = GetDeclaringClass();
                // The method is removed from the class as well as forgotten here. If GET is still
                // set, the next GetGetMethodFactory builds a new one.
                declaringClass.RemoveMethod(getMethodFactory);
                getMethodFactory = null;
            }
        }

        public void ClearSetMethod()
        {
            if (setMethodFactory != null)
            {
                SolbevanJITClassFactory declaringClass = GetDeclaringClass();
                declaringClass.RemoveMethod(setMethodFactory);
                setMethodFactory = null;
            }
        }

        public int GetAccessModifiers()
        {
            return accessModifiers;
        }

        /// <summary>
        /// Hides object.GetType and returns the property's JIT-model type, which stays null until
        /// SetType is called.
        /// </summary>
        public SolbevanJITType GetType()
        {
            return type;
        }

        public void SetType(SolbevanJITType type)
        {
            // An accessor that is already built keeps the type it was given when it was created.
            this.type = type;
        }

        public String GetName()
        {
            return name;
        }

        public void SetName(String name)
        {
            this.name = name;
        }

        public int GetIndexParameterCount()
        {
            return indexParameters.Count;
        }

        public SolbevanJITLocal GetIndexParameterAt(int index)
        {
            return indexParameters[index];
        }

        public SolbevanJITType GetIndexParameterTypeAt(int index)
        {
            SolbevanJITLocal parm = GetIndexParameterAt(index);
            return parm.GetType();
        }

        public String GetIndexParameterNameAt(int index)
        {
            SolbevanJITLocal parm = GetIndexParameterAt(index);
            return parm.GetName();
        }

        public void AddIndexParameter(SolbevanJITLocal parameter)
        {
            indexParameters.Add(parameter);
        }

        public void RemoveIndexParameter(SolbevanJITLocal parameter)
        {
            // IndexOf finds only the first matching entry, and a parameter that is not present is
            // ignored.
            int index = indexParameters.IndexOf(parameter);
            if (index >= 0)
            {
                indexParameters.RemoveAt(index);
            }
        }

        public SolbevanJITMethod GetGetMethod()
        {
            // Builds the getter if needed. Returns null when the GET bit is clear and no getter
            // exists yet.
            return GetGetMethodFactory();
        }

        public SolbevanJITMethod GetSetMethod()
        {
            return GetSetMethodFactory();
        }

        public Boolean IsIndexedBy(SolbevanJITType[] indexTypes)
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.IsIndexedBy(this, indexTypes);
        }

        public sealed override void Accept(SolbevanJITFactoryVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Setting bits never builds accessors; only clearing a bit with clearMethods true removes
        /// one. For example, going from 3 to 1 removes the setter and keeps the getter. With
        /// clearMethods false, an existing setter survives and is still returned, since the bit
        /// check only guards creation.
        /// </summary>
        public void SetAccessModifiers(int modifiers, Boolean clearMethods)
        {
            accessModifiers = modifiers;
            if (clearMethods)
            {
                if ((accessModifiers & SolbevanJITProperty_Constants.GET) == 0)
                {
                    ClearGetMethod();
                }
                if ((accessModifiers & SolbevanJITProperty_Constants.SET) == 0)
                {
                    ClearSetMethod();
                }
            }
        }

        public void SetAccessModifiers(int modifiers)
        {
            SetAccessModifiers(modifiers, true);
        }

        public SolbevanJITMethodFactory GetGetMethodFactory()
        {
            // The getter takes the property's modifiers, the name Get_ followed by the property
            // name, the property type as its return type, and the index parameters.
            if (((accessModifiers & SolbevanJITProperty_Constants.GET) != 0) && getMethodFactory == null)
            {
                SolbevanJITClassFactory declaringClass = GetDeclaringClass();
                SolbevanJITMethodFactory method = declaringClass.AddMethod();
                int methodModifiers = GetGetMethodModifiers();
                String methodName = GetGetMethodName();
                method.SetModifiers(methodModifiers);
                method.SetName(methodName);
                method.SetReturnType(type);
                AddIndexParameters(method);
                getMethodFactory = method;
            }
            return getMethodFactory;
        }

        public SolbevanJITMethodFactory GetSetMethodFactory()
        {
            if (((accessModifiers & SolbevanJITProperty_Constants.SET) != 0) && setMethodFactory == null)
            {
                SolbevanJITClassFactory declaringClass = GetDeclaringClass();
                SolbevanJITMethodFactory method = declaringClass.AddMethod();
                int methodModifiers = GetSetMethodModifiers();
                String methodName = GetSetMethodName();
                SolbevanJITReflect reflect = GetReflect();
                // The setter returns void and takes its value parameter after any index
                // parameters, so an indexer's setter is (indexes..., value).
                SolbevanJITType voidType = reflect.GetVoidType();
                SolbevanJITLocal valueParm = new SolbevanJITLocal(0, type, "value");
                method.SetModifiers(methodModifiers);
                method.SetName(methodName);
                method.SetReturnType(voidType);
                AddIndexParameters(method);
                method.AddParameter(valueParm);
                setMethodFactory = method;
            }
            return setMethodFactory;
        }

        public int GetGetMethodModifiers()
        {
            return GetModifiers();
        }

        public String GetGetMethodName()
        {
            // For the name Count this gives Get_Count.
            return ("Get_" + name);
        }

        public int GetSetMethodModifiers()
        {
            return GetModifiers();
        }

        public String GetSetMethodName()
        {
            return ("Set_" + name);
        }

        private void AddIndexParameters(SolbevanJITMethodFactory method)
        {
            int c = GetIndexParameterCount();
            for (int i = 0; i < c; i++)
            {
                SolbevanJITLocal parm = GetIndexParameterAt(i);
                // Each accessor gets new SolbevanJITLocal objects built from the index parameters
                // instead of sharing this property's list entries.
                SolbevanJITLocal newParm = new SolbevanJITLocal(parm);
                method.AddParameter(newParm);
            }
        }
        private SolbevanJITType type;
        private String name;
        private IList<SolbevanJITLocal> indexParameters;
        /// <summary>
        /// Bit set of SolbevanJITProperty_Constants.GET and SET.
        /// </summary>
        private int accessModifiers;
        /// <summary>
        /// Null until built on demand and again after it is cleared.
        /// </summary>
        private SolbevanJITMethodFactory getMethodFactory;
        private SolbevanJITMethodFactory setMethodFactory;
    }

}
