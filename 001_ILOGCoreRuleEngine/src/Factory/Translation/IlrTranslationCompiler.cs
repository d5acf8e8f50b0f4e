/*
 * Translates a business object model into an execution object model for rule compilation. Each
 * business class, attribute, method, constructor and class test is resolved to a Result naming a
 * reflected execution member, a generated function, an operator kind or a constant. Resolution
 * first consults the translation configuration, where a class may be marked untranslated, renamed,
 * given member bodies to parse, or given an extender class of static helpers. Failing that, it
 * tries a function in the business factory's package and then a field, property, method or
 * constructor on the execution class. Generated functions go into a per-class "translation."
 * package, and outcomes are cached in hashtables keyed by business element, with problems sent to
 * a replaceable error handler.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Parser;
namespace ILOG.CoreRuleEngine.Factory.Translation
{
	using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

	/// <summary>
	/// Acts as the class translator for its own declaration translator, so both share one set of
	/// business-to-execution class mappings. The hashtable caches are rebuilt empty after
	/// deserialization by ReadObject.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTranslationCompiler : IlrTranslationConstants, IlrDeclarationTranslator.IlrClassTranslator
	{
		/// <summary>
		/// Carries the outcome of one translation lookup. The kind code returned by GetType tells
		/// which accessor holds the payload: GetMember for kinds 0 and 1, GetFunction for kind 2,
		/// GetValue for kind 4. Kind 3 keeps only an operator kind, which has no accessor here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Result
		{
			/// <summary>
			/// The kind codes below are the values stored in type. Callers such as GetCastOperator
			/// and GetAsOperator switch on the literal values 1 and 2 rather than on these names.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int CLASS_MEMBER = 0;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int EXTENDER_MEMBER = 1;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int FUNCTION = 2;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int OPERATOR = 3;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public const int VALUE = 4;
			/// <summary>
			/// Set only by the member constructor, where the kind is supplied by the caller: 0 for
			/// a direct execution member, 1 for a static member of an extender class.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrReflectMember member;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrFunctionFactory function;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int type;
			/// <summary>
			/// Holds the numeric operator or tester kind found by GetXMethod, for example 100 plus
			/// the index of the matching binary operator text.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int operatorKind;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrValue value;
			/// <summary>
			/// Used for both member kinds, so the caller must pass 0 or 1 to keep the payload and
			/// GetType consistent.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Result(IlrReflectMember member_0, int type_1)
			{
				member = member_0;
				type = type_1;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Result(IlrFunctionFactory function_0)
			{
				function = function_0;
				type = 2;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Result(int operatorKind_0)
			{
				type = 3;
				operatorKind = operatorKind_0;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Result(IlrValue value)
			{
				type = 4;
				this.value = value;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrReflectMember GetMember()
			{
				return member;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrFunctionFactory GetFunction()
			{
				return function;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetType()
			{
				return type;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrValue GetValue()
			{
				return value;
			}
		}
		/// <summary>
		/// Attached to the execution reflect only for the duration of one FindClassByName call. It
		/// records the reflect's error messages so GetXClass can say why a class failed to load.
		/// Warnings are discarded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private class GetXClassMessageHandler : IlrModelMessageHandler
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal System.Collections.ArrayList errors;
			/// <summary>
			/// Returns null, not an empty list, when no error was recorded, because the list is
			/// created on the first Error call.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal System.Collections.IList GetErrors()
			{
				return errors;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void Warning(IlrModelMessage message)
			{
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void Error(IlrModelMessage message)
			{
				// The list is created lazily, so a lookup that reports nothing allocates nothing.
				if (errors == null)
				{
					errors = new System.Collections.ArrayList();
				}
				ILOG.J2CsMapping.Collections.Collections.Add(errors, message);
			}
			public GetXClassMessageHandler()
			{
			}
		}
		/// <summary>
		/// Supplies per-class translations: the translated flag, execution and extender names,
		/// member bodies, imports and case sensitivity, plus the global case sensitivity fallback.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTranslationConfiguration configuration;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetFactory bFactory;
		/// <summary>
		/// Execution-side factory. Its reflect resolves execution classes, and its packages receive
		/// every generated function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetFactory xFactory;
		/// <summary>
		/// Created together with bFactory, so whenever bFactory is non-null this is non-null too.
		/// GetXGetField and GetXMethod rely on that when translating a business function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrDeclarationTranslator declarationTranslator;
		/// <summary>
		/// Keyed by business type. Only successful mappings are stored, so an unmapped class is
		/// looked up again, and its warning or error reported again, on every call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xClasses = new System.Collections.Hashtable();
		/// <summary>
		/// Stores MYNULL when an extender name is configured but its class cannot be found. This
		/// keeps the ExtenderNotFound error from being repeated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2extClasses = new System.Collections.Hashtable();
		/// <summary>
		/// One package factory per business class. All generated tester, cast, as, accessor, method
		/// and constructor functions for that class share it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary bClass2xPackage = new System.Collections.Hashtable();
		/// <summary>
		/// The member caches below are keyed by the business element itself: constructor, method or
		/// attribute. b2xSetFields and b2xGetFields are separate because one attribute may map to
		/// different members for writing and reading.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xConstructors = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xMethods = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xSetFields = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xGetFields = new System.Collections.Hashtable();
		/// <summary>
		/// The tester, cast and as caches are keyed by business type and may hold MYNULL for a
		/// class known to have no tester.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xTester = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xCast = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.IDictionary b2xAs = new System.Collections.Hashtable();
		/// <summary>
		/// Created on the first ParseBody call and reused for every body. Only its class finder is
		/// rebound per package.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetParser parser;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTranslationErrorHandler errorHandler;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool debug;
		/// <summary>
		/// When set, GetXClass creates a public mutable execution class for a business class that
		/// the execution reflect cannot find, instead of reporting an error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool generateMissingExecutionClasses;
		/// <summary>
		/// Maps a business operator symbol to the word used in execution function and extender
		/// method names. The unary table is used for operators with one parameter and this one for
		/// two.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static System.Collections.IDictionary binaryOperatorToIRLName = new System.Collections.Hashtable();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static System.Collections.IDictionary unaryOperatorToIRLName = new System.Collections.Hashtable();
		/// <summary>
		/// Hashtable lookups return null both for a missing key and for a stored null. This
		/// sentinel marks a lookup that was done and found nothing, so it is not repeated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static readonly object MYNULL = new object();
		/// <summary>
		/// Fills the operator name tables once, before any instance can use them. A symbol missing
		/// from a table makes the callers fall back to the operator's own name.
		/// </summary>
		static IlrTranslationCompiler()
		{
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "+", "add");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "-", "substract");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "*", "multiply");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "/", "divide");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "%", "remainder");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "==", "equals");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "!=", "notequals");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, ">", "isGreater");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "<", "isLesser");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, ">=", "isGreaterOrEquals");
			ILOG.J2CsMapping.Collections.Collections.Put(binaryOperatorToIRLName, "<=", "isLesserOrEquals");
			ILOG.J2CsMapping.Collections.Collections.Put(unaryOperatorToIRLName, "+", "plus");
			ILOG.J2CsMapping.Collections.Collections.Put(unaryOperatorToIRLName, "-", "minus");
			ILOG.J2CsMapping.Collections.Collections.Put(unaryOperatorToIRLName, "!", "not");
		}
		/// <summary>
		/// Builds a compiler with no business factory and no declaration translator. Every lookup
		/// then relies on the configuration, extender classes and execution reflection only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTranslationCompiler(IlrTranslationConfiguration configuration_0, IlrRulesetFactory xFactory_1)
		{
			configuration = configuration_0;
			xFactory = xFactory_1;
			// The default handler lets reporting code run without a handler set. SetErrorHandler
			// can still replace it with null, which is why every report is guarded.
			errorHandler = new IlrDummyTranslationErrorHandler();
		}
		/// <summary>
		/// Full setup: the declaration translator is built over the same two factories and then
		/// given this instance as its class translator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTranslationCompiler(IlrTranslationConfiguration configuration_0, IlrRulesetFactory bFactory_1, IlrRulesetFactory xFactory_2)
		{
			configuration = configuration_0;
			bFactory = bFactory_1;
			xFactory = xFactory_2;
			errorHandler = new IlrDummyTranslationErrorHandler();
			declarationTranslator = new IlrDeclarationTranslator(bFactory_1, xFactory_2);
			// Registration must follow construction, because the declaration translator exists
			// only after the previous line.
			declarationTranslator.SetClassTranslator(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTranslationConfiguration GetConfiguration()
		{
			return configuration;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory GetBusinessFactory()
		{
			return bFactory;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory GetExecutionFactory()
		{
			return xFactory;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDeclarationTranslator GetDeclarationTranslator()
		{
			return declarationTranslator;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTranslationErrorHandler GetErrorHandler()
		{
			return errorHandler;
		}
		/// <summary>
		/// Accepts null, which silences every warning, error and parse error below, since each
		/// report checks for a handler first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetErrorHandler(IlrTranslationErrorHandler errorHandler_0)
		{
			errorHandler = errorHandler_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDebug()
		{
			return debug;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDebug(bool debug_0)
		{
			debug = debug_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsGenerateMissingExecutionClasses()
		{
			return generateMissingExecutionClasses;
		}
		/// <summary>
		/// Must be set before the first GetXClass call for a class. Earlier failures are not
		/// cached, but earlier successes are never regenerated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetGenerateMissingExecutionClasses(bool generateMissingExecutionClasses_0)
		{
			generateMissingExecutionClasses = generateMissingExecutionClasses_0;
		}
		/// <summary>
		/// Maps a business type to its execution class. The order is: the cache, then the component
		/// class for arrays, then the configured execution name (or the business name) looked up by
		/// reflection, then, optionally, a generated class. Returns null after reporting, and
		/// caches only found or generated classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetXClass(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xClasses, bClass);
			IlrReflectClass reflectClass;
			if (result != null)
			{
				return ((IlrReflectClass)result);
			}
			// An array maps to the reflect array class of its mapped component. For example, a
			// business Item[][] resolves Item[] and then Item before wrapping twice, and fails if
			// Item has no execution class.
			if (bClass.IsArray())
			{
				IlrReflectClass componentClass = GetXClass(bClass.GetComponentType());
				if (componentClass == null)
				{
					return null;
				}
				reflectClass = componentClass.GetReflectArrayClass();
			}
			else
			{
				// Without a class translation, or with one lacking an execution name, the
				// execution class is looked up under the business class's own fully qualified
				// name.
				string name = bClass.GetFullyQualifiedName();
				IlrClassTranslation classTranslation = configuration.GetClassTranslation(name);
				if (classTranslation != null)
				{
					// An explicitly untranslated class is reported as a warning, not an error, and
					// yields null without being cached.
					if (!classTranslation.IsTranslated())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
							errorHandler.Warning(exception);
						}
						return null;
					}
					if (classTranslation.GetExecutionName() != null)
					{
						name = classTranslation.GetExecutionName();
					}
				}
				// The handler is removed right after the lookup, so errors from later reflect
				// calls are not attributed to this class.
				GetXClassMessageHandler errorMessage = new GetXClassMessageHandler();
				IlrReflect reflect = xFactory.GetReflect();
				reflect.AddMessageHandler(errorMessage);
				reflectClass = reflect.FindClassByName(name);
				reflect.RemoveMessageHandler(errorMessage);
				if (reflectClass == null)
				{
					// Generation applies only to business classes, not other types. Without
					// generation, the reason for the failure is chosen from what the handler
					// captured.
					if (bClass.IsClass() && IsGenerateMissingExecutionClasses())
					{
						IlrClass clazz = (IlrClass)bClass;
						IlrModelFactory modelFactory = reflect.GetModelFactory();
						IlrMutableClass mClazz = modelFactory.CreateClass(name);
						mClazz.SetPublic();
						// The new class is cached before its attributes are mapped. An attribute
						// whose type is this same class then resolves from the cache instead of
						// recursing into generation again.
						ILOG.J2CsMapping.Collections.Collections.Put(b2xClasses, clazz, mClazz);
						IList attributes = clazz.GetAttributes();
						// The generated class counts as an enumeration only when every attribute
						// is both static and readonly. For example, RED and GREEN both static
						// readonly gives the enum driver, while one instance attribute gives the
						// hash driver. An empty attribute list keeps the flag true; a null list
						// clears it.
						bool isEnum = true;
						if (attributes != null)
						{
							int size = attributes.Count;
							for (int i = 0; i < size; i++)
							{
								IlrAttribute attribute = ((IlrAttribute)attributes[i]);
								IlrMutableAttribute newAtt = modelFactory.CreateAttribute(mClazz, attribute.GetName());
								newAtt.SetAttributeType(GetXClass(attribute.GetAttributeType()));
								newAtt.SetStatic(attribute.IsStatic());
								newAtt.SetReadonly(attribute.IsReadonly());
								newAtt.SetWriteonly(attribute.IsWriteonly());
								newAtt.SetPublic();
								isEnum = (isEnum) && (attribute.IsStatic()) && (attribute.IsReadonly());
							}
						}
						else
						{
							isEnum = false;
						}
						if (isEnum)
						{
							((IlrProperties)mClazz).SetPersistentProperty("ilog.rules.engine.driver", typeof(IlrEnumClassDriver).FullName);
						}
						else
						{
							((IlrProperties)mClazz).SetPersistentProperty("ilog.rules.engine.driver", typeof(IlrHashDriver).FullName);
							// Only non-enumeration classes get a public constructor, here one with
							// no parameters.
							IlrMutableConstructor consNew = modelFactory.CreateConstructor(mClazz);
							consNew.SetPublic();
						}
						// Returns early, so the cache put at the end of the method is not reached.
						// The class was already cached above.
						return ((IlrReflectClass)(object)mClazz);
					}
					else
					{
						if (errorHandler != null)
						{
							// A recorded reflect error means the class exists by name but could
							// not be loaded, and its first message is reported. With no recorded
							// error, the class was simply not found, and the searched execution
							// name is reported.
							System.Collections.IList errors = errorMessage.GetErrors();
							IlrTranslationException exception;
							if (errors != null && errors.Count != 0)
							{
								IlrModelMessage error = ((IlrModelMessage)errors[0]);
								exception = new IlrTranslationException("ExecutionClassNotLoaded", bClass.GetFullyQualifiedName(), new object[]{error.GetMessage(), bClass.GetFullyQualifiedName()});
							}
							else
							{
								exception = new IlrTranslationException("ExecutionClassNotFound", bClass.GetFullyQualifiedName(), new object[]{name, bClass.GetFullyQualifiedName()});
							}
							errorHandler.Error(exception);
						}
					}
					return null;
				}
			}
			// Reached for arrays and for classes found by reflection. Both are cached, so later
			// calls skip the configuration and reflect lookups.
			ILOG.J2CsMapping.Collections.Collections.Put(b2xClasses, bClass, reflectClass);
			return reflectClass;
		}
		/// <summary>
		/// For a dynamic execution class, returns the reflect class of the driver's root class,
		/// which extender signatures are written against. Any other class, or null, is returned
		/// unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetXRootClass(IlrType bClass)
		{
			IlrReflectClass xClass = GetXClass(bClass);
			if (xClass != null && xClass.IsDynamic())
			{
				return xClass.GetReflect().MapClass(xClass.GetDriver().GetRootClass());
			}
			return xClass;
		}
		/// <summary>
		/// Resolves the extender class named in the class translation. Returns null, without
		/// caching, when there is no translation or no extender name. A missing named extender is
		/// reported once and then remembered through MYNULL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetExtenderClass(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2extClasses, bClass);
			// MYNULL must be tested before the non-null test, because the sentinel is itself
			// non-null.
			if (result == MYNULL)
			{
				return null;
			}
			if (result != null)
			{
				return ((IlrReflectClass)result);
			}
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			if (classTranslation != null)
			{
				if (!classTranslation.IsTranslated())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
						errorHandler.Warning(exception);
					}
					return null;
				}
				string extenderClassName = classTranslation.GetExtenderName();
				if (extenderClassName != null)
				{
					IlrReflectClass extenderClass = xFactory.GetReflect().FindClassByName(extenderClassName);
					if (extenderClass == null)
					{
						ILOG.J2CsMapping.Collections.Collections.Put(b2extClasses, bClass, MYNULL);
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("ExtenderNotFound", bClass.GetFullyQualifiedName(), new object[]{extenderClassName, bClass.GetFullyQualifiedName()});
							errorHandler.Error(exception);
						}
						return null;
					}
					ILOG.J2CsMapping.Collections.Collections.Put(b2extClasses, bClass, extenderClass);
					return extenderClass;
				}
			}
			// Classes without a translation or extender name are not cached here, so each call
			// reads the configuration again.
			return null;
		}
		/// <summary>
		/// Turns generic punctuation into underscores so the package name is a plain dotted name.
		/// For example, a.Pair&lt;b.X,b.Y&gt; becomes translation.a.Pair_b.X_b.Y_.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetXPackageName(IlrType bClass)
		{
			string name = bClass.GetFullyQualifiedName();
			name = name.Replace('<', '_');
			name = name.Replace('>', '_');
			name = name.Replace(',', '_');
			return "translation." + name;
		}
		/// <summary>
		/// Returns the cached package for the class, or else the execution factory's package of
		/// that name, creating and registering one if it does not exist. Repeated calls for one
		/// class therefore share one package.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageFactory GetXPackage(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(bClass2xPackage, bClass);
			if (result != null)
			{
				return ((IlrPackageFactory)result);
			}
			string name = GetXPackageName(bClass);
			IlrPackageFactory pckFactory = xFactory.GetPackage(name);
			if (pckFactory == null)
			{
				pckFactory = new IlrPackageFactory(xFactory.GetReflect(), xFactory, name);
				xFactory.AddPackage(pckFactory);
			}
			ILOG.J2CsMapping.Collections.Collections.Put(bClass2xPackage, bClass, pckFactory);
			return pckFactory;
		}
		/// <summary>
		/// Builds the signature of a generated tester: a boolean function named _tester with a
		/// single "this" argument of the execution class. Returns null when that class cannot be
		/// mapped. The translation argument is not used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetTesterSignature(IlrType bClass, IlrPackageFactory pckFactory, IlrClassTranslation classTranslation)
		{
			IlrReflectClass xBooleanClass = xFactory.GetReflect().BooleanType();
			IlrFunctionFactory function = new IlrFunctionFactory("_tester", pckFactory, xBooleanClass);
			IlrReflectClass xClass = GetXClass(bClass);
			if (xClass == null)
			{
				return null;
			}
			function.AddArgument(new IlrVariable("this", xClass));
			return function;
		}
		/// <summary>
		/// Finds the predicate deciding whether an execution object belongs to the business class.
		/// A translated class either supplies a tester body, which is parsed into a package
		/// function (kind 2), or an extender whose static boolean tester method takes the root
		/// class (kind 1). Every failure ends by caching MYNULL.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetTester(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xTester, bClass);
			if (result == MYNULL)
			{
				return null;
			}
			if (result != null)
			{
				return ((Result)result);
			}
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			// An untranslated class or one without a translation skips both branches and ends with
			// MYNULL, and no warning is reported here.
			if (classTranslation != null && classTranslation.IsTranslated())
			{
				IlrBody testerBody = classTranslation.GetTester();
				if (testerBody != null)
				{
					IlrPackageFactory pckFactory = GetXPackage(bClass);
					IlrFunctionFactory function = GetTesterSignature(bClass, pckFactory, classTranslation);
					if (function != null)
					{
						// The parsed function is added to the package and cached only when parsing
						// succeeded. A failed body is reported once, and the MYNULL stored below
						// stops it being parsed again.
						IlrTranslationBodyParseException exception = ParseBody(classTranslation, (IlrModelElement)bClass, testerBody, function);
						if (exception == null)
						{
							pckFactory.AddFunction(function);
							Result returnValue = new Result(function);
							ILOG.J2CsMapping.Collections.Collections.Put(b2xTester, bClass, returnValue);
							return returnValue;
						}
						else
						{
							if (errorHandler != null)
							{
								errorHandler.ParseError(exception);
							}
						}
					}
				}
				else
				{
					// The class's own case sensitivity wins. The configuration's global setting is
					// used only when the class leaves it unset.
					IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity = classTranslation.GetCaseSensitivity();
					if (caseSensitivity == null)
					{
						caseSensitivity = configuration.GetCaseSensitivity();
					}
					IlrReflectClass extenderClass = GetExtenderClass(bClass);
					if (extenderClass != null)
					{
						IlrReflectClass xClass = GetXRootClass(bClass);
						if (xClass != null)
						{
							// The extender tester takes the root class, not the mapped class. For
							// a dynamic class, the parameter is therefore the driver's root class.
							IlrReflectMethod method = GetMethod(extenderClass, IlrTranslationConstants_Constants.TESTER_PREFIX, new IlrReflectClass[]{xClass}, caseSensitivity);
							if (method != null)
							{
								if (!method.IsStatic())
								{
									if (errorHandler != null)
									{
										IlrTranslationException exception = new IlrTranslationException("ExtenderMethodNotStatic", bClass.GetFullyQualifiedName(), new object[]{method.GetDisplayName()});
										errorHandler.Error(exception);
									}
								}
								else
								{
									// Compares reference identity with the reflect's boolean type,
									// so only a method declared with exactly that type is
									// accepted.
									if ((object)method.GetReturnType() != (object)xFactory.GetReflect().BooleanType())
									{
										if (errorHandler != null)
										{
											IlrTranslationException exception = new IlrTranslationException("WrongExtenderTesterReturnType", bClass.GetFullyQualifiedName(), new object[]{method.GetReturnType().GetFullyQualifiedName(), ((IlrModelElement)extenderClass).GetFullyQualifiedName(), method.GetDisplayName()});
											errorHandler.Error(exception);
										}
									}
									else
									{
										// This success path returns without storing the Result in
										// b2xTester.
										Result returnValue = new Result(method, 1);
										return returnValue;
									}
								}
							}
						}
					}
				}
			}
			ILOG.J2CsMapping.Collections.Collections.Put(b2xTester, bClass, MYNULL);
			return null;
		}
		/// <summary>
		/// Builds a _cast function for a class that has a tester. The function returns its argument
		/// when it is null or passes the tester, and otherwise throws an InvalidCastException with
		/// a formatted message naming both the runtime class and the business class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetCastOperator(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xCast, bClass);
			if (result == MYNULL)
			{
				return null;
			}
			if (result != null)
			{
				return ((Result)result);
			}
			// No tester means no cast function. The class then converts without a generated check.
			Result tester = GetTester(bClass);
			if (tester != null)
			{
				IlrPackageFactory pckFactory = GetXPackage(bClass);
				IlrClass xClass = GetXClass(bClass);
				IlrFunctionFactory function = new IlrFunctionFactory("_cast", pckFactory, (IlrType)xClass);
				IlrVariable self = new IlrVariable("this", (IlrType)xClass);
				function.AddArgument(self);
				pckFactory.AddFunction(function);
				// The null comparison comes first in the combined condition, so a null argument is
				// returned as is and never reaches the tester call.
				IlrTest istNullTest = new IlrBinaryTest(2, self, new IlrConstantValue(xFactory.GetReflect(), (object)null));
				IlrTest OKTest = null;
				// Kind 2 calls the generated tester function. Kind 1 calls the static extender
				// method, passing the argument as its only parameter.
				switch (tester.GetType())
				{
					case 2:
					{
						IlrFunctionFactory innerFunction = tester.GetFunction();
						IlrFunctionInvocation test = new IlrFunctionInvocation(innerFunction, new IlrValue[]{self});
						OKTest = new IlrUnaryTest(test);
						break;
					}
					case 1:
					{
						IlrReflectMethod method = (IlrReflectMethod)tester.GetMember();
						IlrStaticMethodInvocation test = new IlrStaticMethodInvocation(method, new IlrValue[]{self}, false);
						OKTest = new IlrUnaryTest(test);
						break;
					}
				}
				IlrReflect refl = xFactory.GetReflect();
				IlrReflectClass messagesClass = refl.MapClass(typeof(IlrMessages));
				// The message is formatted at run time from a resource key, the argument's runtime
				// class name obtained through getClass().getName(), and the business class name
				// fixed at translation time.
				IlrStaticMethodInvocation message = new IlrStaticMethodInvocation(messagesClass, "format", new IlrValue[]{new IlrConstantValue(refl, "translation.BusinessClassCastException"), new IlrMethodInvocation(new IlrMethodInvocation(self, "getClass", new IlrValue[0]), "getName", new IlrValue[0]), new IlrConstantValue(refl, bClass.GetFullyQualifiedName())});
				IlrReflectClass xInvalidCastExceptionClass = refl.FindClassByName((typeof(InvalidCastException).FullName));
				IlrThrowStatement statement = new IlrThrowStatement(new IlrNewInstanceValue(xInvalidCastExceptionClass, new IlrValue[]{message}));
				IlrReturnStatement returnSelfStatement = new IlrReturnStatement(self);
				// The if statement is added before the throw, so the throw runs only when the
				// condition fails and the return was skipped.
				IlrTest condition = new IlrNaryTest(1, new IlrTest[]{istNullTest, OKTest});
				IlrIfStatement ifStatement = new IlrIfStatement(condition, new IlrStatement[]{returnSelfStatement});
				function.AddStatement(ifStatement);
				function.AddStatement(statement);
				Result returnValue = new Result(function);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xCast, bClass, returnValue);
				return returnValue;
			}
			ILOG.J2CsMapping.Collections.Collections.Put(b2xCast, bClass, null);
			return null;
		}
		/// <summary>
		/// Builds an _as function that takes any object, converts it to the execution class into
		/// the local tmp, and returns tmp when the null comparison and tester condition holds,
		/// otherwise a null constant. Like GetCastOperator, it exists only for classes with a
		/// tester.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetAsOperator(IlrType bClass)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xAs, bClass);
			if (result == MYNULL)
			{
				return null;
			}
			if (result != null)
			{
				return ((Result)result);
			}
			Result tester = GetTester(bClass);
			if (tester != null)
			{
				IlrPackageFactory pckFactory = GetXPackage(bClass);
				IlrReflectClass xClass = GetXClass(bClass);
				IlrClass outputClass = xClass;
				IlrFunctionFactory function = new IlrFunctionFactory("_as", pckFactory, (IlrType)outputClass);
				// The parameter is typed as the reflect's object class, so the function accepts a
				// value of any class before converting it.
				IlrVariable input = new IlrVariable("this", xFactory.GetReflect().ObjectClass());
				function.AddArgument(input);
				pckFactory.AddFunction(function);
				// The tester and the return both use the converted tmp, not the raw argument, so
				// the tester always receives a value of the execution class.
				IlrBindStatement assignment = new IlrBindStatement("tmp", (IlrType)xClass, new IlrAsValue(xClass, input));
				function.AddStatement(assignment);
				IlrVariable self = new IlrVariable("tmp", xClass);
				IlrTest verifierTest = null;
				switch (tester.GetType())
				{
					case 2:
					{
						IlrFunctionFactory innerFunction = tester.GetFunction();
						IlrFunctionInvocation test = new IlrFunctionInvocation(innerFunction, new IlrValue[]{self});
						verifierTest = new IlrUnaryTest(test);
						break;
					}
					case 1:
					{
						IlrReflectMethod method = (IlrReflectMethod)tester.GetMember();
						IlrStaticMethodInvocation test = new IlrStaticMethodInvocation(method, new IlrValue[]{self}, false);
						verifierTest = new IlrUnaryTest(test);
						break;
					}
				}
				// Uses a different comparison kind and combining kind than GetCastOperator,
				// because here the test is applied to the converted value rather than to the
				// incoming argument.
				IlrTest nullTest = new IlrBinaryTest(3, self, new IlrConstantValue(xFactory.GetReflect(), (object)null));
				IlrReturnStatement returnAsOutputClass = new IlrReturnStatement(self);
				IlrTest condition = new IlrNaryTest(0, new IlrTest[]{nullTest, verifierTest});
				IlrIfStatement test2 = new IlrIfStatement(condition, new IlrStatement[]{returnAsOutputClass});
				function.AddStatement(test2);
				IlrReturnStatement returnClassStatement = new IlrReturnStatement(new IlrConstantValue(xFactory.GetReflect(), (object)null));
				function.AddStatement(returnClassStatement);
				Result returnValue = new Result(function);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xAs, bClass, returnValue);
				return returnValue;
			}
			ILOG.J2CsMapping.Collections.Collections.Put(b2xAs, bClass, null);
			return null;
		}
		/// <summary>
		/// Builds a void function named after the attribute, taking "this" for instance attributes
		/// and then "value" of the attribute's execution type. Returns null if either class cannot
		/// be mapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetSetterSignature(IlrAttribute bField, IlrPackageFactory pckFactory)
		{
			IlrReflectClass xVoidClass = xFactory.GetReflect().VoidType();
			IlrReflectClass xClass = GetXClass(bField.GetDeclaringClass());
			IlrReflectClass xAttributeClass = GetXClass(bField.GetAttributeType());
			if (xClass == null || xAttributeClass == null)
			{
				return null;
			}
			IlrFunctionFactory function = new IlrFunctionFactory(bField.GetName(), pckFactory, xVoidClass);
			if (!bField.IsStatic())
			{
				function.AddArgument(new IlrVariable("this", xClass));
			}
			function.AddArgument(new IlrVariable("value", xAttributeClass));
			return function;
		}
		/// <summary>
		/// Resolves how a business attribute is written. The order is: the cache, a setter body
		/// from the attribute translation, a static extender setter, an execution field, then a
		/// writable execution property. Results found through the translation, the extender, a
		/// field or a property are cached; failures return null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetXSetField(IlrAttribute bField)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xSetFields, bField);
			if (result != null)
			{
				return ((Result)result);
			}
			IlrType bClass = bField.GetDeclaringClass();
			// Starts from the global case sensitivity. The class's own setting replaces it only
			// for the extender and execution-model lookups that follow the attribute translation
			// branch.
			IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity = configuration.GetCaseSensitivity();
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			if (classTranslation != null)
			{
				if (!classTranslation.IsTranslated())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
						errorHandler.Warning(exception);
					}
					return null;
				}
				// An attribute translation settles the outcome on its own. When it has no setter
				// body, the method returns null without trying the extender or execution members.
				IlrAttributeTranslation attributeTranslation = classTranslation.GetAttribute(bField.GetName());
				if (attributeTranslation != null)
				{
					if (!attributeTranslation.IsTranslated())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("AttributeNotTranslated", bField.GetDisplayName(), new object[]{bField.GetDisplayName()});
							errorHandler.Warning(exception);
						}
						return null;
					}
					IlrBody body = attributeTranslation.GetSetter();
					if (body != null)
					{
						IlrPackageFactory pckFactory = GetXPackage(bField.GetDeclaringClass());
						IlrFunctionFactory function = GetSetterSignature(bField, pckFactory);
						if (function == null)
						{
							return null;
						}
						// Setter bodies are reported under their own message key,
						// ErrorInSetterBody, instead of the default ErrorInBody.
						IlrTranslationBodyParseException exception = ParseBody(classTranslation, (IlrModelElement)bField, body, function, "ErrorInSetterBody");
						if (exception == null)
						{
							pckFactory.AddFunction(function);
							Result returnValue = new Result(function);
							ILOG.J2CsMapping.Collections.Collections.Put(b2xSetFields, bField, returnValue);
							return returnValue;
						}
						else
						{
							if (errorHandler != null)
							{
								errorHandler.ParseError(exception);
							}
						}
					}
					else if (!bField.IsReadonly())
					{
						// A missing setter is an error only for attributes that can be written. A
						// readonly attribute without a setter yields null silently.
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("CannotFindSetter", bField.GetFullyQualifiedName(), new object[]{classTranslation.GetBusinessName() + "." + attributeTranslation.GetName()});
							errorHandler.Error(exception);
						}
					}
					return null;
				}
				if (classTranslation.GetCaseSensitivity() != null)
				{
					caseSensitivity = classTranslation.GetCaseSensitivity();
				}
				// Passing true selects the setter form of the extender member lookup: a static
				// field for static attributes, otherwise a prefixed method taking the new value.
				IlrReflectMember member = LookForExtenderMember(bField, true, caseSensitivity);
				if (member != null)
				{
					Result returnValue = new Result(member, 1);
					ILOG.J2CsMapping.Collections.Collections.Put(b2xSetFields, bField, returnValue);
					return returnValue;
				}
			}
			// A field that is missing yields null here silently. The property lookup that follows
			// reports CannotFindAttribute if neither exists.
			IlrReflectField field = LookForXOMField(bField, caseSensitivity);
			if (field != null)
			{
				Result returnValue = new Result((IlrReflectMember)field, 0);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xSetFields, bField, returnValue);
				return returnValue;
			}
			IlrReflectComponentProperty property = LookForXOMProperty(bField, caseSensitivity);
			if (property != null)
			{
				// A readonly property is found but rejected, so the attribute cannot be written
				// through it.
				if (property.IsReadonly())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("CannotUseReadOnlyProperty", bField.GetFullyQualifiedName(), new object[]{property.GetFullyQualifiedName(), bField.GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				else
				{
					Result returnValue = new Result((IlrReflectMember)property, 0);
					ILOG.J2CsMapping.Collections.Collections.Put(b2xSetFields, bField, returnValue);
					return returnValue;
				}
			}
			return null;
		}
		/// <summary>
		/// Looks the field up on the execution class. It then checks that the business and
		/// execution static modifiers agree, and that the execution field type can be assigned to
		/// the attribute's execution type. A field that is not found is returned as null without
		/// any report.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectField LookForXOMField(IlrAttribute bField, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectClass xClass = GetXClass(bField.GetDeclaringClass());
			IlrReflectClass xAttributeClass = GetXClass(bField.GetAttributeType());
			if (xClass == null || xAttributeClass == null)
			{
				return null;
			}
			IlrReflectField field = GetField(xClass, bField.GetName(), caseSensitivity);
			if (field != null)
			{
				if (bField.IsStatic() != field.IsStatic())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("StaticModifierMismatch", bField.GetFullyQualifiedName(), new object[]{bField.GetFullyQualifiedName(), ((IlrModelElement)xClass).GetFullyQualifiedName() + "." + bField.GetName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				// The check runs from the attribute's execution class to the field type. For
				// example, a field typed as a subclass of the attribute type passes, but one typed
				// as its superclass fails.
				if (!((IlrType)xAttributeClass).IsAssignableFrom(field.GetAttributeType()))
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bField.GetFullyQualifiedName(), new object[]{field.GetAttributeType().GetFullyQualifiedName(), field.GetFullyQualifiedName(), ((IlrModelElement)xAttributeClass).GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
			}
			return field;
		}
		/// <summary>
		/// Same checks as LookForXOMField, applied to a component property. Unlike the field
		/// lookup, a missing property is reported as CannotFindAttribute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectComponentProperty LookForXOMProperty(IlrAttribute bField, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectClass xClass = GetXClass(bField.GetDeclaringClass());
			IlrReflectClass xAttributeClass = GetXClass(bField.GetAttributeType());
			if (xClass == null || xAttributeClass == null)
			{
				return null;
			}
			IlrReflectComponentProperty property = GetProperty(xClass, bField.GetName(), caseSensitivity);
			if (property == null)
			{
				if (errorHandler != null)
				{
					IlrTranslationException exception = new IlrTranslationException("CannotFindAttribute", bField.GetFullyQualifiedName(), new object[]{bField.GetName(), ((IlrModelElement)xClass).GetFullyQualifiedName()});
					errorHandler.Error(exception);
				}
				return null;
			}
			if (bField.IsStatic() != property.IsStatic())
			{
				if (errorHandler != null)
				{
					IlrTranslationException exception = new IlrTranslationException("StaticModifierMismatch", bField.GetFullyQualifiedName(), new object[]{bField.GetFullyQualifiedName(), ((IlrModelElement)xClass).GetFullyQualifiedName() + "." + bField.GetName()});
					errorHandler.Error(exception);
				}
				return null;
			}
			if (!((IlrType)xAttributeClass).IsAssignableFrom(property.GetPropertyType()))
			{
				if (errorHandler != null)
				{
					IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bField.GetFullyQualifiedName(), new object[]{property.GetPropertyType().GetFullyQualifiedName(), property.GetFullyQualifiedName(), ((IlrModelElement)xAttributeClass).GetFullyQualifiedName()});
					errorHandler.Error(exception);
				}
				return null;
			}
			return property;
		}
		/// <summary>
		/// Finds an extender member for an attribute, using root classes throughout. A static
		/// attribute may map directly to a static field of the extender. Otherwise a static method
		/// named with the setter or getter prefix and the capitalized attribute name is looked up
		/// by signature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectMember LookForExtenderMember(IlrAttribute bField, bool setter, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrClass bClass = bField.GetDeclaringClass();
			IlrReflectClass xClass = GetXRootClass(bClass);
			IlrReflectClass extenderClass = GetExtenderClass(bClass);
			IlrReflectClass xAttributeClass = GetXRootClass(bField.GetAttributeType());
			if (xClass == null || extenderClass == null || xAttributeClass == null)
			{
				return null;
			}
			// A static field matching the name is returned at once when its type fits. If it does
			// not fit, null is returned without trying the prefixed method.
			if (bField.IsStatic())
			{
				IlrReflectField field = GetField(extenderClass, bField.GetName(), caseSensitivity);
				if (field != null)
				{
					if (!((IlrType)xAttributeClass).IsAssignableFrom(field.GetAttributeType()))
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bField.GetFullyQualifiedName(), new object[]{field.GetAttributeType().GetFullyQualifiedName(), field.GetFullyQualifiedName(), ((IlrModelElement)xAttributeClass).GetFullyQualifiedName()});
							errorHandler.Error(exception);
						}
						return null;
					}
					return field;
				}
			}
			// For example, an attribute named amount looks for the prefix followed by Amount, and
			// the case-sensitivity retry in GetMethod may change the prefix's first letter.
			string name = (setter?IlrTranslationConstants_Constants.SETTER_PREFIX:IlrTranslationConstants_Constants.GETTER_PREFIX) + FirstUpperCase(bField.GetName());
			IlrReflectClass[] sig = null;
			// The signature mirrors an instance call made static. Setters take (owner, value) or
			// (value), and getters take (owner) or nothing, where owner is the root class of the
			// declaring class.
			if (setter)
			{
				if (bField.IsStatic())
				{
					sig = new IlrReflectClass[]{xAttributeClass};
				}
				else
				{
					sig = new IlrReflectClass[]{xClass, xAttributeClass};
				}
			}
			else
			{
				if (bField.IsStatic())
				{
					sig = new IlrReflectClass[0];
				}
				else
				{
					sig = new IlrReflectClass[]{xClass};
				}
			}
			IlrReflectMethod method = GetMethod(extenderClass, name, sig, caseSensitivity);
			if (method != null)
			{
				if (!method.IsStatic())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ExtenderMethodNotStatic", bField.GetFullyQualifiedName(), new object[]{method.GetDisplayName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				// Only getters have their return type checked. A setter's return type is not
				// examined.
				if (!setter && !((IlrType)xAttributeClass).IsAssignableFrom(method.GetReturnType()))
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bField.GetFullyQualifiedName(), new object[]{method.GetReturnType().GetFullyQualifiedName(), method.GetDisplayName(), ((IlrModelElement)xAttributeClass).GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				return method;
			}
			return null;
		}
		/// <summary>
		/// Builds a function named after the attribute that returns the attribute's execution type,
		/// with a "this" argument only for instance attributes. Returns null if either class cannot
		/// be mapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetGetterSignature(IlrAttribute bField, IlrPackageFactory pckFactory)
		{
			IlrReflectClass xClass = GetXClass(bField.GetDeclaringClass());
			IlrReflectClass xAttributeClass = GetXClass(bField.GetAttributeType());
			if (xClass == null || xAttributeClass == null)
			{
				return null;
			}
			IlrFunctionFactory function = new IlrFunctionFactory(bField.GetName(), pckFactory, xAttributeClass);
			if (!bField.IsStatic())
			{
				function.AddArgument(new IlrVariable("this", xClass));
			}
			return function;
		}
		/// <summary>
		/// Resolves how a business attribute is read. The order is: the cache, a getter body, a
		/// static extender getter, a business-package function, an execution field, then a readable
		/// execution property. A getter body whose only statement returns a constant becomes a
		/// VALUE result, so callers can inline the constant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetXGetField(IlrAttribute bField)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xGetFields, bField);
			if (result != null)
			{
				return ((Result)result);
			}
			IlrType bClass = bField.GetDeclaringClass();
			IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity = configuration.GetCaseSensitivity();
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			if (classTranslation != null)
			{
				if (!classTranslation.IsTranslated())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
						errorHandler.Warning(exception);
					}
					return null;
				}
				IlrAttributeTranslation attributeTranslation = classTranslation.GetAttribute(bField.GetName());
				if (attributeTranslation != null)
				{
					if (!attributeTranslation.IsTranslated())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("AttributeNotTranslated", bField.GetFullyQualifiedName(), new object[]{bField.GetFullyQualifiedName()});
							errorHandler.Warning(exception);
						}
						return null;
					}
					IlrBody body = attributeTranslation.GetGetter();
					if (body != null)
					{
						IlrPackageFactory pckFactory = GetXPackage(bField.GetDeclaringClass());
						IlrFunctionFactory function = GetGetterSignature(bField, pckFactory);
						if (function == null)
						{
							return null;
						}
						IlrTranslationBodyParseException exception = ParseBody(classTranslation, (IlrModelElement)bField, body, function, "ErrorInGetterBody");
						if (exception == null)
						{
							pckFactory.AddFunction(function);
							// The function is added to the package before the constant check, so
							// it stays registered even when the constant result is what gets
							// cached and returned.
							if (function.GetStatementCount() == 1)
							{
								IlrStatement instr = (IlrStatement)function.EnumerateStatements().Next();
								if (instr is IlrReturnStatement)
								{
									IlrReturnStatement returnStatement = (IlrReturnStatement)instr;
									if (returnStatement.GetValue() is IlrConstantValue)
									{
										Result constantResult = new Result(returnStatement.GetValue());
										ILOG.J2CsMapping.Collections.Collections.Put(b2xGetFields, bField, constantResult);
										return constantResult;
									}
								}
							}
							Result returnValue = new Result(function);
							ILOG.J2CsMapping.Collections.Collections.Put(b2xGetFields, bField, returnValue);
							return returnValue;
						}
						else
						{
							if (errorHandler != null)
							{
								errorHandler.ParseError(exception);
							}
						}
					}
					else if (!bField.IsWriteonly())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("CannotFindGetter", bField.GetFullyQualifiedName(), new object[]{classTranslation.GetBusinessName() + "." + attributeTranslation.GetName()});
							errorHandler.Error(exception);
						}
					}
					return null;
				}
				if (classTranslation.GetCaseSensitivity() != null)
				{
					caseSensitivity = classTranslation.GetCaseSensitivity();
				}
				// Passing false selects the getter form. This success path returns without storing
				// the Result in b2xGetFields.
				IlrReflectMember member = LookForExtenderMember(bField, false, caseSensitivity);
				if (member != null)
				{
					Result returnValue = new Result(member, 1);
					return returnValue;
				}
			}
			// The business package is looked up under the declaring class's fully qualified name.
			// In it, a function named after the attribute and taking the declaring class (or
			// nothing, for a static attribute) stands in for the getter.
			if (bFactory != null)
			{
				IlrPackageFactory bPckFactory;
				if ((bPckFactory = bFactory.GetPackage(bField.GetDeclaringClass().GetFullyQualifiedName())) != null)
				{
					IlrType[] types;
					if (!bField.IsStatic())
					{
						types = new IlrType[]{bField.GetDeclaringClass()};
					}
					else
					{
						types = new IlrType[0];
					}
					IlrFunctionFactory bFunction = GetGetFunction(bPckFactory, bField.GetName(), types, caseSensitivity);
					if (bFunction != null)
					{
						// The business function is converted to its execution counterpart by the
						// declaration translator, which was created with the business factory.
						IlrFunctionFactory xFunction = declarationTranslator.GetXFunction(bFunction);
						Result returnValue = new Result(xFunction);
						ILOG.J2CsMapping.Collections.Collections.Put(b2xGetFields, bField, returnValue);
						return returnValue;
					}
				}
			}
			IlrReflectField field = LookForXOMField(bField, caseSensitivity);
			if (field != null)
			{
				Result returnValue = new Result((IlrReflectMember)field, 0);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xGetFields, bField, returnValue);
				return returnValue;
			}
			IlrReflectComponentProperty property = LookForXOMProperty(bField, caseSensitivity);
			if (property != null)
			{
				// A writeonly property cannot be read, so it is rejected with an error rather than
				// returned.
				if (property.IsWriteonly())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ICannotUseWriteOnlyProperty", bField.GetFullyQualifiedName(), new object[]{property.GetFullyQualifiedName(), bField.GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				else
				{
					Result returnValue = new Result((IlrReflectMember)property, 0);
					ILOG.J2CsMapping.Collections.Collections.Put(b2xGetFields, bField, returnValue);
					return returnValue;
				}
			}
			return null;
		}
		/// <summary>
		/// Builds the signature of a generated function for a business method. The name is mapped
		/// for operators and suffixed for overloads, the return type is the mapped return class,
		/// and there is a "this" argument for instance methods followed by the parameters. Returns
		/// null if any involved class cannot be mapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetXMethodSignature(IlrMethod bMethod, IlrPackageFactory pckFactory)
		{
			IlrReflectClass xClass = GetXClass(bMethod.GetDeclaringClass());
			IlrReflectClass xReturnClass = GetXClass(bMethod.GetReturnType());
			if (xClass == null || xReturnClass == null)
			{
				return null;
			}
			string name = bMethod.GetName();
			// Operator names are translated by arity through the tables. For example, a
			// two-parameter "+" becomes add. A symbol missing from the table, or an arity other
			// than 1 or 2, keeps the original name.
			if (bMethod.IsOperator())
			{
				int size = IlrCollections.GetSize(bMethod.GetParameters());
				if (size == 1)
				{
					name = (string)ILOG.J2CsMapping.Collections.Collections.Get(unaryOperatorToIRLName, name);
				}
				else
				{
					if (size == 2)
					{
						name = (string)ILOG.J2CsMapping.Collections.Collections.Get(binaryOperatorToIRLName, name);
					}
				}
				if (name == null)
				{
					name = bMethod.GetName();
				}
			}
			IList parameters = bMethod.GetParameters();
			// The array itself is discarded. The call only confirms that the receiver and every
			// parameter type can be mapped before the function is created.
			IlrType[] xParameterClasses = GetParameterXClasses(bMethod.IsStatic()?null:xClass, parameters);
			if (xParameterClasses == null)
			{
				return null;
			}
			// Encoding the parameter types in the name keeps overloads of one method distinct
			// inside the shared per-class package.
			name = GetOverloadedFunctionName(name, parameters);
			IlrFunctionFactory function = new IlrFunctionFactory(name, pckFactory, xReturnClass);
			if (!bMethod.IsStatic())
			{
				function.AddArgument(new IlrVariable("this", xClass));
			}
			if (AddParametersToSignature(parameters, function))
			{
				return function;
			}
			return null;
		}
		/// <summary>
		/// Leaves a name with no parameters unchanged. Otherwise it appends _B2X and, for each
		/// parameter, an underscore, one ar_ per array level, and the raw element type name. For
		/// example, foo(int[][], Text) becomes foo_B2X_ar_ar_int_Text.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetOverloadedFunctionName(string functionName, IList parameters)
		{
			if (parameters == null || parameters.Count == 0)
			{
				return functionName;
			}
			System.Text.StringBuilder nameBuffer = new System.Text.StringBuilder(functionName);
			nameBuffer.Append("_B2X");
			for (int i = 0; i < parameters.Count; i++)
			{
				nameBuffer.Append('_');
				IlrType type = ((IlrParameter)parameters[i]).GetParameterType();
				while (type.IsArray())
				{
					nameBuffer.Append("ar_");
					type = type.GetComponentType();
				}
				nameBuffer.Append(type.GetRawName());
			}
			return nameBuffer.ToString();
		}
		/// <summary>
		/// Maps parameter types to execution classes, placing xClass in slot 0 when it is non-null.
		/// For example, two parameters with a receiver give an array of length 3. Returns null as
		/// soon as any parameter cannot be mapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrType[] GetParameterXClasses(IlrClass xClass, IList parameters)
		{
			int size = IlrCollections.GetSize(parameters);
			IlrType[] classes;
			int offset = 0;
			if (xClass == null)
			{
				classes = new IlrType[size];
			}
			else
			{
				classes = new IlrType[size + 1];
				classes[0] = xClass;
				offset = 1;
			}
			for (int i = 0; i < size; i++)
			{
				IlrParameter parameter = (IlrParameter)parameters[i];
				IlrClass xParameterClass = GetXClass(parameter.GetParameterType());
				if (xParameterClass == null)
				{
					return null;
				}
				classes[i + offset] = xParameterClass;
			}
			return classes;
		}
		/// <summary>
		/// Appends one argument per parameter, in order and keeping the business parameter names.
		/// Returns false on the first unmappable type, leaving the function partly built; callers
		/// then discard it. A null list adds nothing and succeeds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool AddParametersToSignature(IList parameters, IlrFunctionFactory function_0)
		{
			if (parameters != null)
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					IlrParameter parameter = (IlrParameter)parameters[i];
					IlrReflectClass xParameterClass = GetXClass(parameter.GetParameterType());
					if (xParameterClass == null)
					{
						return false;
					}
					function_0.AddArgument(new IlrVariable(parameter.GetName(), xParameterClass));
				}
			}
			return true;
		}
		/// <summary>
		/// Resolves a business method. The order is: the cache, then a method translation body,
		/// then a static extender method, then a business-package function, then a built-in
		/// operator or tester, then a method on the execution class. Apart from the operator case,
		/// successful results are cached.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetXMethod(IlrMethod bMethod)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xMethods, bMethod);
			if (result != null)
			{
				return ((Result)result);
			}
			IlrType bClass = bMethod.GetDeclaringClass();
			IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity = configuration.GetCaseSensitivity();
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			if (classTranslation != null)
			{
				if (!classTranslation.IsTranslated())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
						errorHandler.Warning(exception);
					}
					return null;
				}
				// Method translations are looked up by name plus the parameter list rendered as a
				// string, so each overload has its own translation.
				IlrMethodTranslation methodTranslation = classTranslation.GetMethod(bMethod.GetName(), IlrClassUtilities.GetArgsAsString(bMethod.GetParameters()));
				if (methodTranslation != null)
				{
					if (!methodTranslation.IsTranslated())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("MethodNotTranslated", bMethod.GetDisplayName(), new object[]{bMethod.GetDisplayName()});
							errorHandler.Warning(exception);
						}
						return null;
					}
					IlrPackageFactory pckFactory = GetXPackage(bMethod.GetDeclaringClass());
					IlrFunctionFactory function = GetXMethodSignature(bMethod, pckFactory);
					if (function == null)
					{
						return null;
					}
					IlrTranslationBodyParseException parseException = ParseBody(classTranslation, (IlrModelElement)bMethod, methodTranslation.GetBody(), function);
					if (parseException == null)
					{
						pckFactory.AddFunction(function);
						Result returnValue = new Result(function);
						ILOG.J2CsMapping.Collections.Collections.Put(b2xMethods, bMethod, returnValue);
						return returnValue;
					}
					else
					{
						if (errorHandler != null)
						{
							errorHandler.ParseError(parseException);
						}
					}
					return null;
				}
				if (classTranslation.GetCaseSensitivity() != null)
				{
					caseSensitivity = classTranslation.GetCaseSensitivity();
				}
				// Reached only when the class is translated but this method has no translation of
				// its own. The class's case sensitivity then applies to the extender lookup and
				// everything after it.
				IlrReflectMethod member = LookForExtenderMember(bClass, bMethod, caseSensitivity);
				if (member != null)
				{
					Result returnValue = new Result(member, 1);
					ILOG.J2CsMapping.Collections.Collections.Put(b2xMethods, bMethod, returnValue);
					return returnValue;
				}
			}
			IlrType[] bParameterClasses = IlrClassUtilities.GetParameterTypes(bMethod);
			if (bFactory != null)
			{
				IlrPackageFactory bPckFactory;
				if ((bPckFactory = bFactory.GetPackage(bMethod.GetDeclaringClass().GetFullyQualifiedName())) != null)
				{
					// The business package declares instance methods as functions whose first
					// parameter is the declaring class. For instance methods, the parameter types
					// are shifted right by one to build that signature.
					IlrType[] tmp = bParameterClasses;
					if (!bMethod.IsStatic())
					{
						tmp = new IlrType[1 + bParameterClasses.Length];
						tmp[0] = bMethod.GetDeclaringClass();
						System.Array.Copy(bParameterClasses, 0, tmp, 1, bParameterClasses.Length);
					}
					IlrFunctionFactory bFunction = bPckFactory.GetFunction(bMethod.GetName(), tmp);
					if (bFunction != null)
					{
						IlrFunctionFactory xFunction = declarationTranslator.GetXFunction(bFunction);
						Result returnValue = new Result(xFunction);
						ILOG.J2CsMapping.Collections.Collections.Put(b2xMethods, bMethod, returnValue);
						return returnValue;
					}
				}
			}
			IlrReflectClass xClass = GetXClass(bClass);
			IlrReflectClass xReturnClass = GetXClass(bMethod.GetReturnType());
			if (xClass == null || xReturnClass == null)
			{
				return null;
			}
			// A compareTo taking the model's object class is looked up as compareTo taking the
			// declaring class instead. For example, a business Money.compareTo(Object) matches an
			// execution compareTo(Money).
			if ("compareTo".Equals(bMethod.GetName()) && bParameterClasses != null && bParameterClasses.Length == 1 && bParameterClasses[0].IsClass() && bMethod.GetObjectModel().IsObjectClass(bParameterClasses[0]))
			{
				bParameterClasses = new IlrType[]{bMethod.GetDeclaringClass()};
			}
			// A null parameter array maps to null and is allowed through. A non-null array that
			// maps to null means some parameter type has no execution class.
			IlrReflectClass[] xArgClasses = MapClasses(bParameterClasses);
			if (bParameterClasses != null && xArgClasses == null)
			{
				return null;
			}
			if (bMethod.IsOperator())
			{
				int size = IlrCollections.GetSize(bMethod.GetParameters());
				if (size == 1)
				{
					int operatorKind = -1;
					// The operator kind is the matched index into the unary operator text table
					// plus 10. For example, a name equal to the third text gives kind 12.
					for (int candidate = 10; candidate <= 12; candidate++)
					{
						if (IlrUnaryOperator_Constants.operatorTexts[candidate - 10].Equals(bMethod.GetName()))
						{
							operatorKind = candidate;
							break;
						}
					}
					if (operatorKind != -1)
					{
						IlrUnaryOperator unaryop = IlrUnaryValue.GetOperator(xArgClasses[0], operatorKind);
						if (unaryop == null)
						{
							unaryop = IlrUnaryValue.GetOperator(xArgClasses[0], operatorKind);
						}
						if (unaryop != null)
						{
							return new Result(operatorKind);
						}
					}
				}
				else
				{
					if (size == 2)
					{
						int operatorKind = -1;
						// Binary operator kinds are the text table index plus 100, covering
						// indexes 0 to 6. The tester table below, tried only when no operator text
						// matched, uses the index plus 2 for indexes 0 to 5.
						for (int candidate = 100; candidate <= 106; candidate++)
						{
							if (IlrBinaryOperator_Constants.operatorTexts[candidate - 100].Equals(bMethod.GetName()))
							{
								operatorKind = candidate;
								break;
							}
						}
						if (operatorKind != -1)
						{
							// If no operator is defined for the two argument classes as they are,
							// the search is retried with unboxing, so boxed arguments can still
							// match a built-in operator.
							IlrBinaryOperator binop = IlrBinaryValue.GetOperator(xArgClasses[0], xArgClasses[1], operatorKind);
							if (binop == null)
							{
								binop = IlrBinaryValue.GetOperatorByUnboxing(xArgClasses[0], xArgClasses[1], operatorKind);
							}
							if (binop != null)
							{
								return new Result(operatorKind);
							}
						}
						else
						{
							for (int testerCandidate = 2; testerCandidate <= 7; testerCandidate++)
							{
								if (IlrBinaryTester_Constants.operatorTexts[testerCandidate - 2].Equals(bMethod.GetName()))
								{
									operatorKind = testerCandidate;
									break;
								}
							}
							if (operatorKind != -1)
							{
								IlrBinaryTester binop = IlrBinaryTest.GetTester(xArgClasses[0], xArgClasses[1], operatorKind);
								if (binop == null)
								{
									binop = IlrBinaryTest.GetTesterByUnboxing(xArgClasses[0], xArgClasses[1], operatorKind);
								}
								if (binop != null)
								{
									return new Result(operatorKind);
								}
							}
						}
					}
				}
			}
			// Reached when the method is not an operator or no built-in operator applies. An
			// operator method can therefore still bind to an execution method of the same name.
			IlrReflectMethod method = GetMethod(xClass, bMethod.GetName(), xArgClasses, caseSensitivity);
			if (method == null)
			{
				if (errorHandler != null)
				{
					string name = bMethod.GetName() + IlrClassUtilities.GetArgsAsString((IlrType[])xArgClasses);
					IlrTranslationException exception = new IlrTranslationException("CannotFindMethod", bMethod.GetDisplayName(), new object[]{name, ((IlrModelElement)xClass).GetFullyQualifiedName()});
					errorHandler.Error(exception);
				}
			}
			else
			{
				// A static business method must bind to a static execution method and an instance
				// method to an instance method. Otherwise call sites would be built with the wrong
				// shape.
				if (bMethod.IsStatic() != method.IsStatic())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("StaticModifierMismatch", bMethod.GetDisplayName(), new object[]{bMethod.GetDisplayName(), ((IlrModelElement)xClass).GetFullyQualifiedName() + "." + method.GetDisplayName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				if (!((IlrType)xReturnClass).IsAssignableFrom(method.GetReturnType()))
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bMethod.GetDisplayName(), new object[]{method.GetReturnType().GetFullyQualifiedName(), method.GetFullyQualifiedName(), ((IlrModelElement)xReturnClass).GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				Result returnValue = new Result(method, 0);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xMethods, bMethod, returnValue);
				return returnValue;
			}
			return null;
		}
		/// <summary>
		/// Finds a static extender method for a business method, matching on root classes. Instance
		/// methods take the owner's root class as their first parameter. Operator names are
		/// translated through the tables as in GetXMethodSignature, but without the overload
		/// suffix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectMethod LookForExtenderMember(IlrType bClass, IlrMethod bMethod, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectClass extenderClass = GetExtenderClass(bClass);
			IlrReflectClass xRootClass = GetXRootClass(bClass);
			IlrReflectClass xReturnRootClass = GetXRootClass(bMethod.GetReturnType());
			if (extenderClass == null || xRootClass == null || xReturnRootClass == null)
			{
				return null;
			}
			string name = bMethod.GetName();
			if (bMethod.IsOperator())
			{
				int size = IlrCollections.GetSize(bMethod.GetParameters());
				if (size == 1)
				{
					name = (string)ILOG.J2CsMapping.Collections.Collections.Get(unaryOperatorToIRLName, name);
				}
				else
				{
					if (size == 2)
					{
						name = (string)ILOG.J2CsMapping.Collections.Collections.Get(binaryOperatorToIRLName, name);
					}
				}
				if (name == null)
				{
					name = bMethod.GetName();
				}
			}
			IlrReflectClass[] finalSig;
			IlrType[] sig = IlrClassUtilities.GetParameterTypes(bMethod);
			// Static methods use the mapped parameters directly. For instance methods, a signature
			// of length parameters plus one is built with the owner in slot 0. For example, foo(a,
			// b) looks for foo(owner, a, b).
			if (bMethod.IsStatic())
			{
				finalSig = MapClassesToRootClasses(sig);
			}
			else
			{
				int size = sig == null?0:sig.Length;
				finalSig = new IlrReflectClass[1 + size];
				finalSig[0] = xRootClass;
				for (int i = 0; i < size; i++)
				{
					IlrReflectClass rootClass = GetXRootClass(sig[i]);
					if (rootClass == null)
					{
						finalSig = null;
						break;
					}
					else
					{
						finalSig[i + 1] = rootClass;
					}
				}
			}
			// A null finalSig is accepted only when the method has no parameter array. Otherwise
			// it means a parameter failed to map.
			if (sig != null && finalSig == null)
			{
				return null;
			}
			IlrReflectMethod method = GetMethod(extenderClass, name, finalSig, caseSensitivity);
			if (method != null)
			{
				if (!method.IsStatic())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ExtenderMethodNotStatic", bMethod.GetDisplayName(), new object[]{method.GetDisplayName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				if (!((IlrType)xReturnRootClass).IsAssignableFrom(method.GetReturnType()))
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bMethod.GetDisplayName(), new object[]{method.GetReturnType().GetFullyQualifiedName(), method.GetFullyQualifiedName(), ((IlrModelElement)xReturnRootClass).GetFullyQualifiedName()});
						errorHandler.Error(exception);
					}
					return null;
				}
				return method;
			}
			return null;
		}
		/// <summary>
		/// Builds a function named after the constructor plus the overload suffix, returning the
		/// execution class and taking only the parameters, with no "this" argument. Returns null if
		/// any class cannot be mapped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetXConstructorSignature(IlrConstructor bConstructor, IlrPackageFactory pckFactory)
		{
			IlrReflectClass xClass = GetXClass(bConstructor.GetDeclaringClass());
			if (xClass == null)
			{
				return null;
			}
			string name = bConstructor.GetName();
			IList parameters = bConstructor.GetParameters();
			IlrType[] xParameterClasses = GetParameterXClasses(null, parameters);
			if (xParameterClasses == null)
			{
				return null;
			}
			name = GetOverloadedFunctionName(name, parameters);
			IlrFunctionFactory function = new IlrFunctionFactory(name, pckFactory, xClass);
			if (AddParametersToSignature(parameters, function))
			{
				return function;
			}
			return null;
		}
		/// <summary>
		/// Resolves a business constructor. The order is: the cache, then a constructor translation
		/// body, then a static extender creation method returning the root class, then a
		/// constructor on the execution class with matching mapped parameter types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Result GetXConstructor(IlrConstructor bConstructor)
		{
			object result = ILOG.J2CsMapping.Collections.Collections.Get(b2xConstructors, bConstructor);
			if (result != null)
			{
				return ((Result)result);
			}
			IlrType bClass = bConstructor.GetDeclaringClass();
			IlrClassTranslation classTranslation = configuration.GetClassTranslation(bClass.GetFullyQualifiedName());
			if (classTranslation != null)
			{
				if (!classTranslation.IsTranslated())
				{
					if (errorHandler != null)
					{
						IlrTranslationException exception = new IlrTranslationException("ClassNotTranslated", bClass.GetFullyQualifiedName(), new object[]{bClass.GetFullyQualifiedName()});
						errorHandler.Warning(exception);
					}
					return null;
				}
				// Constructor translations are keyed only by the parameter list string, since a
				// class's constructors share one name.
				IlrConstructorTranslation constructorTranslation = classTranslation.GetConstructor(IlrClassUtilities.GetArgsAsString(bConstructor.GetParameters()));
				if (constructorTranslation != null)
				{
					if (!constructorTranslation.IsTranslated())
					{
						if (errorHandler != null)
						{
							IlrTranslationException exception = new IlrTranslationException("ConstructorNotTranslated", bConstructor.GetDisplayName(), new object[]{bConstructor.GetDisplayName()});
							errorHandler.Warning(exception);
						}
						return null;
					}
					IlrPackageFactory pckFactory = GetXPackage(bConstructor.GetDeclaringClass());
					IlrFunctionFactory function = GetXConstructorSignature(bConstructor, pckFactory);
					if (function == null)
					{
						return null;
					}
					IlrTranslationBodyParseException parseException = ParseBody(classTranslation, (IlrModelElement)bConstructor, constructorTranslation.GetBody(), function);
					if (parseException == null)
					{
						pckFactory.AddFunction(function);
						Result returnValue = new Result(function);
						ILOG.J2CsMapping.Collections.Collections.Put(b2xConstructors, bConstructor, returnValue);
						return returnValue;
					}
					else
					{
						if (errorHandler != null)
						{
							errorHandler.ParseError(parseException);
						}
					}
					return null;
				}
				IlrReflectClass extenderClass = GetExtenderClass(bClass);
				if (extenderClass != null)
				{
					IlrReflectClass xClass = GetXRootClass(bClass);
					if (xClass == null)
					{
						return null;
					}
					// The extender factory method is named with the creation prefix and takes the
					// root classes of the constructor's parameters, without any owner argument.
					string name = IlrTranslationConstants_Constants.CREATE_PREFIX;
					IlrType[] bParameterClasses = IlrClassUtilities.GetParameterTypes(bConstructor);
					IlrReflectClass[] xParameterClasses = MapClassesToRootClasses(bParameterClasses);
					if (bParameterClasses != null && xParameterClasses == null)
					{
						return null;
					}
					// The class's case sensitivity is used when set, otherwise the global one, as
					// in GetTester.
					IlrTranslationConstants_Constants.CaseSensitivity finalCaseSensitivity = classTranslation.GetCaseSensitivity();
					if (finalCaseSensitivity == null)
					{
						finalCaseSensitivity = configuration.GetCaseSensitivity();
					}
					IlrReflectMethod method = GetMethod(extenderClass, name, xParameterClasses, finalCaseSensitivity);
					if (method != null)
					{
						if (!method.IsStatic())
						{
							if (errorHandler != null)
							{
								IlrTranslationException exception = new IlrTranslationException("ExtenderMethodNotStatic", bConstructor.GetDisplayName(), new object[]{method.GetDisplayName()});
								errorHandler.Error(exception);
							}
							return null;
						}
						if (!((IlrType)xClass).IsAssignableFrom(method.GetReturnType()))
						{
							if (errorHandler != null)
							{
								IlrTranslationException exception = new IlrTranslationException("MemberTypeMismatch", bConstructor.GetDisplayName(), new object[]{method.GetReturnType().GetFullyQualifiedName(), method.GetFullyQualifiedName(), ((IlrModelElement)xClass).GetFullyQualifiedName()});
								errorHandler.Error(exception);
							}
							return null;
						}
						Result returnValue = new Result(method, 1);
						ILOG.J2CsMapping.Collections.Collections.Put(b2xMethods, bConstructor, returnValue);
						return returnValue;
					}
				}
			}
			IlrReflectClass targetClass = GetXClass(bClass);
			if (targetClass == null)
			{
				return null;
			}
			IlrType[] bArgClasses = IlrClassUtilities.GetParameterTypes(bConstructor);
			IlrReflectClass[] xArgClasses = MapClasses(bArgClasses);
			if (bArgClasses != null && xArgClasses == null)
			{
				return null;
			}
			// The execution constructor is matched on exact mapped parameter classes through the
			// reflect class, with no case-sensitivity handling since constructors carry no name
			// here.
			IlrReflectConstructor constructor = targetClass.GetConstructor(xArgClasses);
			if (constructor == null)
			{
				if (errorHandler != null)
				{
					IlrTranslationException exception = new IlrTranslationException("CannotFindConstructor", bConstructor.GetDisplayName(), new object[]{((IlrModelElement)targetClass).GetFullyQualifiedName() + IlrClassUtilities.GetArgsAsString((IlrType[])xArgClasses)});
					errorHandler.Error(exception);
				}
			}
			else
			{
				Result returnValue = new Result((IlrReflectMember)constructor, 0);
				ILOG.J2CsMapping.Collections.Collections.Put(b2xConstructors, bConstructor, returnValue);
				return returnValue;
			}
			return null;
		}
		/// <summary>
		/// Reports parse failures under the generic ErrorInBody message key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTranslationBodyParseException ParseBody(IlrClassTranslation classTranslation, IlrModelElement element, IlrBody body, IlrFunctionFactory function_0)
		{
			return ParseBody(classTranslation, element, body, function_0, "ErrorInBody");
		}
		/// <summary>
		/// Parses a translation body into the given function, resolving names against the
		/// function's package and the class translation's imports. Returns an exception carrying
		/// the parser's errors and warnings on failure, or null on success. Callers must check the
		/// result before adding the function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTranslationBodyParseException ParseBody(IlrClassTranslation classTranslation, IlrModelElement element, IlrBody body, IlrFunctionFactory function_0, string errorMessage)
		{
			// The base context class of the execution reflect is fixed when the parser is first
			// created, which assumes xFactory is not replaced afterwards.
			if (parser == null)
			{
				parser = new IlrRulesetParser(xFactory.GetReflect().BaseContextClass());
			}
			// The finder is reset before imports are added. Without the reset, imports added by an
			// earlier body parsed in the same package would remain visible to this one.
			parser.GetOrSetClassFinder(function_0.GetPackage());
			IlrClassFinder ruleFinder = function_0.GetPackage().GetClassFinder();
			ruleFinder.Reset();
			System.Collections.IList imports = classTranslation.GetImports();
			if (imports != null)
			{
				for (int i = 0; i < imports.Count; i++)
				{
					string str = (string)imports[i];
					// An import ending in .* imports the package without the suffix, for example
					// a.b.* imports a.b. Any other import must name an execution class, and an
					// unknown one is only warned about.
					if (str.EndsWith(".*"))
					{
						ruleFinder.AddImportedPackage(str.Substring(0, (str.Length - 2)));
					}
					else
					{
						IlrReflectClass xClass = xFactory.GetReflect().FindClassByName(str);
						if (xClass != null)
						{
							ruleFinder.AddImportedClass(xClass);
						}
						else
						{
							if (errorHandler != null)
							{
								IlrTranslationException exception = new IlrTranslationException("CannotFindImportedClass", classTranslation.GetBusinessName(), new object[]{str});
								errorHandler.Warning(exception);
							}
						}
					}
				}
			}
			// The body text is terminated with a newline before parsing.
			string bodyText = body.GetBody() + '\n';
			bool correctlyParsed;
			correctlyParsed = parser.ParseFunctionBody(bodyText, xFactory, function_0);
			if (!correctlyParsed)
			{
				IlrTranslationBodyParseException exception = new IlrTranslationBodyParseException(errorMessage, element.GetDisplayName(), parser.GetErrors(), parser.GetWarnings());
				return exception;
			}
			return null;
		}
		/// <summary>
		/// Maps each type to its execution class. Returns null for a null input, and also null if
		/// any element is unmapped. Callers tell these apart by checking whether the input was
		/// null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass[] MapClasses(IlrType[] argClasses)
		{
			IlrReflectClass[] xArgClasses = null;
			if (argClasses != null)
			{
				xArgClasses = new IlrReflectClass[argClasses.Length];
				for (int i = 0; i < argClasses.Length; i++)
				{
					IlrReflectClass xArgClass = GetXClass(argClasses[i]);
					if (xArgClass == null)
					{
						return null;
					}
					xArgClasses[i] = xArgClass;
				}
			}
			return xArgClasses;
		}
		/// <summary>
		/// Same contract as MapClasses, but each element goes through GetXRootClass, for matching
		/// extender signatures.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass[] MapClassesToRootClasses(IlrType[] argClasses)
		{
			IlrReflectClass[] xArgClasses = null;
			if (argClasses != null)
			{
				xArgClasses = new IlrReflectClass[argClasses.Length];
				for (int i = 0; i < argClasses.Length; i++)
				{
					IlrReflectClass xArgClass = GetXRootClass(argClasses[i]);
					if (xArgClass == null)
					{
						return null;
					}
					xArgClasses[i] = xArgClass;
				}
			}
			return xArgClasses;
		}
		/// <summary>
		/// Tries the exact name first. Unless the mode is EXACT, a miss is retried once with the
		/// first letter's case flipped, for example getAmount then GetAmount, still requiring the
		/// same argument classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectMethod GetMethod(IlrReflectClass clazz, string name, IlrReflectClass[] args, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectMethod result = clazz.GetMethod(name, args);
			if (result != null || caseSensitivity == IlrTranslationConstants_Constants.CaseSensitivity.EXACT)
			{
				return result;
			}
			string newName = ChangeFirstLetterCase(name);
			return clazz.GetMethod(newName, args);
		}
		/// <summary>
		/// Same exact-then-flipped lookup as GetMethod, applied to fields by name only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectField GetField(IlrReflectClass clazz, string name, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectField result = clazz.GetField(name);
			if (result != null || caseSensitivity == IlrTranslationConstants_Constants.CaseSensitivity.EXACT)
			{
				return result;
			}
			string newName = ChangeFirstLetterCase(name);
			return clazz.GetField(newName);
		}
		/// <summary>
		/// Same exact-then-flipped lookup, applied to component properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectComponentProperty GetProperty(IlrReflectClass clazz, string name, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrReflectComponentProperty result = clazz.GetReflectComponentProperty(name);
			if (result != null || caseSensitivity == IlrTranslationConstants_Constants.CaseSensitivity.EXACT)
			{
				return result;
			}
			string newName = ChangeFirstLetterCase(name);
			return clazz.GetReflectComponentProperty(newName);
		}
		/// <summary>
		/// Same exact-then-flipped lookup, applied to functions of a business package with the
		/// given parameter types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionFactory GetGetFunction(IlrPackageFactory pck, string name, IlrType[] args, IlrTranslationConstants_Constants.CaseSensitivity caseSensitivity)
		{
			IlrFunctionFactory result = pck.GetFunction(name, args);
			if (result != null || caseSensitivity == IlrTranslationConstants_Constants.CaseSensitivity.EXACT)
			{
				return result;
			}
			string newName = ChangeFirstLetterCase(name);
			return pck.GetFunction(newName, args);
		}
		/// <summary>
		/// Swaps the case of the first character only. For example, amount becomes Amount and URL
		/// becomes uRL. A first character with no case, such as a digit or underscore, leaves the
		/// name unchanged. The name must be non-empty, since its first character is read without a
		/// check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static string ChangeFirstLetterCase(string name)
		{
			char first = name[0];
			if (char.IsLower(first))
			{
				first = char.ToUpper(first);
			}
			else
			{
				if (char.IsUpper(first))
				{
					first = char.ToLower(first);
				}
			}
			string finalName = first + name.Substring(1);
			return finalName;
		}
		/// <summary>
		/// Upper-cases the first character. An already upper-case start returns the same string,
		/// and for example amount becomes Amount. The string must be non-empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static string FirstUpperCase(string x)
		{
			char r = x[0];
			if (char.IsUpper(r))
			{
				return x;
			}
			char s = char.ToUpper(r);
			string z = s + x.Substring(1, (x.Length - 1) - 0);
			return z;
		}
		/// <summary>
		/// After the default fields are read back, every cache is recreated empty, so mappings are
		/// rebuilt on demand against the deserialized factories rather than reused.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			b2xClasses = new System.Collections.Hashtable();
			b2extClasses = new System.Collections.Hashtable();
			bClass2xPackage = new System.Collections.Hashtable();
			b2xConstructors = new System.Collections.Hashtable();
			b2xMethods = new System.Collections.Hashtable();
			b2xSetFields = new System.Collections.Hashtable();
			b2xGetFields = new System.Collections.Hashtable();
			b2xTester = new System.Collections.Hashtable();
			b2xCast = new System.Collections.Hashtable();
			b2xAs = new System.Collections.Hashtable();
		}
	}
}
