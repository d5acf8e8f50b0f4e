/*
 * Static helpers that rewrite model types: erasing generic information down to a raw class,
 * substituting type parameters through lookup maps, and rebuilding self-referencing generic types
 * without their cycles. Each one handles a type by kind (class, array, generic use, wildcard or
 * type variable) and calls itself on component types, type arguments or bounds. New wildcards come
 * from the model's factory, and new generic uses come from the generic info's
 * BindGenericParameters. GetUnrecursiveType and GetUnrecursiveBounds call each other and share the
 * caller's dejaVu set, copying it for each branch.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util {

    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Bom.Util;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrGenericUtilities
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ILOG.CoreRuleEngine.Bom.IlrType EraseGenericInfo(ILOG.CoreRuleEngine.Bom.IlrType type)
        {
            // A generic class use becomes its raw class, and a class with no generic info stays
            // itself. A type variable is erased through its first bound, and any kind not tested
            // here is returned unchanged. Example: a variable whose first bound is a generic class
            // use erases to that class's raw class.
            if (type.IsClass())
            {
                ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo = 
                    ((ILOG.CoreRuleEngine.Bom.IlrClass)type).GetGenericInfo();
                return (genericInfo == null) ? type : genericInfo.GetRawClass();
            }
            else if (type.IsTypeVariable())
            {
                ILOG.CoreRuleEngine.Bom.IlrType[] bounds = 
                    ((ILOG.CoreRuleEngine.Bom.IlrTypeVariable)type).GetBounds();
                // Only bounds[0] is used, so a variable must have at least one bound or the index
                // throws.
                return EraseGenericInfo(bounds[0]);
            }
            else if (type.IsWildcardType())
            {
                throw new ILOG.J2CsMapping.RuntimeException("NYI");
            }
            else 
                return type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ILOG.CoreRuleEngine.Bom.IlrType MapParameter(
            ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableObjectModel model, 
            ILOG.CoreRuleEngine.Bom.IlrType originParameter,
            System.Collections.IDictionary classParameterMap,
            System.Collections.IDictionary otherParameterMap)
        {
            // The class map is consulted first, so when both maps hold the same key the class map
            // wins. A found value is returned as is and is not mapped again. A null map or a null
            // lookup result means no substitution from that map.
            if (classParameterMap != null)
            {
                ILOG.CoreRuleEngine.Bom.IlrType mappedParameter = 
                    (ILOG.CoreRuleEngine.Bom.IlrType) classParameterMap[originParameter];
                if (mappedParameter != null)
                    return mappedParameter;
            }
            if (otherParameterMap != null)
            {
                ILOG.CoreRuleEngine.Bom.IlrType mappedParameter = 
                    (ILOG.CoreRuleEngine.Bom.IlrType) otherParameterMap[originParameter];
                if (mappedParameter != null)
                    return mappedParameter;
            }

            // With no direct mapping, the type is rebuilt from its parts. A type variable absent
            // from both maps, and any other unmatched kind, comes back as the same object.
            ILOG.CoreRuleEngine.Bom.IlrType res = originParameter;
            if (originParameter.IsClass())
            {
                ILOG.CoreRuleEngine.Bom.IlrClass originClassParameter = (ILOG.CoreRuleEngine.Bom.IlrClass) originParameter;
                if (originClassParameter.IsArray())
                {
                    ILOG.CoreRuleEngine.Bom.IlrType mappedComponentType = 
                        MapParameter(model, originClassParameter.GetComponentType(), classParameterMap, otherParameterMap);
                    // Arrays are handled through their component type: with T mapped to String,
                    // T[] becomes the array type of String.
                    res = mappedComponentType.GetArrayType();
                }
                else if (originClassParameter.GetGenericInfo() != null)
                {
                    ILOG.CoreRuleEngine.Bom.IlrType[] originTypeParameters = 
                        originClassParameter.GetGenericInfo().GetTypeParameters();
                    bool mapped = false;
                    ILOG.CoreRuleEngine.Bom.IlrType[] mappedTypeParameters = 
                        new ILOG.CoreRuleEngine.Bom.IlrType[originTypeParameters.Length];
                    for (int i = 0; i < originTypeParameters.Length; i++)
                    {
                        mappedTypeParameters[i] = 
                            MapParameter(model, originTypeParameters[i], classParameterMap, otherParameterMap);
                        // The flag turns true once any argument comes back different by !=. When
                        // none does, the original class use is returned rather than a new binding.
                        // Example: List<T> with T mapped to String binds List<String>, while
                        // List<String> with empty maps stays the same object.
                        mapped = mapped || mappedTypeParameters[i] != originTypeParameters[i];
                    }
                    if (mapped)
                        res = originClassParameter.GetGenericInfo().BindGenericParameters(mappedTypeParameters);
                }
            }
            else if (originParameter is ILOG.CoreRuleEngine.Bom.IlrWildcardType)
            {
                ILOG.CoreRuleEngine.Bom.IlrWildcardType originWildcardType = (ILOG.CoreRuleEngine.Bom.IlrWildcardType) originParameter;
                // Upper and lower bounds are mapped separately, and a null bounds array stays
                // null. The shared flag means a change on either side creates one new wildcard
                // carrying both mapped arrays.
                ILOG.CoreRuleEngine.Bom.IlrType[] originBounds = originWildcardType.GetUpperBounds();
                ILOG.CoreRuleEngine.Bom.IlrType[] mappedBounds = null;
                bool mapped = false;
                if (originBounds != null)
                {
                    mappedBounds = new ILOG.CoreRuleEngine.Bom.IlrType[originBounds.Length];
                    for (int i = 0; i < originBounds.Length; i++)
                    {
                        mappedBounds[i] = 
                            MapParameter(model, originBounds[i], classParameterMap, otherParameterMap);
                        mapped = mapped || mappedBounds[i] != originBounds[i];
                    }
                }
                ILOG.CoreRuleEngine.Bom.IlrType[] mappedLowerBounds = null;
                originBounds = originWildcardType.GetLowerBounds();
                if (originBounds != null)
                {
                    mappedLowerBounds = new ILOG.CoreRuleEngine.Bom.IlrType[originBounds.Length];
                    for (int i = 0; i < originBounds.Length; i++)
                    {
                        mappedLowerBounds[i] = 
                            MapParameter(model, originBounds[i], classParameterMap, otherParameterMap);
                        mapped = mapped || mappedLowerBounds[i] != originBounds[i];
                    }
                }
                if (mapped)
                {
                    // The model is used only here, to get a factory for the new wildcard; the
                    // original wildcard is not modified.
                    ILOG.CoreRuleEngine.Bom.IlrWildcardType mappedWildcardType = model.GetModelFactory().CreateWildcardType();
                    mappedWildcardType.SetUpperBounds(mappedBounds);
                    mappedWildcardType.SetLowerBounds(mappedLowerBounds);
                    res = mappedWildcardType;
                }
            }
            return res;
        }

        /// <summary>
        /// Rebuilds a type so it no longer refers back to itself. Every type on the path down to the
        /// current one is recorded in dejaVu, and meeting one of them again returns null so the
        /// cycle is cut. The caller owns dejaVu, and it must start empty for a fresh walk.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ILOG.CoreRuleEngine.Bom.IlrType GetUnrecursiveType(
            ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableObjectModel model, 
            ILOG.CoreRuleEngine.Bom.IlrType type, ISet dejaVu)
        {
            // A type already on the current path closes a cycle and yields null. The type is added
            // before descending so that its own arguments and bounds can detect it.
            if (J2CsMapping.Collections.Collections.Contains(type, dejaVu))
                return null;
            J2CsMapping.Collections.Collections.Add(dejaVu, type);
            if (type.IsClass())
            {
                ILOG.CoreRuleEngine.Bom.IlrClass typeAsClass = (ILOG.CoreRuleEngine.Bom.IlrClass) type;
                ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericClass = typeAsClass.GetGenericInfo();
                if (genericClass != null)
                {
                    // A fully bound generic use is returned without walking its arguments, as is a
                    // non-generic class below.
                    if (genericClass.IsFullyBound())
                        return type;
                    ILOG.CoreRuleEngine.Bom.IlrType[] originalTypeParameter = genericClass.GetTypeParameters();
                    ILOG.CoreRuleEngine.Bom.IlrType[] unrecursiveTypeParameters = 
                        new ILOG.CoreRuleEngine.Bom.IlrType[originalTypeParameter.Length];
                    for (int i = 0; i < originalTypeParameter.Length; i++)
                    {
                        // Each parameter is walked with its own copy of dejaVu: a parameter that
                        // closes a cycle becomes null and is passed on to the binding as null, but
                        // a type repeated by a sibling parameter is kept.
                        unrecursiveTypeParameters[i] = GetUnrecursiveType(model, originalTypeParameter[i], new HashedSet(dejaVu));
                    }
                    return genericClass.BindGenericParameters(unrecursiveTypeParameters);
                }
                return type;
            }
            else if (type.IsWildcardType())
            {
                ILOG.CoreRuleEngine.Bom.IlrWildcardType wcType = (ILOG.CoreRuleEngine.Bom.IlrWildcardType) type;
                // When lower bounds exist, the new wildcard gets only the rebuilt lower bounds and
                // the upper bounds are not carried over. Otherwise only the upper bounds, if any,
                // are rebuilt, and a wildcard with neither becomes a fresh wildcard with no bounds
                // set.
                ILOG.CoreRuleEngine.Bom.IlrType[] bounds = wcType.GetLowerBounds();
                if (bounds != null)
                {
                    ILOG.CoreRuleEngine.Bom.IlrType[] unrecursiveBounds = GetUnrecursiveBounds(model, bounds, dejaVu);
                    ILOG.CoreRuleEngine.Bom.IlrWildcardType res = model.GetModelFactory().CreateWildcardType();
                    res.SetLowerBounds(unrecursiveBounds);
                    return res;
                }
                else
                {
                    ILOG.CoreRuleEngine.Bom.IlrWildcardType res = model.GetModelFactory().CreateWildcardType();
                    if ((bounds = wcType.GetUpperBounds()) != null)
                    {
                        ILOG.CoreRuleEngine.Bom.IlrType[] unrecursiveBounds = 
                            GetUnrecursiveBounds(model, bounds, dejaVu);
                        res.SetUpperBounds(unrecursiveBounds);
                    }
                    return res;
                }
            }
            else if (type.IsTypeVariable())
            {
                ILOG.CoreRuleEngine.Bom.IlrTypeVariable typeVariable = 
                    (ILOG.CoreRuleEngine.Bom.IlrTypeVariable) type;
                ILOG.CoreRuleEngine.Bom.IlrType[] bounds = typeVariable.GetBounds();
                // A type variable is replaced by its rebuilt first bound. It is walked with the
                // same dejaVu rather than a copy, so the variable itself stays on the path, and it
                // needs at least one bound.
                return GetUnrecursiveType(model, bounds[0], dejaVu);
            }
            // Any kind other than class, wildcard or type variable yields null, the same value
            // that marks a cycle.
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static ILOG.CoreRuleEngine.Bom.IlrType[] GetUnrecursiveBounds(
            ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableObjectModel model, 
            ILOG.CoreRuleEngine.Bom.IlrType[] bounds, ISet dejaVu)
        {
            // Each bound is rebuilt with its own copy of dejaVu, and bounds that come back null
            // are dropped rather than kept as null entries. Example: bounds [A, B], where B leads
            // back to a type on the path, give an array holding only A's rebuilt form, length 1.
            // An empty input gives an empty array.
            ILOG.CoreRuleEngine.Bom.IlrType[] unrecursiveBounds = 
                new ILOG.CoreRuleEngine.Bom.IlrType[bounds.Length];
            int numberOfFilteredBounds = 0;
            for (int j = 0; j < bounds.Length; j++)
            {
                ILOG.CoreRuleEngine.Bom.IlrType unrecursiveBound = 
                    GetUnrecursiveType(model, bounds[j], new HashedSet(dejaVu));
                if (unrecursiveBound != null)
                    unrecursiveBounds[numberOfFilteredBounds++] = unrecursiveBound;
            }
            // The array is shrunk only when something was dropped; otherwise the first array is
            // returned as is.
            if (numberOfFilteredBounds != unrecursiveBounds.Length)
            {
                ILOG.CoreRuleEngine.Bom.IlrType[] tmpBounds = 
                    new ILOG.CoreRuleEngine.Bom.IlrType[numberOfFilteredBounds];
                Array.Copy(unrecursiveBounds, 0, tmpBounds, 0, numberOfFilteredBounds);
                unrecursiveBounds = tmpBounds;
            }
            return unrecursiveBounds;
        }
    }
}
