/*
 * Builds the expression nodes that box values on the way into generated code and unbox them on the
 * way out. The internal constructor takes a reflection object, gets its node factory and resolves
 * a few types, then SetAttributes looks up named unbox methods, the boolean TRUE/FALSE fields and
 * one-argument wrapper constructors, storing each in a field. MakeBox and MakeUnbox switch on an
 * expression's or target's type kind, replace an enum with its underlying type and retry, and
 * throw IlrJitterException for any kind they do not list. For primitive, decimal and date kinds
 * the per-kind helpers hand back the expression they were given, while reference kinds in
 * MakeUnbox get a cast node.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential 
{
using System.ComponentModel;    

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;

	
	/// <summary>
	/// Every field below is filled once, during the internal constructor, and is not reassigned by
	/// the code in this class afterwards.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	public  class IlrBoxJitter 
	{
	// A reference to the Reflect object
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITReflect jitReflect;
	
	// A reference to the NodeFactory object.
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITNodeFactory jitFactory;

	/// <summary>
	/// Element type of the array node that MakeBoxedArguments creates, taken from
	/// reflect.GetObjectType() in the constructor.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITType jitObjectType;
	/// <summary>
	/// Type that SetUnboxBooleanMethod searches for booleanValue and that the TRUE/FALSE field
	/// lookups search, resolved from System.Boolean.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITType jitBooleanBoxType;
	/// <summary>
	/// Type searched by all six numeric unbox lookups (byteValue through doubleValue); the
	/// constructor resolves it from System.Object, so those lookups depend on what that type
	/// declares.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITType jitNumberBoxType;
	/// <summary>
	/// Type searched for charValue, resolved from System.Char.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITType jitCharacterBoxType;

	/// <summary>
	/// Found by name ("TRUE") on the boolean type during construction.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITField jitBooleanTRUEField;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITField jitBooleanFALSEField;

	/// <summary>
	/// Each constructor field is looked up on a reflected wrapper type (System.Byte, System.Int16
	/// and so on) with exactly one parameter of the matching primitive type from the reflect
	/// object.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewByteConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewShortConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewIntegerConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewLongConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewFloatConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewDoubleConstructor;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITConstructor jitNewCharacterConstructor;

	/// <summary>
	/// Each unbox method is looked up by name alone, with a null parameter-type array passed to
	/// GetDeclaredMethod.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxBooleanMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxByteMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxShortMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxIntegerMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxLongMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxFloatMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxDoubleMethod;
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITMethod jitUnboxCharacterMethod;
	
	/// <summary>
	/// Stores whatever GetDeclaredMethod returns for booleanValue; it reads jitReflect and
	/// jitBooleanBoxType, so it must run after the constructor has set both.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxBooleanMethod() { 
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitBooleanBoxType, "booleanValue", (SolbevanJITType[])null);
		jitUnboxBooleanMethod = jitMethod;
	}
	
	/// <summary>
	/// The byte, short, int, long, float and double lookups that follow differ only in the method
	/// name; all of them search jitNumberBoxType.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxByteMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "byteValue", (SolbevanJITType[])null);
		jitUnboxByteMethod = jitMethod;
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxShortMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "shortValue", (SolbevanJITType[])null);
		jitUnboxShortMethod = jitMethod;
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxIntegerMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "intValue", (SolbevanJITType[])null);
		jitUnboxIntegerMethod = jitMethod;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxLongMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "longValue", (SolbevanJITType[])null);
		jitUnboxLongMethod = jitMethod;
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxFloatMethod() { 
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "floatValue", (SolbevanJITType[])null);
		jitUnboxFloatMethod = jitMethod;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxDoubleMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitNumberBoxType, "doubleValue", (SolbevanJITType[])null);
		jitUnboxDoubleMethod = jitMethod;
	
	}
	
	/// <summary>
	/// Searches jitCharacterBoxType, the only unbox lookup on the System.Char type.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxCharacterMethod() {
		SolbevanJITMethod jitMethod = jitReflect.GetDeclaredMethod(jitCharacterBoxType, "charValue", (SolbevanJITType[])null);
		jitUnboxCharacterMethod = jitMethod;
	}
	
	/// <summary>
	/// Runs the eight unbox lookups; their order does not matter because each writes only its own
	/// field.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetUnboxingMethods() {
		SetUnboxBooleanMethod();
		SetUnboxByteMethod();
		SetUnboxShortMethod(); 
		SetUnboxIntegerMethod();
		SetUnboxLongMethod();
		SetUnboxFloatMethod();
		SetUnboxDoubleMethod();
		SetUnboxCharacterMethod();
	}

	/// <summary>
	/// Looks up the TRUE field on the boolean type; SetNewConstructors calls this together with the
	/// FALSE lookup.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetBooleanTRUEField() { 
		SolbevanJITField jitField = jitReflect.GetDeclaredField(jitBooleanBoxType, "TRUE");
		jitBooleanTRUEField = jitField;
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetBooleanFALSEField() {
		SolbevanJITField jitField = jitReflect.GetDeclaredField(jitBooleanBoxType, "FALSE"); 
		jitBooleanFALSEField = jitField;
	}
	
	/// <summary>
	/// Pairs the reflected System.Byte type with the primitive byte type from GetByteType, so the
	/// constructor found takes a single byte argument; the other SetNew...Constructor methods
	/// follow the same pattern for their own type.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewByteConstructor() {
		SolbevanJITType jitClassByte = jitReflect.GetType(typeof(System.Byte));
		SolbevanJITType jitClassbyte = jitReflect.GetByteType();
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassByte, new SolbevanJITType[] {jitClassbyte});
		jitNewByteConstructor = jitConstructor; 
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewShortConstructor() {
		SolbevanJITType jitClassShort = jitReflect.GetType(typeof(System.Int16));
		SolbevanJITType jitClassshort = jitReflect.GetShortType();
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassShort, new SolbevanJITType[] {jitClassshort});
		jitNewShortConstructor = jitConstructor; 
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewIntegerConstructor() {
		SolbevanJITType jitClassInteger = jitReflect.GetType(typeof(System.Int32));
		SolbevanJITType jitClassint = jitReflect.GetIntType();

		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassInteger, new SolbevanJITType[] {jitClassint});
		jitNewIntegerConstructor = jitConstructor; 
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewLongConstructor() { 
		SolbevanJITType jitClassLong = jitReflect.GetType(typeof(System.Int64));
		SolbevanJITType jitClasslong = jitReflect.GetLongType();
		
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassLong, new SolbevanJITType[] {jitClasslong});
		jitNewLongConstructor = jitConstructor; 
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewFloatConstructor() {
		SolbevanJITType jitClassFloat = jitReflect.GetType(typeof(System.Single));
		SolbevanJITType jitClassfloat = jitReflect.GetFloatType();
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassFloat, new SolbevanJITType[] {jitClassfloat});
		jitNewFloatConstructor = jitConstructor; 
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewDoubleConstructor() { 
		SolbevanJITType jitClassDouble = jitReflect.GetType(typeof(System.Double));
		SolbevanJITType jitClassdouble =jitReflect.GetDoubleType();
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassDouble, new SolbevanJITType[] {jitClassdouble});
		jitNewDoubleConstructor = jitConstructor; 
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewCharacterConstructor() { 
		SolbevanJITType jitClassCharacter = jitReflect.GetType(typeof(System.Char));
		SolbevanJITType jitClasschar = jitReflect.GetCharType();
		SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitClassCharacter, new SolbevanJITType[] {jitClasschar});
		jitNewCharacterConstructor = jitConstructor; 
	}

	/// <summary>
	/// Besides the six numeric constructors and the char constructor, this also resolves the two
	/// boolean fields, since booleans are not built through a constructor here.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetNewConstructors() {
		SetBooleanTRUEField();
		SetBooleanFALSEField();
		SetNewByteConstructor();
		SetNewShortConstructor();
		SetNewIntegerConstructor();
		SetNewLongConstructor();
		SetNewFloatConstructor();
		SetNewDoubleConstructor();
		SetNewCharacterConstructor();
	}
	
	/// <summary>
	/// Called once, as the last step of the internal constructor; unbox lookups run before the
	/// constructor and field lookups.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private void SetAttributes() {
		SetUnboxingMethods(); 
		SetNewConstructors(); 
	}
	   
	/// <summary>
	/// Assigns nothing, so an instance made this way has every field null and any method that uses
	/// jitReflect or jitFactory would fail.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private IlrBoxJitter(){}
	   
	/// <summary>
	/// Fields are assigned before SetAttributes because every lookup it triggers reads jitReflect
	/// and the three box-type fields.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	internal IlrBoxJitter(SolbevanJITReflect reflect) {
		jitReflect = reflect;
		// The factory is kept for building new nodes: the argument array in MakeBoxedArguments and
		// the casts in MakeUnboxObject.
		jitFactory = reflect.GetNodeFactory();
 	    jitObjectType = reflect.GetObjectType();
	    jitBooleanBoxType = reflect.GetType(typeof(System.Boolean)); 
		jitNumberBoxType = reflect.GetType(typeof(System.Object)); 
		jitCharacterBoxType = reflect.GetType(typeof(System.Char)); 
		// Must stay last; moving it above the type assignments would make the lookups run against
		// null types.
		SetAttributes();
	}
	
	/// <summary>
	/// Gives callers the same reflect object this instance was built with, so nodes they make agree
	/// with the types resolved here.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	internal SolbevanJITReflect GetJITReflect() {
		return jitReflect;
	}
	
	
    /// <summary>
    /// Each Make...Box helper from here through MakeDateBox returns its argument unchanged, so
    /// MakeBox yields the original node for every kind it accepts.
    /// </summary>
    [  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeBooleanBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeByteBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeShortBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeIntegerBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeLongBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeFloatBox(SolbevanJITExpr expr) { 
        return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeDoubleBox(SolbevanJITExpr expr) { 
       return expr;
    }

	[  EditorBrowsable(EditorBrowsableState.Never) ]
    private SolbevanJITExpr MakeCharacterBox(SolbevanJITExpr expr) { 
        return expr;
    }

	/// <summary>
	/// Reached from MakeBox for class, array and interface kinds, which share this one helper.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeObjectBox(SolbevanJITExpr expr) {
		return expr;
	}
	
	/// <summary>
	/// The sbyte, ushort, uint, ulong, decimal and date helpers have no cached member to go with
	/// them; they too pass the node through.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeSByteBox(SolbevanJITExpr expr) {
		return expr;
	}
	    
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUShortBox(SolbevanJITExpr expr) {
		return expr;
	}
	    
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUIntBox(SolbevanJITExpr expr) {
		return expr;
	}
	    
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeULongBox(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeDecimalBox(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeDateBox(SolbevanJITExpr expr) {
		return expr;
	}
	
	/// <exclude/>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	internal SolbevanJITExpr MakeBox(SolbevanJITExpr expr) {

		// The switch works on the expression's own JIT type, so the node's declared type, not a
		// runtime value, picks the helper.
		SolbevanJITType type = expr.GetType();
		// The loop exists only for enums: an ENUM kind swaps in the underlying type and switches
		// again, e.g. an enum backed by int comes back as INT and goes to MakeIntegerBox. Every
		// other listed kind returns on its first pass.
		while (true) {
			switch (type.GetKind()) {
				case SolbevanJITType_Constants.BOOLEAN:
					return MakeBooleanBox(expr);
	
				case SolbevanJITType_Constants.BYTE:
					return MakeByteBox(expr);
	
				case SolbevanJITType_Constants.SHORT:
					return MakeShortBox(expr);
	
				case SolbevanJITType_Constants.INT:
					return MakeIntegerBox(expr);
	
				case SolbevanJITType_Constants.LONG:
					return MakeLongBox(expr);
	
				case SolbevanJITType_Constants.FLOAT:
					return MakeFloatBox(expr);
	
				case SolbevanJITType_Constants.DOUBLE:
					return MakeDoubleBox(expr);
	
				case SolbevanJITType_Constants.CHAR:
					return MakeCharacterBox(expr);
	            
				case SolbevanJITType_Constants.SBYTE:
					return MakeSByteBox(expr);
	            
				case SolbevanJITType_Constants.USHORT:
					return MakeUShortBox(expr);
	            
				case SolbevanJITType_Constants.UINT:
					return MakeUIntBox(expr);
	            
				case SolbevanJITType_Constants.ULONG:
					return MakeULongBox(expr);
	
				case SolbevanJITType_Constants.DECIMAL:
					return MakeDecimalBox(expr);
	
				case SolbevanJITType_Constants.DATE:
					return MakeDateBox(expr);
	
				case SolbevanJITType_Constants.CLASS:
				case SolbevanJITType_Constants.ARRAY:
				case SolbevanJITType_Constants.INTERFACE:
					return MakeObjectBox(expr);
	
				case SolbevanJITType_Constants.ENUM:
					type = type.GetUnderlyingType();
					continue;
			}
			// Reached only when the kind matches no case, VOID included, since MakeBox has no void
			// branch.
			break;
		}
		// An expression whose kind cannot be boxed stops node building here instead of being
		// passed on.
		throw new IlrJitterException();
	}
	
	
	/// <summary>
	/// Returns a single object-array node with one boxed entry per argument, in argument order;
	/// three arguments give an array node holding three entries.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	internal SolbevanJITExpr MakeBoxedArguments(SolbevanJITExpr[] argExprs) { 
	
		// The array node is created before the loop, so a null or empty argument array still
		// yields an array node, just with no entries.
		SolbevanJITNewFilledArrayExpr argsExpr = jitFactory.MakeNewFilledArray(jitObjectType);  
		   
		// Null is treated like an empty array, so count is 0 and the loop is skipped.
		int count = argExprs == null ? 0 : argExprs.Length; 
		for (int i = 0; i < count; i++) {
			SolbevanJITExpr expr = argExprs[i]; 
			// If any argument has a kind MakeBox rejects, the exception leaves this method and no
			// array node is returned, even if earlier entries were added.
			SolbevanJITExpr exprBox = MakeBox(expr); 
			argsExpr.AddExpression(exprBox); 
		} 

		return argsExpr;
	}
	
	
	/// <summary>
	/// As with the box helpers, each Make...Unbox helper for a primitive, decimal or date kind
	/// returns its argument unchanged.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxBoolean(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxByte(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxShort(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxInteger(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxLong(SolbevanJITExpr expr) {
		return expr;
	}
	
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxFloat(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxDouble(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxCharacter(SolbevanJITExpr expr) {
		return expr;
	}

	/// <summary>
	/// The one unbox helper that builds a node: a cast of the expression to the given type. A null
	/// type means no cast and the expression comes back as is.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxObject(SolbevanJITExpr expr, SolbevanJITType type) {
		if (type == null)
			return expr;
		// The cast node wraps the original expression; the factory decides how it is represented.
		SolbevanJITExpr castExpr = jitFactory.MakeCast(expr,type);
		return castExpr;
 	}
 	
	/// <summary>
	/// The sbyte through date unbox helpers below likewise return the incoming node untouched.
	/// </summary>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxSByte(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxUShort(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxUInt(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxULong(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxDecimal(SolbevanJITExpr expr) {
		return expr;
	}

	[  EditorBrowsable(EditorBrowsableState.Never) ]
	private SolbevanJITExpr MakeUnboxDate(SolbevanJITExpr expr) {
		return expr;
	}

	/// <exclude/>
	[  EditorBrowsable(EditorBrowsableState.Never) ]
	internal SolbevanJITExpr MakeUnbox(SolbevanJITExpr expr,
		      Factory.IlrReflectClass type) {
		// The argument is cast to IlrType, so a type that is not an IlrType raises
		// InvalidCastException before any switching happens.
		System.Type nativeClass = ((IlrType)type).GetNativeClass();
		// With no native class there is nothing to resolve, so the expression is returned without
		// a cast through MakeUnboxObject with a null type.
		if (nativeClass == null) return MakeUnboxObject(expr,null);
		// The native class is mapped to its JIT type, whose kind drives the switch below; for
		// example System.Int32 would be expected to reach the INT branch.
		SolbevanJITType javaClass = jitReflect.GetType(nativeClass);

		// This mirrors MakeBox, with two differences. Void returns the expression as is, and
		// class, array and interface kinds are cast to the target type.
		while (true) {
			switch (javaClass.GetKind()) {
				case SolbevanJITType_Constants.VOID:
					// A void target has no value to convert, so the expression is returned as
					// given.
					return expr;
	
				case SolbevanJITType_Constants.BOOLEAN:
					return MakeUnboxBoolean(expr);
	
				case SolbevanJITType_Constants.BYTE:
					return MakeUnboxByte(expr);
	
				case SolbevanJITType_Constants.SHORT:
					return MakeUnboxShort(expr);
	
				case SolbevanJITType_Constants.INT:
					return MakeUnboxInteger(expr);
	
				case SolbevanJITType_Constants.LONG:
					return MakeUnboxLong(expr);
	
				case SolbevanJITType_Constants.FLOAT:
					return MakeUnboxFloat(expr);
	
				case SolbevanJITType_Constants.DOUBLE:
					return MakeUnboxDouble(expr);
	
				case SolbevanJITType_Constants.CHAR:
					return MakeUnboxCharacter(expr);
	            
				case SolbevanJITType_Constants.SBYTE:
					return MakeUnboxSByte(expr);
	            
				case SolbevanJITType_Constants.USHORT:
					return MakeUnboxUShort(expr);
	            
				case SolbevanJITType_Constants.UINT:
					return MakeUnboxUInt(expr);
	            
				case SolbevanJITType_Constants.ULONG:
					return MakeUnboxULong(expr);
	
				case SolbevanJITType_Constants.DECIMAL:
					return MakeUnboxDecimal(expr);
	
				case SolbevanJITType_Constants.DATE:
					return MakeUnboxDate(expr);
	
				case SolbevanJITType_Constants.CLASS:
				case SolbevanJITType_Constants.ARRAY:
				case SolbevanJITType_Constants.INTERFACE:
					// The cast targets the resolved JIT type itself, so the result has the
					// target's static type.
					return MakeUnboxObject(expr, javaClass);
	
				// As in MakeBox, an enum target is retried as its underlying type, e.g. an enum
				// over long ends in MakeUnboxLong.
				case SolbevanJITType_Constants.ENUM:
					javaClass = javaClass.GetUnderlyingType();
					continue;
			}
			// Only a kind outside every case gets here, which leads straight to the exception
			// below.
			break;
		}
		// Unsupported target kinds fail here rather than returning an unconverted expression.
		throw new IlrJitterException();
	}
	
	}
}
