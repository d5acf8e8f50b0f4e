/*
 * Adds to a class under construction static lookup methods that return runtime class and type
 * objects by integer index, caching each one in an array field, and finishes that class with a
 * class initializer, covariant bridge methods and a check for unimplemented interface methods.
 * Call PrepareClassFactory first. During code generation, GetGetClassExpr and GetGetTypeExpr
 * register a type in the class factory's reference lists, create the lookup method's header on
 * first use, and return a call that passes the registered index. CompleteClassFactory then runs
 * last: it adds the array fields and writes the lookup bodies, because only then are the reference
 * counts final. The adapter's shared state is the wrapped class factory plus the four cached field
 * and method factories.
 */
using System;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    using ILOG.CoreRuleEngine.Jit.Lang;
    using ILOG.J2CsMapping.Collections.Generics;
	/// <summary>
	/// Wraps one class factory. PrepareClassFactory resets the cached members below, so a prepare
	/// and complete cycle can run again on the same adapter.
	/// </summary>
	class SolbevanJITCSharpClassFactoryAdapter : SolbevanJITClassFactoryAdapter
    {
        /// <summary>
        /// $CLASSES is the cache array that the generated $getClass method fills. $TYPES plays the
        /// same role for $getType.
        /// </summary>
        const string CLASSES_FIELD_NAME = "$CLASSES";
        const string GETCLASS_METHOD_NAME = "$getClass";
        const string TYPES_FIELD_NAME = "$TYPES";
        const string GETTYPE_METHOD_NAME = "$getType";
        const string CLASSINITIALIZER_METHOD_NAME = "<clinit>";

        /// <summary>
        /// When true, SearchForUnimplementedMethods prints each interface method left without an
        /// implementation to the console. When false, that check has no visible effect.
        /// </summary>
        bool DEBUG = false;

        /// <summary>
        /// The class being built. Every field, method and constructor made here is added to it, and
        /// its class and type reference lists supply the indices that the generated switches test.
        /// </summary>
        SolbevanJITClassFactory classFactory;
        /// <summary>
        /// Set only by CompleteClassReferences, after every class reference is known, so it is null
        /// while code generation is still running.
        /// </summary>
        [NonSerialized]
        SolbevanJITFieldFactory classesField;
        /// <summary>
        /// Created by the first GetGetClassExpr call after a prepare. Its being non-null is the
        /// only signal that makes CompleteClassReferences emit the field and the body.
        /// </summary>
        [NonSerialized]
        SolbevanJITMethodFactory getClassMethod;
        /// <summary>
        /// Set only by CompleteTypeReferences, and null until then.
        /// </summary>
        [NonSerialized]
        SolbevanJITFieldFactory typesField;
        /// <summary>
        /// Created by the first GetGetTypeExpr call. Being non-null makes CompleteTypeReferences
        /// emit $TYPES and the body.
        /// </summary>
        [NonSerialized]
        SolbevanJITMethodFactory getTypeMethod;

        /// <summary>
        /// Leaves the adapter with no class factory. Only the public constructor supplies one.
        /// </summary>
        internal SolbevanJITCSharpClassFactoryAdapter()
        {
            classFactory = null;
            classesField = null;
            getClassMethod = null;
            typesField = null;
            getTypeMethod = null;
        }

        public SolbevanJITCSharpClassFactoryAdapter(SolbevanJITClassFactory ilxjitclassfactory)
        {
            classFactory = ilxjitclassfactory;
            classesField = null;
            getClassMethod = null;
            typesField = null;
            getTypeMethod = null;
        }

        public SolbevanJITClassFactory GetClassFactory()
        {
            return classFactory;
        }

        /// <summary>
        /// Returns an expression that calls $getClass with the index AddClassReference gives for
        /// this type. That same index later becomes a case label in the body built by
        /// SetGetClassMethodBody, so a type registered third maps to case 2 if the indices count
        /// from zero. The first call only adds the method header; the body waits until
        /// CompleteClassReferences runs.
        /// </summary>
        public SolbevanJITExpr GetGetClassExpr(SolbevanJITType ilxjittype)
        {
            if (getClassMethod == null)
            {
                AddGetClassMethodHeader();
            }
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            // The index is embedded as an int literal, so it must stay valid for the final
            // reference list that SetGetClassMethodBody walks.
            int i = classFactory.AddClassReference(ilxjittype);
            SolbevanJITIntExpr iilxjitintexpr = ilxjitnodefactory.MakeInt(i);
            return ilxjitnodefactory.MakeInvoke(getClassMethod, new SolbevanJITExpr[1] { iilxjitintexpr });
        }

        /// <summary>
        /// Works like GetGetClassExpr, but uses the type reference list and $getType. Class and
        /// type indices are counted separately, so one type can have different numbers in the two
        /// lists.
        /// </summary>
        public SolbevanJITExpr GetGetTypeExpr(SolbevanJITType ilxjittype)
        {
            if (getTypeMethod == null)
            {
                AddGetTypeMethodHeader();
            }
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            int i = classFactory.AddTypeReference(ilxjittype);
            SolbevanJITIntExpr iilxjitintexpr = ilxjitnodefactory.MakeInt(i);
            return ilxjitnodefactory.MakeInvoke(getTypeMethod, new SolbevanJITExpr[1] { iilxjitintexpr });
        }

        /// <summary>
        /// Call before generating any code that uses the lookup expressions. It forgets headers
        /// from an earlier run, so a new one is made on demand.
        /// </summary>
        public void PrepareClassFactory()
        {
            PrepareClassReferences();
            PrepareTypeReferences();
        }

        /// <summary>
        /// Call after all code generation. The fields and bodies need the final reference counts,
        /// and each step runs in the order shown, with the unimplemented-method check last.
        /// </summary>
        public void CompleteClassFactory()
        {
            CompleteClassReferences();
            CompleteTypeReferences();
            CompleteClassInitializers();
            AddCoVariantMethods();
            SearchForUnimplementedMethods();
        }

        void PrepareClassReferences()
        {
            classesField = null;
            getClassMethod = null;
        }

        /// <summary>
        /// Does nothing if GetGetClassExpr was not called since the last prepare, so a class that
        /// never needs a lookup gets neither the field nor the method. The field is added first
        /// because the body refers to it.
        /// </summary>
        void CompleteClassReferences()
        {
            if (getClassMethod != null)
            {
                AddClassesField();
                SetGetClassMethodBody();
            }
        }

        /// <summary>
        /// Declares the cache as an array of the runtime class type, using modifier value 18, the
        /// same value the $getClass header gets. The array itself is allocated by the generated
        /// method body, not here.
        /// </summary>
        void AddClassesField()
        {
            SolbevanJITFieldFactory ilxjitfieldfactory = classFactory.AddField();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetClassType();
            SolbevanJITType ilxjittype = ilxjitnativeclass.GetArrayType();
            int i = 18;
            ilxjitfieldfactory.SetModifiers(i);
            ilxjitfieldfactory.SetType(ilxjittype);
            ilxjitfieldfactory.SetName(CLASSES_FIELD_NAME);
            classesField = ilxjitfieldfactory;
        }

        /// <summary>
        /// Declares $getClass with one int parameter named "index" and the runtime class type as
        /// return type. The body is attached later by SetGetClassMethodBody.
        /// </summary>
        void AddGetClassMethodHeader()
        {
            SolbevanJITMethodFactory ilxjitmethodfactory = classFactory.AddMethod();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetClassType();
            SolbevanJITNativeClass ilxjitnativeclass1 = ilxjitreflect.GetIntType();
            SolbevanJITLocal ilxjitlocal = ilxjitnodefactory.MakeLocal(0, ilxjitnativeclass1, "index");
            int i = 18;
            ilxjitmethodfactory.SetModifiers(i);
            ilxjitmethodfactory.SetReturnType(ilxjitnativeclass);
            ilxjitmethodfactory.SetName(GETCLASS_METHOD_NAME);
            ilxjitmethodfactory.AddParameter(ilxjitlocal);
            getClassMethod = ilxjitmethodfactory;
        }

        /// <summary>
        /// Builds the $getClass body in three steps. First, if $CLASSES is null, it assigns a new
        /// array sized to the reference count. Next, a switch on index has one case per reference;
        /// each case fills its slot only when the slot is still null, then breaks. Finally the body
        /// returns $CLASSES[index]. With two references, the array has length 2, and the first call
        /// with index 1 loads that class while later calls reuse the cached entry.
        /// </summary>
        void SetGetClassMethodBody()
        {
            // The count is read at completion time and fixes both the array length and the number
            // of cases.
            int i = classFactory.GetClassReferenceCount();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            SolbevanJITBlockStat ilxjitblockstat = ilxjitnodefactory.MakeBlock(new SolbevanJITStat[0]);
            SolbevanJITFieldExpr iilxjitfieldexpr = ilxjitnodefactory.MakeField(classesField);
            SolbevanJITBinaryExpr iilxjitbinaryexpr = ilxjitnodefactory.MakeEQNull(iilxjitfieldexpr);
            // The new array has the field's own declared type, so the allocation matches the field
            // it is stored in.
            SolbevanJITType ilxjittype = classesField.GetType();
            SolbevanJITNewArrayExpr iilxjitnewarrayexpr = ilxjitnodefactory.MakeNewArray(ilxjittype, i);
            SolbevanJITBinaryExpr iilxjitbinaryexpr1 = ilxjitnodefactory.MakeASSIGN(iilxjitfieldexpr, iilxjitnewarrayexpr);
            SolbevanJITExprStat iilxjitexprstat = ilxjitnodefactory.MakeStat(iilxjitbinaryexpr1);
            SolbevanJITIfStat iilxjitifstat = ilxjitnodefactory.MakeIf(iilxjitbinaryexpr, iilxjitexprstat);
            // Parameter 0 is the "index" local declared by AddGetClassMethodHeader.
            SolbevanJITLocal ilxjitlocal = getClassMethod.GetParameterAt(0);
            SolbevanJITLocalExpr iilxjitlocalexpr = ilxjitnodefactory.MakeRef(ilxjitlocal);
            SolbevanJITSwitchStat ilxjitswitchstat = ilxjitnodefactory.MakeSwitch();
            ilxjitswitchstat.SetValue(iilxjitlocalexpr);
            int j = 0;
            while (j < i)
            {
                // Reference j gets case label j, so the slot a case fills equals its label.
                SolbevanJITType ilxjittype1 = classFactory.GetClassReferenceAt(j);
                SolbevanJITIntExpr iilxjitintexpr = ilxjitnodefactory.MakeInt(j);
                SolbevanJITBlockStat ilxjitblockstat1 = ilxjitnodefactory.MakeBlock(new SolbevanJITStat[0]);
                SolbevanJITSwitchStat.Case case1 = ilxjitnodefactory.MakeCase(iilxjitintexpr, ilxjitblockstat1);
                SolbevanJITIndexExpr iilxjitindexexpr = ilxjitnodefactory.MakeIndex(iilxjitfieldexpr, iilxjitintexpr);
                SolbevanJITBinaryExpr iilxjitbinaryexpr2 = ilxjitnodefactory.MakeEQNull(iilxjitindexexpr);
                // MakeGetClass chooses, by the type's kind, which runtime call produces the class
                // object.
                SolbevanJITExpr iilxjitexpr = MakeGetClass(ilxjitreflect, ilxjitnodefactory, ilxjittype1);
                SolbevanJITBinaryExpr iilxjitbinaryexpr3 = ilxjitnodefactory.MakeASSIGN(iilxjitindexexpr, iilxjitexpr);
                SolbevanJITExprStat iilxjitexprstat1 = ilxjitnodefactory.MakeStat(iilxjitbinaryexpr3);
                SolbevanJITIfStat iilxjitifstat1 = ilxjitnodefactory.MakeIf(iilxjitbinaryexpr2, iilxjitexprstat1);
                // Without the break, control would fall from one case into the next and fill the
                // following slots too.
                SolbevanJITBreakStat ilxjitbreakstat = ilxjitnodefactory.MakeBreak(ilxjitswitchstat);
                ilxjitblockstat1.AddStatement(iilxjitifstat1);
                ilxjitblockstat1.AddStatement(ilxjitbreakstat);
                ilxjitswitchstat.AddCase(case1);
                j++;
            }
            // The return indexes with the parameter rather than a case constant, so it reads
            // whichever slot the switch just ensured was filled.
            SolbevanJITIndexExpr iilxjitindexexpr1 = ilxjitnodefactory.MakeIndex(iilxjitfieldexpr, iilxjitlocalexpr);
            SolbevanJITReturnStat iilxjitreturnstat = ilxjitnodefactory.MakeReturn(iilxjitindexexpr1, getClassMethod);
            // The order matters: the array must exist before the switch writes to it, and the
            // switch must run before the return reads from it.
            ilxjitblockstat.AddStatement(iilxjitifstat);
            ilxjitblockstat.AddStatement(ilxjitswitchstat);
            ilxjitblockstat.AddStatement(iilxjitreturnstat);
            getClassMethod.SetBody(ilxjitblockstat);
        }

        /// <summary>
        /// Builds the expression that yields a class object for one type. Kinds 0 to 8 call a
        /// parameterless method of the runtime type; for example, kind 3 calls getIntClass. Kinds
        /// 9, 10 and 12 call getClass(String) with the type's full name. Kind 11 calls the same
        /// method with the descriptor, after each '/' is changed to '.', so "x/y" becomes "x.y".
        /// Any other kind yields null.
        /// </summary>
        SolbevanJITExpr MakeGetClass(SolbevanJITReflect ilxjitreflect, SolbevanJITNodeFactory ilxjitnodefactory, SolbevanJITType ilxjittype)
        {
            // The runtime type is the class on which all the static helper methods are looked up.
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetRuntimeType();
            int i = ilxjittype.GetKind();
            int j = i;
            if ((j == 0) || (j == 1) || (j == 2) || (j == 3) || (j == 4) || (j == 5) || (j == 6) || (j == 7) || (j == 8))
            {
                string s = GetPrimitiveGetClassMethodName(ilxjittype);
                // Null is passed as the parameter list when looking up the parameterless primitive
                // helper.
                SolbevanJITMethod ilxjitmethod = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, s, null);
                SolbevanJITInvokeExpr iilxjitinvokeexpr = ilxjitnodefactory.MakeInvoke(ilxjitmethod, new SolbevanJITExpr[0]);
                return iilxjitinvokeexpr;
            }
            if ((j == 9) || (j == 10) || (j == 12))
            {
                SolbevanJITNativeClass ilxjitnativeclass1 = ilxjitreflect.GetStringType();
                SolbevanJITType[] ailxjittype = new SolbevanJITType[1] {
					ilxjitnativeclass1
				};
                SolbevanJITMethod ilxjitmethod1 = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, "getClass", ailxjittype);
                string s1 = ilxjittype.GetFullName();
                SolbevanJITStringExpr iilxjitstringexpr = ilxjitnodefactory.MakeString(s1);
                SolbevanJITExpr[] aiilxjitexpr = new SolbevanJITExpr[1] {
					iilxjitstringexpr
				};
                SolbevanJITInvokeExpr iilxjitinvokeexpr1 = ilxjitnodefactory.MakeInvoke(ilxjitmethod1, aiilxjitexpr);
                return iilxjitinvokeexpr1;
            }
            if (j == 11)
            {
                SolbevanJITNativeClass ilxjitnativeclass2 = ilxjitreflect.GetStringType();
                SolbevanJITType[] ailxjittype1 = new SolbevanJITType[1] {
					ilxjitnativeclass2
				};
                SolbevanJITMethod ilxjitmethod2 = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, "getClass", ailxjittype1);
                string s2 = ilxjittype.GetDescriptor();
                string s3 = s2.Replace('/', '.');
                SolbevanJITStringExpr iilxjitstringexpr1 = ilxjitnodefactory.MakeString(s3);
                SolbevanJITExpr[] aiilxjitexpr1 = new SolbevanJITExpr[1] {
					iilxjitstringexpr1
				};
                SolbevanJITInvokeExpr iilxjitinvokeexpr2 = ilxjitnodefactory.MakeInvoke(ilxjitmethod2, aiilxjitexpr1);
                return iilxjitinvokeexpr2;
            }
            return null;
        }

        /// <summary>
        /// Maps kinds 0 to 8 to the names of the runtime type's helper methods, and returns null
        /// for any other kind. MakeGetClass calls it only for kinds 0 to 8.
        /// </summary>
        string GetPrimitiveGetClassMethodName(SolbevanJITType ilxjittype)
        {
            int i = ilxjittype.GetKind();
            int j = i;
            if (j == 0)
            {
                return "getBooleanClass";
            }
            if (j == 1)
            {
                return "getByteClass";
            }
            if (j == 2)
            {
                return "getShortClass";
            }
            if (j == 3)
            {
                return "getIntClass";
            }
            if (j == 4)
            {
                return "getLongClass";
            }
            if (j == 5)
            {
                return "getFloatClass";
            }
            if (j == 6)
            {
                return "getDoubleClass";
            }
            if (j == 7)
            {
                return "getCharClass";
            }
            if (j == 8)
            {
                return "getVoidClass";
            }
            return null;
        }

        /// <summary>
        /// Mirrors PrepareClassReferences for the type lookup.
        /// </summary>
        void PrepareTypeReferences()
        {
            typesField = null;
            getTypeMethod = null;
        }

        /// <summary>
        /// Mirrors CompleteClassReferences: the field and body appear only if GetGetTypeExpr was
        /// called, and the field comes first because the body uses it.
        /// </summary>
        void CompleteTypeReferences()
        {
            if (getTypeMethod != null)
            {
                AddTypesField();
                SetGetTypeMethodBody();
            }
        }

        /// <summary>
        /// Declares $TYPES as an array of the runtime-type type with modifier value 18. Like
        /// $CLASSES, it is allocated by the generated body on first call.
        /// </summary>
        void AddTypesField()
        {
            SolbevanJITFieldFactory ilxjitfieldfactory = classFactory.AddField();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetRuntimeTypeType();
            SolbevanJITType ilxjittype = ilxjitnativeclass.GetArrayType();
            int i = 18;
            ilxjitfieldfactory.SetModifiers(i);
            ilxjitfieldfactory.SetType(ilxjittype);
            ilxjitfieldfactory.SetName(TYPES_FIELD_NAME);
            typesField = ilxjitfieldfactory;
        }

        /// <summary>
        /// Declares $getType with one int parameter named "index". The body comes later from
        /// SetGetTypeMethodBody.
        /// </summary>
        void AddGetTypeMethodHeader()
        {
            SolbevanJITMethodFactory ilxjitmethodfactory = classFactory.AddMethod();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            // The return type is the runtime-type type, the element type of typesField.
            SolbevanJITType ilxjittype = ilxjitreflect.GetRuntimeTypeType();
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetIntType();
            SolbevanJITLocal ilxjitlocal = ilxjitnodefactory.MakeLocal(0, ilxjitnativeclass, "index");
            int i = 18;
            ilxjitmethodfactory.SetModifiers(i);
            ilxjitmethodfactory.SetReturnType(ilxjittype);
            ilxjitmethodfactory.SetName(GETTYPE_METHOD_NAME);
            ilxjitmethodfactory.AddParameter(ilxjitlocal);
            getTypeMethod = ilxjitmethodfactory;
        }

        /// <summary>
        /// Writes the same lazy-array, switch-and-return body as SetGetClassMethodBody, but over
        /// the type references, $TYPES and MakeGetType. For example, three type references give an
        /// array of length 3 and cases 0, 1 and 2.
        /// </summary>
        void SetGetTypeMethodBody()
        {
            int i = classFactory.GetTypeReferenceCount();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            SolbevanJITBlockStat ilxjitblockstat = ilxjitnodefactory.MakeBlock(new SolbevanJITStat[0]);
            SolbevanJITFieldExpr iilxjitfieldexpr = ilxjitnodefactory.MakeField(typesField);
            SolbevanJITBinaryExpr iilxjitbinaryexpr = ilxjitnodefactory.MakeEQNull(iilxjitfieldexpr);
            SolbevanJITType ilxjittype = typesField.GetType();
            SolbevanJITNewArrayExpr iilxjitnewarrayexpr = ilxjitnodefactory.MakeNewArray(ilxjittype, i);
            SolbevanJITBinaryExpr iilxjitbinaryexpr1 = ilxjitnodefactory.MakeASSIGN(iilxjitfieldexpr, iilxjitnewarrayexpr);
            SolbevanJITExprStat iilxjitexprstat = ilxjitnodefactory.MakeStat(iilxjitbinaryexpr1);
            SolbevanJITIfStat iilxjitifstat = ilxjitnodefactory.MakeIf(iilxjitbinaryexpr, iilxjitexprstat);
            SolbevanJITLocal ilxjitlocal = getTypeMethod.GetParameterAt(0);
            SolbevanJITLocalExpr iilxjitlocalexpr = ilxjitnodefactory.MakeRef(ilxjitlocal);
            SolbevanJITSwitchStat ilxjitswitchstat = ilxjitnodefactory.MakeSwitch();
            ilxjitswitchstat.SetValue(iilxjitlocalexpr);
            int j = 0;
            while (j < i)
            {
                SolbevanJITType ilxjittype1 = classFactory.GetTypeReferenceAt(j);
                SolbevanJITIntExpr iilxjitintexpr = ilxjitnodefactory.MakeInt(j);
                SolbevanJITBlockStat ilxjitblockstat1 = ilxjitnodefactory.MakeBlock(new SolbevanJITStat[0]);
                SolbevanJITSwitchStat.Case case1 = ilxjitnodefactory.MakeCase(iilxjitintexpr, ilxjitblockstat1);
                SolbevanJITIndexExpr iilxjitindexexpr = ilxjitnodefactory.MakeIndex(iilxjitfieldexpr, iilxjitintexpr);
                SolbevanJITBinaryExpr iilxjitbinaryexpr2 = ilxjitnodefactory.MakeEQNull(iilxjitindexexpr);
                // Each case fills its slot only while the slot is null, so the runtime lookup for
                // a given index happens at most once per array.
                SolbevanJITExpr iilxjitexpr = MakeGetType(ilxjitreflect, ilxjitnodefactory, ilxjittype1);
                SolbevanJITBinaryExpr iilxjitbinaryexpr3 = ilxjitnodefactory.MakeASSIGN(iilxjitindexexpr, iilxjitexpr);
                SolbevanJITExprStat iilxjitexprstat1 = ilxjitnodefactory.MakeStat(iilxjitbinaryexpr3);
                SolbevanJITIfStat iilxjitifstat1 = ilxjitnodefactory.MakeIf(iilxjitbinaryexpr2, iilxjitexprstat1);
                SolbevanJITBreakStat ilxjitbreakstat = ilxjitnodefactory.MakeBreak(ilxjitswitchstat);
                ilxjitblockstat1.AddStatement(iilxjitifstat1);
                ilxjitblockstat1.AddStatement(ilxjitbreakstat);
                ilxjitswitchstat.AddCase(case1);
                j++;
            }
            SolbevanJITIndexExpr iilxjitindexexpr1 = ilxjitnodefactory.MakeIndex(iilxjitfieldexpr, iilxjitlocalexpr);
            SolbevanJITReturnStat iilxjitreturnstat = ilxjitnodefactory.MakeReturn(iilxjitindexexpr1, getTypeMethod);
            ilxjitblockstat.AddStatement(iilxjitifstat);
            ilxjitblockstat.AddStatement(ilxjitswitchstat);
            ilxjitblockstat.AddStatement(iilxjitreturnstat);
            getTypeMethod.SetBody(ilxjitblockstat);
        }

        /// <summary>
        /// Same kind dispatch as MakeGetClass, but it calls the runtime type's ...Type helpers and
        /// getClassType. Kinds 0 to 8 use the names from GetPrimitiveGetTypeMethodName, and kinds
        /// 9, 10 and 12 pass the full name.
        /// </summary>
        SolbevanJITExpr MakeGetType(SolbevanJITReflect ilxjitreflect, SolbevanJITNodeFactory ilxjitnodefactory, SolbevanJITType ilxjittype)
        {
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetRuntimeType();
            int i = ilxjittype.GetKind();
            int j = i;
            if ((j == 0) || (j == 1) || (j == 2) || (j == 3) || (j == 4) || (j == 5) || (j == 6) || (j == 7) || (j == 8))
            {
                string s = GetPrimitiveGetTypeMethodName(ilxjittype);
                SolbevanJITMethod ilxjitmethod = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, s, null);
                SolbevanJITInvokeExpr iilxjitinvokeexpr = ilxjitnodefactory.MakeInvoke(ilxjitmethod, new SolbevanJITExpr[0]);
                return iilxjitinvokeexpr;
            }
            if ((j == 9) || (j == 10) || (j == 12))
            {
                SolbevanJITNativeClass ilxjitnativeclass1 = ilxjitreflect.GetStringType();
                SolbevanJITType[] ailxjittype = new SolbevanJITType[1] {
					ilxjitnativeclass1
				};
                SolbevanJITMethod ilxjitmethod1 = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, "getClassType", ailxjittype);
                string s1 = ilxjittype.GetFullName();
                SolbevanJITStringExpr iilxjitstringexpr = ilxjitnodefactory.MakeString(s1);
                SolbevanJITExpr[] aiilxjitexpr = new SolbevanJITExpr[1] {
					iilxjitstringexpr
				};
                SolbevanJITInvokeExpr iilxjitinvokeexpr1 = ilxjitnodefactory.MakeInvoke(ilxjitmethod1, aiilxjitexpr);
                return iilxjitinvokeexpr1;
            }
            if (j == 11)
            {
                // A one-dimensional kind-11 type is looked up by its dotted descriptor. Other
                // dimension counts recurse into the component type and ask the runtime for the
                // rectangle type of that component with this dimension count.
                int k = ilxjittype.GetDimensionCount();
                if (k == 1)
                {
                    SolbevanJITNativeClass ilxjitnativeclass1 = ilxjitreflect.GetStringType();
                    SolbevanJITType[] ailxjittype = new SolbevanJITType[1] {
						ilxjitnativeclass1
					};
                    SolbevanJITMethod ilxjitmethod1 = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, "getClassType", ailxjittype);
                    string s1 = ilxjittype.GetDescriptor();
                    string s2 = s1.Replace('/', '.');
                    SolbevanJITStringExpr iilxjitstringexpr = ilxjitnodefactory.MakeString(s2);
                    SolbevanJITExpr[] aiilxjitexpr = new SolbevanJITExpr[1] {
						iilxjitstringexpr
					};
                    SolbevanJITInvokeExpr iilxjitinvokeexpr = ilxjitnodefactory.MakeInvoke(ilxjitmethod1, aiilxjitexpr);
                    return iilxjitinvokeexpr;
                }
                // For example, a dimension count of 3 builds GetObjectRectangleType with the
                // component's lookup expression and the literal 3. If the component is itself kind
                // 11, the recursion repeats for it.
                SolbevanJITType ilxjittype1 = ilxjittype.GetComponentType();
                SolbevanJITExpr iilxjitexpr = MakeGetType(ilxjitreflect, ilxjitnodefactory, ilxjittype1);
                SolbevanJITType[] ailxjittype2 = new SolbevanJITType[2] {
					ilxjitreflect.GetRuntimeTypeType(), ilxjitreflect.GetIntType()
				};
                SolbevanJITMethod ilxjitmethod2 = ilxjitreflect.GetDeclaredMethod(ilxjitnativeclass, "GetObjectRectangleType", ailxjittype2);
                SolbevanJITExpr[] aiilxjitexpr2 = new SolbevanJITExpr[2] {
					iilxjitexpr, ilxjitnodefactory.MakeInt(k)
				};
                return ilxjitnodefactory.MakeInvoke(ilxjitmethod2, aiilxjitexpr2);
            }
            return null;
        }

        /// <summary>
        /// Maps kinds 0 to 8 to the runtime type's ...Type helper names, and returns null
        /// otherwise. MakeGetType calls it only inside its 0 to 8 branch.
        /// </summary>
        string GetPrimitiveGetTypeMethodName(SolbevanJITType ilxjittype)
        {
            int i = ilxjittype.GetKind();
            int j = i;
            if (j == 0)
            {
                return "getBooleanType";
            }
            if (j == 1)
            {
                return "getByteType";
            }
            if (j == 2)
            {
                return "getShortType";
            }
            if (j == 3)
            {
                return "getIntType";
            }
            if (j == 4)
            {
                return "getLongType";
            }
            if (j == 5)
            {
                return "getFloatType";
            }
            if (j == 6)
            {
                return "getDoubleType";
            }
            if (j == 7)
            {
                return "getCharType";
            }
            if (j == 8)
            {
                return "getVoidType";
            }
            return null;
        }

        /// <summary>
        /// A class with no registered initializer statements gets no initializer constructor at
        /// all.
        /// </summary>
        void CompleteClassInitializers()
        {
            int i = classFactory.GetClassInitializerCount();
            if (i > 0)
            {
                AddClassInitializerMethod();
            }
        }

        /// <summary>
        /// Adds one constructor, with modifier value 3, whose body is every registered initializer
        /// statement in index order 0 through count minus 1. The statements are added in that
        /// order, so their execution order follows their registration order.
        /// </summary>
        void AddClassInitializerMethod()
        {
            SolbevanJITConstructorFactory ilxjitconstructorfactory = classFactory.AddConstructor();
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNativeClass ilxjitnativeclass = ilxjitreflect.GetVoidType();
            SolbevanJITBlockStat ilxjitblockstat = new SolbevanJITBlockStat();
            int i = classFactory.GetClassInitializerCount();
            int j = 3;
            ilxjitconstructorfactory.SetModifiers(j);
            for (int k = 0; k < i; k++)
            {
                SolbevanJITStat iilxjitstat = classFactory.GetClassInitializerAt(k);
                ilxjitblockstat.AddStatement(iilxjitstat);
            }
            ilxjitconstructorfactory.SetBody(ilxjitblockstat);
        }

        /// <summary>
        /// Runs only for classes that are neither abstract nor interfaces. It gathers every
        /// non-abstract method visible through the superclass chain and every interface method,
        /// then removes each interface method that an implemented method matches under IsSame. The
        /// remaining methods are only printed, and only when DEBUG is set. Each line has the form
        /// "R name(P1,P2)"; for zero parameters the loop is skipped and "()" is printed.
        /// </summary>
        void SearchForUnimplementedMethods()
        {
            int i = classFactory.GetModifiers();
            if (!(SolbevanJITModifier.IsAbstract(i) || SolbevanJITModifier.IsInterface(i)))
            {
                classFactory.GetSuperClass();
                ISet<SolbevanJITMethod> iset = GetAllImplementedMethods(classFactory);
                ISet<SolbevanJITMethod> iset1 = GetMethodsFromInterfaces(classFactory);
                // The interface methods are copied, so removals change only the copy while Find
                // keeps searching the full interface set.
                ISet<SolbevanJITMethod> iset2 = new HashedSet<SolbevanJITMethod>();
                iset2.AddAll(iset1);
                foreach (SolbevanJITMethod m in iset)
                {
                    SolbevanJITMethod method = Find(iset1, m);
                    if (method != null)
                    {
                        iset2.Remove(method);
                    }
                }
                if (DEBUG && iset2.Count > 0)
                {
                    Console.WriteLine("For class : " + classFactory.GetFullName());
                    foreach (SolbevanJITMethod m in iset2)
                    {
                        Console.Write(m.GetReturnType().GetFullName() + " " + m.GetName() + "(");
                        int j = 0;
                        // For two parameters, this loop writes the first with a trailing comma,
                        // and the check below writes the last without one.
                        for (; j < (m.GetParameterCount() - 1); j++)
                        {
                            Console.Write(m.GetParameterTypeAt(j).GetFullName() + ",");
                        }
                        if (j < m.GetParameterCount())
                        {
                            Console.Write(m.GetParameterTypeAt(j).GetFullName());
                        }
                        Console.WriteLine(")");
                    }
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Returns the first element of the set that has the same signature as model under IsSame,
        /// or null if there is none. With a hash set, no particular order is promised.
        /// </summary>
        SolbevanJITMethod Find(ISet<SolbevanJITMethod> methodsToImplements, SolbevanJITMethod model)
        {
            foreach (SolbevanJITMethod m in methodsToImplements)
            {
                if (IsSame(m, model))
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the non-abstract declared methods of the type, then those of each superclass
        /// through recursion, which stops at a null superclass. Because CanAdd keeps the first
        /// method with a given signature, a subclass method hides a superclass method with the same
        /// name, parameters and return type.
        /// </summary>
        ISet<SolbevanJITMethod> GetAllImplementedMethods(SolbevanJITType type)
        {
            ISet<SolbevanJITMethod> iset = new HashedSet<SolbevanJITMethod>();
            int i = type.GetDeclaredMethodCount();
            for (int j = 0; j < i; j++)
            {
                SolbevanJITMethod ilxjitmethod = type.GetDeclaredMethodAt(j);
                int k = ilxjitmethod.GetModifiers();
                if (!(SolbevanJITModifier.IsAbstract(k)))
                {
                    if (CanAdd(ilxjitmethod, iset))
                    {
                        iset.Add(ilxjitmethod);
                    }
                }
            }
            if (type.GetSuperClass() != null)
            {
                AddAll(iset, GetAllImplementedMethods(type.GetSuperClass()));
            }
            return iset;
        }

        /// <summary>
        /// Takes declared methods only from types that are interfaces, without checking whether
        /// they are abstract. It then recurses into every super interface and the superclass, so
        /// interfaces reached through a base class are included. A method with the same signature
        /// as one already collected is dropped, so the first one reached is kept.
        /// </summary>
        ISet<SolbevanJITMethod> GetMethodsFromInterfaces(SolbevanJITType type)
        {
            ISet<SolbevanJITMethod> iset = new HashedSet<SolbevanJITMethod>();
            int i = type.GetModifiers();
            if (SolbevanJITModifier.IsInterface(i))
            {
                int j = type.GetDeclaredMethodCount();
                for (int k = 0; k < j; k++)
                {
                    SolbevanJITMethod ilxjitmethod = type.GetDeclaredMethodAt(k);
                    if (CanAdd(ilxjitmethod, iset))
                    {
                        iset.Add(ilxjitmethod);
                    }
                }
            }
            int i2 = type.GetSuperInterfaceCount();
            for (int l = 0; l < i2; l++)
            {
                AddAll(iset, GetMethodsFromInterfaces(type.GetSuperInterfaceAt(l)));
            }
            if (type.GetSuperClass() != null)
            {
                AddAll(iset, GetMethodsFromInterfaces(type.GetSuperClass()));
            }
            return iset;
        }

        /// <summary>
        /// Merges other into collection, skipping any method that has the same signature, under
        /// IsSame, as one already present.
        /// </summary>
        void AddAll(ISet<SolbevanJITMethod> collection, ISet<SolbevanJITMethod> other)
        {
            foreach (SolbevanJITMethod m in other)
            {
                if (CanAdd(m, collection))
                {
                    collection.Add(m);
                }
            }
        }

        /// <summary>
        /// Uses a linear scan, because same-signature methods from different types can be distinct
        /// objects that set membership alone would not merge. Filling a set of n methods this way
        /// costs on the order of n squared comparisons.
        /// </summary>
        bool CanAdd(SolbevanJITMethod method, ISet<SolbevanJITMethod> collection)
        {
            foreach (SolbevanJITMethod m in collection)
            {
                if (IsSame(m, method))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two methods match when their names, parameter counts and return types agree and every
        /// pair of parameter types is equal. For example, m(int) and m(long) with the same return
        /// type differ at parameter 0. The loop keeps running after a mismatch, but the result is
        /// the same.
        /// </summary>
        bool IsSame(SolbevanJITMethod method, SolbevanJITMethod other)
        {
            if (method.GetName() == other.GetName() && method.GetParameterCount() == other.GetParameterCount() && ReturnTypeEquals(method.GetReturnType(), other.GetReturnType()))
            {
                bool flag = true;
                for (int i = 0; i < method.GetParameterCount(); i++)
                {
                    SolbevanJITType ilxjittype = method.GetParameterTypeAt(i);
                    SolbevanJITType ilxjittype1 = other.GetParameterTypeAt(i);
                    if (!(ReturnTypeEquals(ilxjittype, ilxjittype1)))
                    {
                        flag = false;
                    }
                }
                return flag;
            }
            return false;
        }

        /// <summary>
        /// Runs in two phases. First, for each method of the class, it collects the inherited
        /// methods that have the same parameters but a different return type. Then it adds a bridge
        /// for each one and renames the defined method. The searches look up methods by name, so
        /// all of them finish before any rename.
        /// </summary>
        void AddCoVariantMethods()
        {
            IDictionary<SolbevanJITMethod, ISet<SolbevanJITMethod>> idictionary = new Dictionary<SolbevanJITMethod, ISet<SolbevanJITMethod>>();
            // The count is read once, so bridge methods added in the second phase are never
            // searched themselves.
            int i = classFactory.GetMethodCount();
            for (int j = 0; j < i; j++)
            {
                SolbevanJITMethod ilxjitmethod = classFactory.GetMethodAt(j);
                int k = ilxjitmethod.GetModifiers();
                if (!(SolbevanJITModifier.IsAbstract(k)) || !(SolbevanJITModifier.IsStatic(k)) || !(SolbevanJITModifier.IsPrivate(k)))
                {
                    ISet<SolbevanJITMethod> iset = new HashedSet<SolbevanJITMethod>();
                    FindCoVariantMethods(classFactory, ilxjitmethod, iset);
                    // Methods with no covariant match are not stored, so only methods that get
                    // bridges are renamed.
                    if (iset.Count > 0)
                    {
                        idictionary[ilxjitmethod] = iset;
                    }
                }
            }
            foreach (KeyValuePair<SolbevanJITMethod, ISet<SolbevanJITMethod>> pair in idictionary)
            {
                foreach (SolbevanJITMethod m in pair.Value)
                {
                    AddCovariantMethod(pair.Key, m);
                }
                // Once all its bridges are made, the defined method is renamed with an "Overr"
                // suffix and its override flag is removed, so it never clashes with them.
                SolbevanJITMethodFactory methodDefined = (SolbevanJITMethodFactory)pair.Key;
                methodDefined.SetModifiers(SolbevanJITModifier.RemoveOverride(methodDefined.GetModifiers()));
                methodDefined.SetName(methodDefined.GetName() + "Overr");
            }
        }

        /// <summary>
        /// Walks the type, its superclass chain and every super interface depth-first, stopping at
        /// null. It searches every type except the method's own declaring type for methods with the
        /// same name and parameter types. A candidate is kept only if it is covariant with the
        /// method and with every method already kept. For example, if both a base class and an
        /// interface declare m returning B while the class returns A, only the first B version is
        /// kept, because the two B versions have equal return types.
        /// </summary>
        void FindCoVariantMethods(SolbevanJITType type, SolbevanJITMethod method, ISet<SolbevanJITMethod> coVariantMethods)
        {
            if (type == null)
            {
                return;
            }
            if (!ReferenceEquals(type, method.GetDeclaringType()))
            {
                SolbevanJITReflect reflect = type.GetReflect();
                // The parameter types are copied into an array for the by-signature lookup on
                // reflect.
                SolbevanJITType[] parameters = new SolbevanJITType[method.GetParameterCount()];
                for (int i = 0; i < method.GetParameterCount(); i++)
                {
                    parameters[i] = method.GetParameterTypeAt(i);
                }
                SolbevanJITMethod[] candidates = reflect.GetDeclaredMethods(type, method.GetName(), parameters);
                foreach (SolbevanJITMethod m in candidates)
                {
                    if (IsCovariantMethod(method, m))
                    {
                        bool isCoVariant = true;
                        IEnumerator<SolbevanJITMethod> enumerator = coVariantMethods.GetEnumerator();
                        while (isCoVariant && enumerator.MoveNext())
                        {
                            isCoVariant = IsCovariantMethod(enumerator.Current, m);
                        }
                        if (isCoVariant)
                        {
                            coVariantMethods.Add(m);
                        }
                    }
                }
            }
            SolbevanJITType superType = type.GetSuperClass();
            FindCoVariantMethods(superType, method, coVariantMethods);
            for (int i = 0; i < type.GetSuperInterfaceCount(); i++)
            {
                FindCoVariantMethods(type.GetSuperInterfaceAt(i), method, coVariantMethods);
            }
        }

        /// <summary>
        /// Adds one bridge method. Its parameters take the overridden method's parameter types and
        /// are named with single letters from 'a' upward in order, so three parameters become a, b
        /// and c. Its body returns the result of calling methodDefined on this with those
        /// parameters as arguments.
        /// </summary>
        void AddCovariantMethod(SolbevanJITMethod methodDefined, SolbevanJITMethod methodToOverride)
        {
            SolbevanJITMethodFactory ilxjitmethodfactory = classFactory.AddMethod();
            int i = methodDefined.GetModifiers();
            ilxjitmethodfactory.SetModifiers(i);
            ilxjitmethodfactory.SetName(methodDefined.GetName());
            ilxjitmethodfactory.SetReturnType(methodToOverride.GetReturnType());
            SolbevanJITReflect ilxjitreflect = classFactory.GetReflect();
            SolbevanJITNodeFactory ilxjitnodefactory = ilxjitreflect.GetNodeFactory();
            char c = 'a';
            SolbevanJITLocalExpr[] aiilxjitlocalexpr = new SolbevanJITLocalExpr[methodToOverride.GetParameterCount()];
            for (int j = 0; j < methodToOverride.GetParameterCount(); j++)
            {
                SolbevanJITType ilxjittype = methodToOverride.GetParameterTypeAt(j);
                SolbevanJITLocal ilxjitlocal = ilxjitnodefactory.MakeLocal(0, ilxjittype, new string(new char[1] {
					c
				}));
                c++;
                aiilxjitlocalexpr[j] = ilxjitnodefactory.MakeRef(ilxjitlocal);
                ilxjitmethodfactory.AddParameter(ilxjitlocal);
            }
            SolbevanJITThisExpr iilxjitthisexpr = ilxjitmethodfactory.GetThisExpr();
            SolbevanJITInvokeExpr iilxjitinvokeexpr = ilxjitnodefactory.MakeInvoke(iilxjitthisexpr, methodDefined, aiilxjitlocalexpr);
            SolbevanJITReturnStat iilxjitreturnstat = ilxjitnodefactory.MakeReturn(iilxjitinvokeexpr, ilxjitmethodfactory);
            // The bridge keeps the original name and modifiers but takes the overridden method's
            // return type, so it satisfies the inherited signature and forwards every argument to
            // the defined method, which the caller renames once all its bridges are made.
            ilxjitmethodfactory.SetBody(iilxjitreturnstat);
        }

        /// <summary>
        /// True only when each method is a sub-signature of the other and their return types are
        /// not equal. For example, two methods with the same parameters returning A and B give
        /// true, while the same return type gives false.
        /// </summary>
        bool IsCovariantMethod(SolbevanJITMethod firstMethod, SolbevanJITMethod secondMethod)
        {
            SolbevanJITReflect reflect = classFactory.GetReflect();
            return (reflect.IsSubSignatureOf(firstMethod, secondMethod) && reflect.IsSubSignatureOf(secondMethod, firstMethod) && !ReturnTypeEquals(firstMethod.GetReturnType(), secondMethod.GetReturnType()));
        }

        /// <summary>
        /// Uses the type's own Equals, so equality is whatever SolbevanJITType defines.
        /// </summary>
        bool ReturnTypeEquals(SolbevanJITType first, SolbevanJITType second)
        {
            // IsSame also passes parameter types here, so parameter and return types share this
            // one equality rule.
            if (first.Equals(second))
            {
                return true;
            }
            return false;
        }
    }
}
