/*
 * Describes an array-creation expression through a component type, a dimension count, optional
 * per-dimension lengths and optional initial values. The argument list is kept by IlrNaryValue.
 * The constructors resolve the component type from a native Type, a class name or a reflect class,
 * and InitComponentType stores it. GetReflectType derives the full array type by wrapping the
 * component type once per dimension. ExploreValue passes the value to a factory explorer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrNewArrayInstanceValue : IlrNaryValue 
    {
        /// <summary>
        /// Element type of the array. It stays null with the reflect-only constructor, and
        /// GetReflectType, GetJavaComponentType and ToString check for that case.
        /// </summary>
        private IlrReflectClass componentType;

        private IList initValues;

        /// <summary>
        /// Every constructor sets this to true, and only SetRealArray changes it.
        /// </summary>
        private bool realArray;

        /// <summary>
        /// Number of array levels added to the component type. It stays zero unless one of the two
        /// IlrReflectClass constructors supplies it.
        /// </summary>
        private int dimension;

        private IList lengths;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass arrayType;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitComponentType(IlrReflectClass clazz)
        {
            componentType = clazz;
        }

        public int GetDimension()
        {
            return dimension;
        }

        public IList GetLengths()
        {
            return lengths;
        }

        public void SetArrayType(IlrReflectClass arrayType_0)
        {
            arrayType = arrayType_0;
        }

        public IlrReflectClass GetArrayType()
        {
            return arrayType;
        }

        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
        }

        public IlrNewArrayInstanceValue(IlrReflect reflect)
            : base(reflect, null)
        {
            realArray = true;
        }

        public IlrNewArrayInstanceValue(IlrReflect reflect, Type clazz, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            realArray = true;
            InitComponentType(reflect.MapClass(clazz));
        }

        public IlrNewArrayInstanceValue(IlrReflect reflect, string className, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            realArray = true;
            IlrReflectClass ilrReflectClass = reflect.FindClassByName(className);
            InitComponentType(ilrReflectClass);
        }

        public IlrNewArrayInstanceValue(IlrReflectClass clazz, IlrValue[] arguments, int dimension_0)
            : base(clazz.GetReflect(), arguments)
        {
            realArray = true;
            InitComponentType(clazz);
            this.dimension = dimension_0;
        }

        public IlrNewArrayInstanceValue(IlrReflectClass clazz, int dimension_0, IList lengths_1, IList initValues_2)
            : base(clazz.GetReflect(), null)
        {
            realArray = true;
            InitComponentType(clazz);
            this.initValues = initValues_2;
            this.dimension = dimension_0;
            this.lengths = lengths_1;
        }

        /// <summary>
        /// Returns null rather than an empty iterator when no initial values were given.
        /// </summary>
        public IIterator EnumerateInitValues()
        {
            return initValues != null ? new IteratorAdapter(initValues.GetEnumerator()) : (IIterator)null;
        }

        public IlrClass GetXOMComponentType()
        {
            return (IlrClass)componentType.GetXOMClass();
        }

        public IlrReflectClass GetComponentType()
        {
            return componentType;
        }

        /// <summary>
        /// Reads the component type through GetComponentType and returns null when none is set.
        /// </summary>
        public Type GetJavaComponentType()
        {
            IlrReflectClass componentType = GetComponentType();
            return componentType != null ? ((IlrType)componentType).GetNativeClass() : null;
        }

        /// <summary>
        /// Unlike GetJavaComponentType, this method and GetShortClassName need a component type to
        /// be set.
        /// </summary>
        public string GetClassName()
        {
            return componentType.GetClassName();
        }

        public string GetShortClassName()
        {
            return componentType.GetShortClassName();
        }

        public override IlrReflectClass GetReflectType()
        {
            // Without a component type the array type cannot be derived, so null is returned.
            if(componentType == null)
            {
                return null;
            }
            IlrReflectClass ilrReflectClass = componentType;
            // Example: a component type int with dimension 2 becomes int[] and then int[][], one
            // GetReflectArrayClass call per level. With dimension 0 the component type itself is
            // returned.
            for(int i = 0; i < dimension; i++)
            {
                ilrReflectClass = ilrReflectClass.GetReflectArrayClass();
            }
            return ilrReflectClass;
        }

        public IList GetInitValues()
        {
            return initValues;
        }

        /// <summary>
        /// Copies the list into a new array sized to its count. A null list gives null, not an
        /// empty array.
        /// </summary>
        public IlrValue[] GetInitValuesAsArray()
        {
            if(initValues == null)
            {
                return null;
            }
            return (IlrValue[])(object[])Collections.ToArray(initValues, new IlrValue[initValues.Count]);
        }

        public void SetRealArray(bool real)
        {
            realArray = real;
        }

        public bool GetRealArray()
        {
            return realArray;
        }

        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// The text shows the component's display name followed by one pair of brackets. Without a
        /// component type, the base text is used.
        /// </summary>
        public override string ToString()
        {
            return componentType != null ? "new " + ((IlrModelElement)componentType).GetDisplayName() + "[]" : base.ToString();
        }
    }
}
