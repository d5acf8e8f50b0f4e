/*
 * Maps the JRules core classes java.lang.Object, java.lang.String and ILOG.Rules.RuleEngineBase
 * into a mutable object model on demand, and defines the JRules primitive types. Each getter first
 * checks its cached field, then looks the class up by name in the model, and only if that fails
 * calls a Create method. Each Create method builds a class by feeding a Java-like text declaration
 * to an IlrJavaSerializer, which writes it into the model, and then reads the class back by name.
 * Because the class is read back by the same name constant, the text and the constant must stay in
 * agreement.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.CoreRuleEngine.Bom.Dynamic;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{
	/// <summary>
	/// .NET lookup supporting .NET types with mapping to JRules java.lang
	/// and java.lang.reflect types.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>Inner object classes are supported if you define this search rule:
	/// </para>
	/// <ul>
	///   <li><code>in assembly[nome of my assembly.dll] find
	///   class "OuterClassName+InnerClassName"</code></li>
	/// </ul>
	/// 
	/// <para>If you instantiate additional object model managers instances, you will
	/// automatically have access to all your .NET object model.</para>
	/// 
	/// <para><b>Attention!</b> This class of object models *CANNOT* be persisted to
	/// and read from XML.</para>
	///
	/// </remarks>
	public class IlrJRules2DotNetLookup : IlrDotNetLookup
	{
		/// <summary>
		/// Fully qualified name under which the object class is looked up, checked and, after
		/// creation, read back from the model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string OBJECT_CLASS_NAME = "java.lang.Object";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string STRING_CLASS_NAME = "java.lang.String";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string CLONEABLE_CLASS_NAME = "System.ICloneable";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string SERIALIZABLE_CLASS_NAME = "System.Runtime.Serialization.ISerializable";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string NUMBER_CLASS_NAME = "System.ValueType";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string WRAPPER_CLASS_PACKAGE_NAME = "System";

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public const string CONTEXT_CLASS_NAME = "ILOG.Rules.RuleEngineBase";

		/// <summary>
		/// Typed reference to the model given to the constructor; the lookups below cast it to
		/// IlrObjectModel to search classes by name.
		/// </summary>
		internal IlrMutableObjectModel objectModel;

		/// <summary>
		/// Cache for the object class. It is refilled whenever it is null or holds a missing
		/// reference, so a placeholder found earlier is replaced once the real class exists.
		/// </summary>
		private IlrClass objectClass;

		/// <summary>
		/// Cache for the string class. It is refilled only while null, so whatever class is found
		/// first stays cached.
		/// </summary>
		private IlrClass stringClass;

		private IlrClass serializableInterface;

		private IlrClass cloneableInterface;

		private IlrClass numberInterface;

		/// <summary>
		/// Cache for the RuleEngineBase class, filled on the first call to GetContextClass.
		/// </summary>
		private IlrClass contextClass;


		/// <summary>
		/// Each row pairs a primitive name with its wrapper class name, and its row index is passed
		/// as the third argument to CreatePrimitiveType, so reordering rows changes the value each
		/// type receives. For example, "int" sits at row 8 and "long" at row 9. Both "byte" and
		/// "sbyte" pair with java.lang.Byte.
		/// </summary>
		public static string[][] primitiveTypesTable = new string[10][] { new string[] { "void", "java.lang.Void" }, new string[] { "boolean", "java.lang.Boolean" }, new string[] { "char", "java.lang.Character" }, new string[] { "byte", "java.lang.Byte" }, new string[] { "sbyte", "java.lang.Byte" }, new string[] { "float", "java.lang.Float" }, new string[] { "double", "java.lang.Double" }, new string[] { "short", "java.lang.Short" }, new string[] { "int", "java.lang.Integer" }, new string[] { "long", "java.lang.Long" } };


		/// <summary>
		/// Creates an instance of <code>IlrJRules2DotNetLookup</code> for the given object model.
		/// </summary>
		/// <param name="objectModel">The object model with wich this lookup will be associated.</param>
		public IlrJRules2DotNetLookup(IlrMutableObjectModel objectModel) : base(objectModel)
		{
			// Kept alongside the base constructor call so that this class can reach the model as
			// an IlrMutableObjectModel without casting.
			this.objectModel = objectModel;
		}

		/// <summary>
		/// Creates the IlrClass representing the primitive types in JRules, which are
		/// IlrClass objects in the lookup.
		/// </summary>
		/// <returns>A list of the primitive types created.</returns>
		public override IList InitPrimitiveTypes()
		{
			// One entry is created per table row, in table order, so the returned list has ten
			// entries and entry i came from row i.
			IList primitiveTypes = new ArrayList();
			// Initialize primitive types
			IlrModelFactory factory = GetObjectModel().GetModelFactory();
			for (int i = 0; i < primitiveTypesTable.Length; i++)
			{
				// Column 0 is the primitive name and column 1 the wrapper name.
				IlrClass type = factory.CreatePrimitiveType(primitiveTypesTable[i][0], primitiveTypesTable[i][1], i);
				primitiveTypes.Add(type);
			}
			return primitiveTypes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public override bool IsObjectClass(IlrType type)
		{
			// GetClassReference is used here rather than GetClass, and nothing is created. A check
			// therefore never adds java.lang.Object to the model.
			if (objectClass == null || objectClass.IsMissingReference())
			{
				objectClass = ((IlrObjectModel)objectModel).GetClassReference(OBJECT_CLASS_NAME);
			}

			// Comparison is by reference, not by name. A null type gives false even when the cache
			// is also null.
			return type != null && type == objectClass;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public override IlrClass GetObjectClass()
		{
			// Two fallbacks: first an existing class in the model, then a new one built from text.
			// Each result is tested for null and for being a missing reference before it is
			// accepted.
			if (objectClass == null || objectClass.IsMissingReference())
			{
				objectClass = ((IlrObjectModel)objectModel).GetClass(OBJECT_CLASS_NAME);
				if (objectClass == null || objectClass.IsMissingReference())
					objectClass = CreateObjectClass();
			}
			return objectClass;
		}

		protected internal override IlrClass CreateObjectClass()
		{
			// The model is cast to IlrDynamicObjectModel here and later to IlrMutableObjectModel
			// for the reader. A model that is not of these types makes the cast throw
			// InvalidCastException.
			IlrDynamicObjectModel objectModel = (IlrDynamicObjectModel) GetObjectModel();
			
		IlrJavaSerializer reader = new IlrJavaSerializer();
		// Declares java.lang.Object in package java.lang with a boot property set to "true", a
		// read-only class member, a public constructor, and equals, hashCode, notify, notifyAll,
		// toString and three wait overloads.
		string input = "package java.lang;"
		+ "\n" + "public class Object"
		+ "\n" + "property boot \"true\""
		+ "\n" + "{"
		+ "\n" + "public readonly java.lang.Class @class;"
		+ "\n" + "public Object();"
		+ "\n" + "public boolean equals(java.lang.Object arg);"
		+ "\n" + "public int hashCode();"
		+ "\n" + "public void notify();"
		+ "\n" + "public void notifyAll();"
		+ "\n" + "public java.lang.String toString();"
		+ "\n" + "public void wait()"
		+ "\n" + "           throws java.lang.InterruptedException;"
		+ "\n" + "public void wait(long arg)"
		+ "\n" + "            throws java.lang.InterruptedException;"
		+ "\n" + "public void wait(long arg1, int arg2)"
		+ "\n" + "            throws java.lang.InterruptedException;"
		+ "\n" + ""
		+ "\n" + "}";
		// Reading must come first: the class is only present in the model once the reader has
		// added it.
		reader.ReadPartialObjectModel((IlrMutableObjectModel)objectModel, new StringReader(input));		
		// Returns whatever the model now holds under the constant name, which is null if the text
		// did not declare a class with exactly that name.
		return objectModel.GetClass(OBJECT_CLASS_NAME);
		}

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public override bool IsStringClass(IlrType type)
		{
			// Only a plain lookup is made, never a creation. If java.lang.String is absent, the
			// cache stays null and every call returns false, even for a non-null type.
			if (stringClass == null)
				stringClass = ((IlrObjectModel)objectModel).GetClass(STRING_CLASS_NAME);

			// Reference comparison, as in IsObjectClass.
			return type != null && type == stringClass;
		}

		[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
		public override IlrClass GetStringClass()
		{
			// Unlike GetObjectClass, a found class is not tested for being a missing reference,
			// and the cache is filled only once.
			if (stringClass == null)
			{
				stringClass = ((IlrObjectModel)objectModel).GetClass(STRING_CLASS_NAME);
				if (stringClass == null)
					stringClass = CreateStringClass();
			}
			return stringClass;
		}

		protected internal override IlrClass CreateStringClass()
		{
			// Same pattern as CreateObjectClass: parse a declaration into the model, then fetch
			// the class by name.
			IlrDynamicObjectModel objectModel = (IlrDynamicObjectModel) GetObjectModel();
			
		// The declared String class is final and lists constructors, comparison, search,
		// substring, case conversion and valueOf members, all as text for the reader.
		IlrJavaSerializer reader = new IlrJavaSerializer();
		// The text declares String with Object in its extends clause and Serializable and
		// Comparable in its implements clause. Types named only in member signatures, such as java.util.Comparator
		// or java.util.Locale, are not defined by this text.
		string input = "package java.lang;"
		+ "\n" + "public final class String"
		+ "\n" + "extends java.lang.Object"
		+ "\n" + "implements java.io.Serializable, java.lang.Comparable"
		+ "\n" + "{"
		+ "\n" + "public static final readonly java.util.Comparator CASE_INSENSITIVE_ORDER;"
		+ "\n" + "public readonly byte[] bytes;"
		+ "\n" + "public String();"
		+ "\n" + "public String(java.lang.String arg);"
		+ "\n" + "public String(java.lang.StringBuffer arg);"
		+ "\n" + "public String(byte[] arg);"
		+ "\n" + "public String(char[] arg);"
		+ "\n" + "public String(byte[] arg1, java.lang.String arg2)"
		+ "\n" + "            throws java.io.UnsupportedEncodingException;"
		+ "\n" + "public String(byte[] arg1, int arg2);"
		+ "\n" + "public String(byte[] arg1, int arg2, int arg3);"
		+ "\n" + "public String(char[] arg1, int arg2, int arg3);"
		+ "\n" + "public String(byte[] arg1, int arg2, int arg3, java.lang.String arg4)"
		+ "\n" + "            throws java.io.UnsupportedEncodingException;"
		+ "\n" + "public String(byte[] arg1, int arg2, int arg3, int arg4);"
		+ "\n" + "public char charAt(int arg);"
		+ "\n" + "public int compareTo(java.lang.Object arg);"
		+ "\n" + "public int compareTo(java.lang.String arg);"
		+ "\n" + "public int compareToIgnoreCase(java.lang.String arg);"
		+ "\n" + "public java.lang.String concat(java.lang.String arg);"
		+ "\n" + "public static java.lang.String copyValueOf(char[] arg);"
		+ "\n" + "public static java.lang.String copyValueOf(char[] arg1, int arg2, int arg3);"
		+ "\n" + "public boolean endsWith(java.lang.String arg);"
		+ "\n" + "public boolean equals(java.lang.Object arg);"
		+ "\n" + "public boolean equalsIgnoreCase(java.lang.String arg);"
		+ "\n" + "public byte[] getBytes(java.lang.String arg)"
		+ "\n" + "            throws java.io.UnsupportedEncodingException;"
		+ "\n" + "public void getBytes(int arg1, int arg2, byte[] arg3, int arg4);"
		+ "\n" + "public void getChars(int arg1, int arg2, char[] arg3, int arg4);"
		+ "\n" + "public int hashCode();"
		+ "\n" + "public int indexOf(java.lang.String arg);"
		+ "\n" + "public int indexOf(int arg);"
		+ "\n" + "public int indexOf(java.lang.String arg1, int arg2);"
		+ "\n" + "public int indexOf(int arg1, int arg2);"
		+ "\n" + "public java.lang.String intern();"
		+ "\n" + "public int lastIndexOf(java.lang.String arg);"
		+ "\n" + "public int lastIndexOf(int arg);"
		+ "\n" + "public int lastIndexOf(java.lang.String arg1, int arg2);"
		+ "\n" + "public int lastIndexOf(int arg1, int arg2);"
		+ "\n" + "public int length();"
		+ "\n" + "public boolean regionMatches(int arg1, java.lang.String arg2, int arg3, int arg4);"
		+ "\n" + "public boolean regionMatches(boolean arg1, int arg2, java.lang.String arg3, int arg4, int arg5);"
		+ "\n" + "public java.lang.String replace(char arg1, char arg2);"
		+ "\n" + "public boolean startsWith(java.lang.String arg);"
		+ "\n" + "public boolean startsWith(java.lang.String arg1, int arg2);"
		+ "\n" + "public java.lang.String substring(int arg);"
		+ "\n" + "public java.lang.String substring(int arg1, int arg2);"
		+ "\n" + "public char[] toCharArray();"
		+ "\n" + "public java.lang.String toLowerCase();"
		+ "\n" + "public java.lang.String toLowerCase(java.util.Locale arg);"
		+ "\n" + "public java.lang.String toString();"
		+ "\n" + "public java.lang.String toUpperCase();"
		+ "\n" + "public java.lang.String toUpperCase(java.util.Locale arg);"
		+ "\n" + "public java.lang.String trim();"
		+ "\n" + "public static java.lang.String valueOf(java.lang.Object arg);"
		+ "\n" + "public static java.lang.String valueOf(boolean arg);"
		+ "\n" + "public static java.lang.String valueOf(char arg);"
		+ "\n" + "public static java.lang.String valueOf(char[] arg);"
		+ "\n" + "public static java.lang.String valueOf(double arg);"
		+ "\n" + "public static java.lang.String valueOf(float arg);"
		+ "\n" + "public static java.lang.String valueOf(int arg);"
		+ "\n" + "public static java.lang.String valueOf(long arg);"
		+ "\n" + "public static java.lang.String valueOf(char[] arg1, int arg2, int arg3);"
		+ "\n" + ""
		+ "\n" + "}";
		
		
		// The extends clause names java.lang.Object, so the reader's handling of that name decides
		// which Object class the new String class is linked to.
		reader.ReadPartialObjectModel((IlrMutableObjectModel)objectModel, new StringReader(input));		
		// Fetched by STRING_CLASS_NAME, which must match the package and class name declared in
		// the text, java.lang plus String.
		return objectModel.GetClass(STRING_CLASS_NAME);
		}

	///	<summary>
	///	Returns the "ILOG.Rules.RuleEngineBase" class, creating it if needed.
	///	</summary> 
	[EditorBrowsable(EditorBrowsableState.Never)] // hides field/method from the standard user
	public IlrClass GetContextClass()
		{
			// Lazy creation with a single null check. Once set, the cached class is returned
			// without looking at the model again.
			if (contextClass == null)
			{
				contextClass = ((IlrObjectModel)objectModel).GetClass(CONTEXT_CLASS_NAME);
				if (contextClass == null)
					contextClass = CreateContextClass();
			}
			return contextClass;
		}

		internal IlrClass CreateContextClass()
		{
			// Same parse-then-fetch steps as the other Create methods, with the same cast
			// requirements on the model.
			IlrDynamicObjectModel objectModel = (IlrDynamicObjectModel) GetObjectModel();

			IlrJavaSerializer reader = new IlrJavaSerializer();
			// Declares ILOG.Rules.RuleEngineBase with a boot property set to "true". Its members
			// cover rule firing, execution, working-memory insert, retract and update, agenda and
			// task control, and tool connection. Many of them refer to ilog.rules.engine types by
			// name only.
			string input = 
			  "package ILOG.Rules;"
		+ "\n" + "public class RuleEngineBase"
		+ "\n" + "property boot \"true\""
		+ "\n" + "{"
		+ "\n" + "public java.io.PrintWriter out;"
		+ "\n" + "public ilog.rules.engine.IlrRuleset ruleset;"
		+ "\n" + "public ilog.rules.engine.IlrRuleset getRuleset();"
		+ "\n" + "public ilog.rules.engine.IlrExceptionHandler exceptionHandler;"
		+ "\n" + "public void end();"
		+ "\n" + "public void reset();"
		+ "\n" + "public void cleanRulesetVariables();"
		+ "\n" + "public void send(java.lang.Object object)"
		+ "\n" + "   throws ilog.rules.engine.IlrUserActionException;"
		+ "\n" + "public void send(java.lang.String message, java.lang.Object object)"
		+ "\n" + "   throws ilog.rules.engine.IlrUserActionException;"
		+ "\n" + "public java.lang.Object invokeFunction(java.lang.String name, java.lang.Object[] arguments)"
		+ "\n" + "  throws ilog.rules.engine.IlrNoSuchFunctionException;"
		+ "\n" + "public java.lang.Object executeMain(java.lang.Object arg)"
		+ "\n" + "  throws ilog.rules.engine.IlrNoSuchFunctionException;"
		+ "\n" + "public java.lang.Object executeMain(java.lang.String pkgName, java.lang.Object arg)"
		+ "\n" + "  throws ilog.rules.engine.IlrNoSuchFunctionException;"
		+ "\n" + "public ilog.rules.engine.IlrRuleInstance fireRule();"
		+ "\n" + "public ilog.rules.engine.IlrRuleInstance fireRule(ilog.rules.engine.IlrAgendaFilter filter);"
		+ "\n" + "public int fireAllRules();"
		+ "\n" + "public int fireAllRules(ilog.rules.engine.IlrAgendaFilter filter);"
		+ "\n" + "public int fireRules(ilog.rules.engine.IlrRule[] rules);"
		+ "\n" + "public ilog.rules.engine.IlrParameterMap execute();"
		+ "\n" + "public ilog.rules.engine.IlrParameterMap execute(java.lang.String name);"
		+ "\n" + "public writeonly ilog.rules.engine.IlrParameterMap parameters;"
		+ "\n" + "public void setParameters(ilog.rules.engine.IlrParameterMap params);"
		+ "\n" + "public readonly ilog.rules.engine.IlrParameterMap returnValues;"
		+ "\n" + "public readonly int firedRulesCount;"
		+ "\n" + "public readonly boolean usingFlow;"
		+ "\n" + "public long time();"
		+ "\n" + "public long nextTime();"
		+ "\n" + "public long nextTime(long increment);"
		+ "\n" + "public writeonly long time;"
		+ "\n" + "public void insert(java.lang.Object object);"
		+ "\n" + "public java.lang.Object insertLogical(java.lang.Object object);"
		+ "\n" + "public ilog.rules.engine.IlrEvent insertEvent(java.lang.Object object);"
		+ "\n" + "public ilog.rules.engine.IlrEvent insertEvent(long timestamp, java.lang.Object object);"
		+ "\n" + "public void retract(java.lang.Object object);"
		+ "\n" + "public void retractEvent(java.lang.Object object);"
		+ "\n" + "public void update(java.lang.Object object);"
		+ "\n" + "public void update(java.lang.Object object, boolean refresh);"
		+ "\n" + "public void updateContext();"
		+ "\n" + "public void updateContext(boolean refresh);"
		+ "\n" + "public void retractAll();"
		+ "\n" + "public java.lang.Object[] getObjects("
		+ "\n" + "java.lang.Class clazz,"
		+ "\n" + "boolean includeSubClasses);"
		+ "\n" + "public java.lang.Object[] getObjects(ilog.rules.bom.IlrClass clazz);"
		+ "\n" + "public ilog.rules.engine.IlrEvent getEvent(java.lang.Object object);"
		+ "\n" + "public java.util.Enumeration enumerateObjects();"
		+ "\n" + "public readonly boolean agendaNotEmpty;"
		+ "\n" + "public readonly ilog.rules.engine.IlrRuleInstance firstInstance;"
		+ "\n" + "public boolean hasInstances(ilog.rules.engine.IlrRule rule);"
		+ "\n" + "public void removeInstances(ilog.rules.engine.IlrRule rule);"
		+ "\n" + "public void removeAllInstances();"
		+ "\n" + "public void removeInstance(ilog.rules.engine.IlrRuleInstance instance);"
		+ "\n" + "public java.util.Enumeration enumerateInstances();"
		+ "\n" + "public void refreshAgenda();"
		+ "\n" + "public readonly ilog.rules.engine.IlrTask mainTask;"
		+ "\n" + "public readonly ilog.rules.engine.IlrTask currentTask;"
		+ "\n" + "public ilog.rules.engine.IlrTask getTask(java.lang.String name);"
		+ "\n" + "public void setMainTask(java.lang.String name);"
		+ "\n" + "public void endCurrentTask();"
		+ "\n" + "public ilog.rules.engine.IlrParameterMap execute(java.lang.String name);"
		+ "\n" + "public ilog.rules.engine.IlrParameterMap executeTask();"
		+ "\n" + "public writeonly ilog.rules.engine.IlrExceptionHandler ruleflowExceptionHandler;"
		+ "\n" + "public void resetRuleflow();"
		+ "\n" + "public boolean isTaskCompleted(java.lang.String name);"
		+ "\n" + "public readonly boolean ruleflowCompleted;"
		+ "\n" + "public boolean isRuleSelected(ilog.rules.engine.IlrRule rule);"
		+ "\n" + "public int connectTool(ilog.rules.engine.IlrTool tool)"
		+ "\n" + "  throws ilog.rules.engine.IlrToolConnectionException;"
		+ "\n" + "public int connectTool(ilog.rules.engine.IlrToolFactory toolFactory);"
		+ "\n" + "public int connectTool("
		+ "\n" + "\t\t\t\t      ilog.rules.engine.IlrToolFactory toolFactory,"
		+ "\n" + "\t\t\t\t      java.lang.String name);"
		+ "\n" + "public readonly int connectedToolNumber;"
		+ "\n" + "public void disconnectTool(int toolID);"
		+ "\n" + "public  void disconnectTools();"
		+ "\n" + ""
		+ "\n" + "}";
			
			// The declaration is read into the model before the lookup below, so the lookup can
			// find the class the reader just added.
			reader.ReadPartialObjectModel((IlrMutableObjectModel)objectModel, new StringReader(input));
			// Read back under CONTEXT_CLASS_NAME, which matches the declared package ILOG.Rules
			// plus the class name RuleEngineBase.
			return objectModel.GetClass(CONTEXT_CLASS_NAME);

		}

	}
}
