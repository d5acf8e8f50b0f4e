/*
 * Builds the members a generated enum type needs on top of a class factory. PrepareEnumFactory
 * sets the enum supertype and declares the headers of a values method and a valueOf method that
 * takes a string. CompleteEnumFactory then adds the $VALUES array field, fills both method bodies
 * and appends a class initializer that constructs each enum constant and stores them all in
 * $VALUES. The fields valuesField, valuesMethod and valueOfMethod carry the factories from one
 * phase to the next, so Prepare must run before Complete. AddEnumConstructor builds constructors
 * whose first two parameters are the constant's name and ordinal, the same argument order the
 * class initializer supplies.
 */
using System;

using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Vm
{

	internal class SolbevanJITCSharpEnumFactoryAdapter: SolbevanJITCSharpClassFactoryAdapter, SolbevanJITEnumFactoryAdapter
	{
		private const string NAME_PARAMETER_NAME = "$name";

		private const string ORDINAL_PARAMETER_NAME = "$ordinal";

		private const string VALUES_FIELD_NAME = "$VALUES";

		private const string VALUES_METHOD_NAME = "values";

		private const string VALUEOF_METHOD_NAME = "valueOf";
		/// <summary>
		/// Set by AddValuesField during completion and read by both method bodies and by the class
		/// initializer; it is null until then.
		/// </summary>
		[System.NonSerialized]
		private SolbevanJITFieldFactory valuesField;

		/// <summary>
		/// Set by AddValuesMethodHeader in Prepare; SetValuesMethodBody calls SetBody on it, so
		/// Prepare must have run first.
		/// </summary>
		[System.NonSerialized]
		private SolbevanJITMethodFactory valuesMethod;

		/// <summary>
		/// Set by AddValueOfMethodHeader in Prepare and filled by SetValueOfMethodBody.
		/// </summary>
		[System.NonSerialized]
		private SolbevanJITMethodFactory valueOfMethod;

		internal SolbevanJITCSharpEnumFactoryAdapter ()
		{
			valuesField = null;
			valuesMethod = null;
			valueOfMethod = null;
		}

		public SolbevanJITCSharpEnumFactoryAdapter (SolbevanJITClassFactory ilxjitclassfactory):
		  base (ilxjitclassfactory)
		{
			valuesField = null;
			valuesMethod = null;
			valueOfMethod = null;
		}

		/// <summary>
		/// Builds a constructor whose parameters are $name (string) and $ordinal (int), followed by
		/// the caller's ilxjitlocals. Its body first passes name and ordinal to the superclass
		/// constructor declared for (string, int), then runs ilxjitstat. Either argument may be
		/// null, which leaves out the extra parameters or the extra statement.
		/// </summary>
		public SolbevanJITConstructorFactory AddEnumConstructor (
		  SolbevanJITLocal[] ilxjitlocals, SolbevanJITStat ilxjitstat)
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITConstructorFactory ilxjitconstructorfactory =
			  ilxjitclassfactory.AddConstructor ();
			SolbevanJITReflect ilxjitreflect =
			  ilxjitclassfactory.GetReflect ();
			SolbevanJITNodeFactory ilxjitnodefactory =
			  ilxjitreflect.GetNodeFactory ();
			SolbevanJITNativeClass ilxjitnativeclass =
			  ilxjitreflect.GetStringType ();
			SolbevanJITNativeClass ilxjitnativeclass_0_ =
			  ilxjitreflect.GetIntType ();
			SolbevanJITLocal ilxjitlocal =
			  ilxjitnodefactory.MakeLocal (0, ilxjitnativeclass,
			    "$name");
            SolbevanJITLocal ilxjitlocal_1 = ilxjitnodefactory.MakeLocal(0, ilxjitnativeclass_0_, ORDINAL_PARAMETER_NAME);
			SolbevanJITLocalExpr ilxjitlocalexpr =
			  ilxjitnodefactory.MakeRef (ilxjitlocal);
			SolbevanJITLocalExpr ilxjitlocalexpr_2_ =
			  ilxjitnodefactory.MakeRef (ilxjitlocal_1);
			SolbevanJITBlockStat ilxjitblockstat =
			  ilxjitnodefactory.MakeBlock (new SolbevanJITStat[0]);
			SolbevanJITType[] ilxjittypes =
			  new SolbevanJITType[]{ ilxjitnativeclass,
			      ilxjitnativeclass_0_ };
			SolbevanJITType ilxjittype = ilxjitclassfactory.GetSuperClass ();
			// Looked up on whatever superclass the factory has at this point, which Prepare sets
			// to the enum supertype, by the exact (string, int) signature.
			SolbevanJITConstructor ilxjitconstructor =
			  ilxjitreflect.GetDeclaredConstructor (ilxjittype,
			    ilxjittypes);
			SolbevanJITThisExpr ilxjitthisexpr =
			  ilxjitconstructorfactory.GetThisExpr ();
			SolbevanJITConstructExpr ilxjitconstructexpr =
			  ilxjitnodefactory.MakeConstruct (ilxjitthisexpr,
			    ilxjitconstructor, new SolbevanJITExpr[] {
			      ilxjitlocalexpr, ilxjitlocalexpr_2_
			    });
			SolbevanJITExprStat stat =
			  ilxjitnodefactory.MakeStat(ilxjitconstructexpr);
			const int modifier = 2;
			ilxjitconstructorfactory.SetModifiers (modifier);
			ilxjitconstructorfactory.AddParameter (ilxjitlocal);
			ilxjitconstructorfactory.AddParameter (ilxjitlocal_1);
			if (ilxjitlocals != null)
				ilxjitconstructorfactory.AddParameters (ilxjitlocals);
			// The superclass call goes in before ilxjitstat, so the base part is initialized
			// before any caller statement runs.
			ilxjitblockstat.AddStatement(stat);
			if (ilxjitstat != null)
				ilxjitblockstat.AddStatement (ilxjitstat);
			ilxjitconstructorfactory.SetBody(ilxjitblockstat);
			return ilxjitconstructorfactory;
		}

		public void PrepareEnumFactory ()
		{
			PrepareClassFactory ();
			Prepare ();
		}

		public void CompleteEnumFactory ()
		{
			Complete ();
			CompleteClassFactory ();
		}

		/// <summary>
		/// Only declares the two methods here; their bodies need $VALUES, which is created later in
		/// Complete.
		/// </summary>
		private void Prepare ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			SolbevanJITNativeClass ilxjitnativeclass =
			  ilxjitreflect.GetEnumSuperType ();
			ilxjitclassfactory.SetUnderlyingType (ilxjitclassfactory);
			ilxjitclassfactory.SetSuperClass (ilxjitnativeclass);
			AddValuesMethodHeader ();
			AddValueOfMethodHeader ();
		}

		/// <summary>
		/// Order matters: AddValuesField sets valuesField, which the two body builders and the
		/// initializer all read.
		/// </summary>
		private void Complete ()
		{
			AddValuesField ();
			SetValuesMethodBody ();
			SetValueOfMethodBody ();
			AddValuesClassInitializer ();
		}

		/// <summary>
		/// values returns the enum's array type; the factory is kept in valuesMethod so
		/// SetValuesMethodBody can add its body later.
		/// </summary>
		private void AddValuesMethodHeader ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITMethodFactory ilxjitmethodfactory =
			  ilxjitclassfactory.AddMethod ();
			int modifier = 24;
			SolbevanJITType ilxjittype = ilxjitclassfactory.GetArrayType ();
			ilxjitmethodfactory.SetModifiers (modifier);
			ilxjitmethodfactory.SetReturnType (ilxjittype);
			ilxjitmethodfactory.SetName (VALUES_METHOD_NAME);
			valuesMethod = ilxjitmethodfactory;
		}

		private void AddValueOfMethodHeader ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			SolbevanJITNodeFactory ilxjitnodefactory =
			  ilxjitreflect.GetNodeFactory ();
			SolbevanJITMethodFactory ilxjitmethodfactory =
			  ilxjitclassfactory.AddMethod ();
			int modifier = 24;
			SolbevanJITNativeClass ilxjitnativeclass =
			  ilxjitreflect.GetStringType ();
			SolbevanJITLocal ilxjitlocal =
			  ilxjitnodefactory.MakeLocal (0, ilxjitnativeclass,
			    "name");
			ilxjitmethodfactory.SetModifiers (modifier);
			ilxjitmethodfactory.SetReturnType (ilxjitclassfactory);
			ilxjitmethodfactory.SetName (VALUEOF_METHOD_NAME);
			ilxjitmethodfactory.AddParameter (ilxjitlocal);
			valueOfMethod = ilxjitmethodfactory;
		}

		private void AddValuesField ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITFieldFactory ilxjitfieldfactory =
			  ilxjitclassfactory.AddField ();
			int modifier = 19;
			SolbevanJITType ilxjittype = ilxjitclassfactory.GetArrayType ();
			ilxjitfieldfactory.SetModifiers (modifier);
			ilxjitfieldfactory.SetType (ilxjittype);
			ilxjitfieldfactory.SetName (VALUES_FIELD_NAME);
			valuesField = ilxjitfieldfactory;
		}

		/// <summary>
		/// The generated body is return ($VALUES.clone()) cast to the field's array type, with
		/// clone resolved on that type with no parameter types.
		/// </summary>
		private void SetValuesMethodBody ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			SolbevanJITNodeFactory ilxjitnodefactory =
			  ilxjitreflect.GetNodeFactory ();
			SolbevanJITFieldExpr ilxjitfieldexpr =
			  ilxjitnodefactory.MakeField (valuesField);
			SolbevanJITType ilxjittype = ilxjitfieldexpr.GetType ();
			SolbevanJITMethod ilxjitmethod =
			  ilxjitreflect.GetMethod (ilxjittype, "clone",
			    (SolbevanJITType[]) null);
			SolbevanJITInvokeExpr ilxjitinvokeexpr =
			  ilxjitnodefactory.MakeInvoke (ilxjitfieldexpr,
			    ilxjitmethod, new SolbevanJITExpr[0]);
			SolbevanJITCastExpr ilxjitcastexpr =
			  ilxjitnodefactory.MakeCast (ilxjitinvokeexpr,
			    ilxjittype);
			SolbevanJITReturnStat ilxjitreturnstat =
			  ilxjitnodefactory.MakeReturn (ilxjitcastexpr,
			    valuesMethod);
			valuesMethod.SetBody (ilxjitreturnstat);
		}

		/// <summary>
		/// The generated body loops foreach value in $VALUES and returns value if
		/// value.name().equals(name), then throws new ArgumentException() after the loop. For
		/// constants A and B and name "B", the loop returns B on its second pass; for "C" it falls
		/// through to the throw.
		/// </summary>
		private void SetValueOfMethodBody ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			SolbevanJITNodeFactory ilxjitnodefactory =
			  ilxjitreflect.GetNodeFactory ();
			// The string parameter added by AddValueOfMethodHeader is the method's only parameter,
			// at index 0.
			SolbevanJITLocal ilxjitlocal =
			  valueOfMethod.GetParameterAt (0);
			SolbevanJITType ilxjittype = ilxjitlocal.GetType ();
			SolbevanJITLocalExpr paramExpr_0_ =
			  ilxjitnodefactory.MakeRef (ilxjitlocal);
			SolbevanJITLocal ilxjitlocal_1 =
			  ilxjitnodefactory.MakeLocal (0, ilxjitclassfactory,
			    "value");
			SolbevanJITLocalExpr left =
			  ilxjitnodefactory.MakeRef (ilxjitlocal_1);
			SolbevanJITInvokeExpr ilxjitinvokeexpr =
			  ilxjitnodefactory.MakeInvoke (left,
			    ilxjitreflect.GetMethod (ilxjitclassfactory, "name",
			      (SolbevanJITType[]) null), new SolbevanJITExpr[0]);
			SolbevanJITType ilxjittype_2_ = ilxjitinvokeexpr.GetType ();
			SolbevanJITNativeClass objType = ilxjitreflect.GetObjectType ();
			// equals is resolved on the type that name() returns, taking the object type, and is
			// called with the name parameter as its argument.
			SolbevanJITMethod method =
			  ilxjitreflect.GetMethod (ilxjittype_2_, "equals",
			    new SolbevanJITType[] { objType });
			SolbevanJITInvokeExpr ilxjitinvokeexpr_3_ =
			  ilxjitnodefactory.MakeInvoke (ilxjitinvokeexpr, method,
			    new SolbevanJITExpr[] { paramExpr_0_ });
			SolbevanJITReturnStat ilxjitreturnstat =
			  ilxjitnodefactory.MakeReturn (left, valueOfMethod);
			SolbevanJITIfStat ilxjitifstat =
			  ilxjitnodefactory.MakeIf (ilxjitinvokeexpr_3_,
			    ilxjitreturnstat);
			SolbevanJITFieldExpr ilxjitfieldexpr =
			  ilxjitnodefactory.MakeField (valuesField);
			SolbevanJITForeachStat stat =
			  ilxjitnodefactory.MakeForeach (ilxjitlocal_1,
			    ilxjitfieldexpr, ilxjitifstat);
			// The exception constructor is looked up with null parameter types and called with no
			// arguments.
			SolbevanJITNativeClass ilxjitnativeclass_4_ =
			  ilxjitreflect.GetType (typeof (System.ArgumentException));
			SolbevanJITConstructor declaredConstructor =
			  ilxjitreflect.GetDeclaredConstructor (ilxjitnativeclass_4_,
			    (SolbevanJITType[]) null);
			SolbevanJITNewExpr thrownExpr =
			  ilxjitnodefactory.MakeNew (declaredConstructor,
			    new SolbevanJITExpr[0]);
			SolbevanJITThrowStat ilxjitthrowstat =
			  ilxjitnodefactory.MakeThrow (thrownExpr);
			SolbevanJITBlockStat ilxjitblockstat =
			  ilxjitnodefactory.MakeBlock (new SolbevanJITStat[0]);
			ilxjitblockstat.AddStatement (stat);
			ilxjitblockstat.AddStatement (ilxjitthrowstat);
			valueOfMethod.SetBody (ilxjitblockstat);
		}

		/// <summary>
		/// For each constant, builds CONST = new Enum(name, ordinal, args...) with the constructor
		/// chosen by the argument types, and adds the field to the filled array. The $VALUES
		/// assignment is appended after the loop so it reads the fields only once every one has
		/// been assigned. With constants A and B, the initializer runs A = new(...), B = new(...),
		/// then $VALUES = {A, B}.
		/// </summary>
		private void AddValuesClassInitializer ()
		{
			SolbevanJITClassFactory ilxjitclassfactory = GetClassFactory ();
			SolbevanJITReflect ilxjitreflect = ilxjitclassfactory.GetReflect ();
			SolbevanJITNodeFactory ilxjitnodefactory =
			  ilxjitreflect.GetNodeFactory ();
			int enumFieldCount = ilxjitclassfactory.GetEnumFieldCount ();
			SolbevanJITBlockStat ilxjitblockstat =
			  ilxjitnodefactory.MakeBlock (new SolbevanJITStat[0]);
			SolbevanJITNewFilledArrayExpr ilxjitnewfilledarrayexpr =
			  ilxjitnodefactory.MakeNewFilledArray (ilxjitclassfactory);
			SolbevanJITFieldExpr ilxjitfieldexpr =
			  ilxjitnodefactory.MakeField (valuesField);
			SolbevanJITBinaryExpr ilxjitbinaryexpr =
			  ilxjitnodefactory.MakeASSIGN (ilxjitfieldexpr,
			    ilxjitnewfilledarrayexpr);
			SolbevanJITExprStat ilxjitexprstat =
			  ilxjitnodefactory.MakeStat (ilxjitbinaryexpr);
			for (int i = 0; i < enumFieldCount; i++) {
				SolbevanJITEnumFieldFactory ilxjitenumfieldfactory =
				  ilxjitclassfactory.GetEnumFieldAt (i);
				SolbevanJITExpr[] ilxjitexprs =
				  GetFieldConstructorArguments (ilxjitclassfactory,
				    ilxjitnodefactory,
				    ilxjitenumfieldfactory);
				SolbevanJITType[] ilxjittypes =
				  ilxjitreflect.GetTypes (ilxjitexprs);
				SolbevanJITFieldExpr ilxjitfieldexpr_5_ =
				  ilxjitnodefactory.MakeField (ilxjitenumfieldfactory);
				// Because resolution goes by argument types, a declared constructor, such as one
				// from AddEnumConstructor, must take string, int and then the types of the
				// constant's own arguments.
				SolbevanJITConstructor ilxjitconstructor =
				  ilxjitreflect.GetDeclaredConstructor (ilxjitclassfactory,
				    ilxjittypes);
				SolbevanJITNewExpr ilxjitnewexpr =
				  ilxjitnodefactory.MakeNew (ilxjitconstructor,
				    ilxjitexprs);
				SolbevanJITBinaryExpr ilxjitbinaryexpr_6_ =
				  ilxjitnodefactory.MakeASSIGN (ilxjitfieldexpr_5_,
				    ilxjitnewexpr);
				SolbevanJITExprStat ilxjitexprstat_7_ =
				  ilxjitnodefactory.MakeStat (ilxjitbinaryexpr_6_);
				ilxjitnewfilledarrayexpr.AddExpression (ilxjitfieldexpr_5_);
				ilxjitblockstat.AddStatement (ilxjitexprstat_7_);
			}
			ilxjitblockstat.AddStatement (ilxjitexprstat);
			ilxjitclassfactory.AddClassInitializer (ilxjitblockstat);
		}

		/// <summary>
		/// Returns the constant's name, then its ordinal from the class factory, then its own
		/// arguments. A constant named RED with ordinal 2 and one argument x yields ["RED", 2, x],
		/// of length 2 + 1; with no arguments the array holds just the two leading entries.
		/// </summary>
		private SolbevanJITExpr[] GetFieldConstructorArguments (
		  SolbevanJITClassFactory ilxjitclassfactory,
		  SolbevanJITNodeFactory ilxjitnodefactory,
		  SolbevanJITEnumFieldFactory ilxjitenumfieldfactory)
		{
			int argumentCount = ilxjitenumfieldfactory.GetArgumentCount ();
			SolbevanJITExpr[] result = new SolbevanJITExpr[2 + argumentCount];
			String name = ilxjitenumfieldfactory.GetName ();
			int i = ilxjitclassfactory.GetEnumFieldOrdinal (ilxjitenumfieldfactory);
            SolbevanJITStringExpr ilxjitstringexpr = ilxjitnodefactory.MakeString(name);
            SolbevanJITIntExpr ilxjitintexpr = ilxjitnodefactory.MakeInt(i);
			result[0] = ilxjitstringexpr;
			result[1] = ilxjitintexpr;
			for (int i_0_ = 0; i_0_ < argumentCount; i_0_++) {
				SolbevanJITExpr ilxjitexpr =
				  ilxjitenumfieldfactory.GetArgumentAt (i_0_);
				result[2 + i_0_] = ilxjitexpr;
			}
			return result;
		}

	}
}
