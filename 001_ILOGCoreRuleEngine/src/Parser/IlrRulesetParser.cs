/*
 * Turns rule-language source text into ruleset factories, and into source zones, source structures
 * and variable locations for editing tools. Text goes through ParseRuleset, which runs a reused
 * grammar parser over a reused character stream and collects IlrDefinition objects. Parse then
 * builds or reuses an IlrRulesetFactory and explores every definition in two passes, filling the
 * package hierarchy between the passes. Smaller entry points parse one expression, test, statement
 * block or function body and explore it with an IlrRuleExplorer against a given factory. Errors
 * and warnings build up in one shared IlrErrorReporter, and many results come back null whenever
 * it holds an error. Per-call state such as linePositions, ruleset, currentPackageFactory and
 * packagesByNames lives in fields, and the methods marked Synchronized lock the instance.
 */
namespace ILOG.CoreRuleEngine.Parser {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Runtime.CompilerServices;
	using CollectionsHelper = ILOG.J2CsMapping.Collections.Collections;
	using Message = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages;
	using Ilr = ILOG.CoreRuleEngine.Factory;
	
	/// <summary> This class is the parser of IRL+ language.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetParser
	{
		/// <summary>
		/// The five constants are indexes into PROPERTY_NAMES and into the properties cache;
		/// GetProperty(index, def) uses one of them to find both the property name and its cached
		/// slot.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int LOCAL_VARIABLE_PRECEDENCE = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int WARN_IDENTIFIER_CONFLICT = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int DOUBLE_MODE_LITERALS = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int AUTOBOXING = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int SET_GET_PARAMETER_VALUE_OPTIM = 4;

		/// <summary>
		/// Names looked up by GetProperty, first in the current ruleset factory's properties and
		/// then in the reflect resources. The order must match the index constants above, so a new
		/// entry needs a constant and a name at the same position.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static readonly string[] PROPERTY_NAMES = new string[] {
			"ilog.rules.engine.localVariablePrecedence",
			"ilog.rules.engine.warnLocalVariableVsFieldAmbiguity",
			"ilog.rules.engine.doubleModeForLiterals",
			"ilog.rules.engine.autoboxing",
			"ilog.rules.engine.setGetParameterValueOptim"
		};

		/// <summary>
		/// Process-wide default copied into deprecationWarnings when a parser is constructed;
		/// changing it later affects only parsers created afterwards, and a deprecationWarnings
		/// resource on the reflect model overrides it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool DEPRECATION_WARNINGS = false;

		/// <summary>
		/// Copied onto each factory that Parse creates; when false, Parse flattens package
		/// definitions through DispatchDefinitions before exploring.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool allowPackageDeclaration;
		/// <summary>
		/// Object model that every class lookup, class finder and resource read goes through; it is
		/// taken from the context class given to the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflect reflect;
		/// <summary>
		/// Root type that any context class must be assignable to; SetContextClass and
		/// ExtractContextClassProperty fall back to it or check against it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass baseContextClass;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass contextClass;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass priorityClass;
		/// <summary>
		/// Single error and warning sink shared by all parse calls; most entry points reset it
		/// first, and many discard their result as null when its error count is not zero.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrErrorReporter reporter;
		/// <summary>
		/// Parser-wide class finder used for imports and class lookups while no current package
		/// factory is set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrClassFinder imanager;
		/// <summary>
		/// Cache of class finders keyed by package name, filled lazily by GetOrSetClassFinder and
		/// emptied by ResetImports when no package is current.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Hashtable imanagers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrClassFinderFactory classFinderFactory;
		/// <summary>
		/// One-slot array handed to the class finder to receive a second candidate of a base-name
		/// lookup; a non-null slot after the call means the name is ambiguous.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass[] other;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool checkEqualsMethodFlag;
		/// <summary>
		/// Definition being parsed or explored right now; ExploreDefinitions sets it around each
		/// pass call, and EndDefinition moves it to previousDefinition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrDefinition currentDefinition;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int currentParsedSection;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrDefinition previousDefinition;
		/// <summary>
		/// Definitions collected by the grammar during ParseRuleset; they are copied into the
		/// returned array and the list is cleared at the end of every ParseRuleset call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IList definitions;
		/// <summary>
		/// Factory being built; it is set only while an exploration runs, and GetProperty reads its
		/// properties, so property lookups must happen inside that window.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrRulesetFactory ruleset;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ILOG.CoreRuleEngine.Data.IlrSourceSupport support;
		/// <summary>
		/// Start offsets of each source line, handed to every IlrSourceZone made by MakeSourceZone;
		/// the string-based entry points compute it from the source and most clear it afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int[] linePositions;
		/// <summary>
		/// When set, ExploreDefinitions switches linePositions per definition, so definitions
		/// gathered from several sources keep the offsets of their own source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private LinePositionsMap multipleLinePositions;
		/// <summary>
		/// The char stream and the grammar parser are created on the first InitParser call and
		/// re-initialised on later calls instead of being rebuilt.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ILOG.CoreRuleEngine.Util.Resources.IlrCharStream charStream;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrParser parser;
		/// <summary>
		/// Hierarchical property definitions gathered during a parse; ParseRuleset moves them to
		/// the front of the returned definitions and clears this list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ArrayList hierarchicalPropertyDefinitions;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrPropertyTypingDefinition propertyTypingDefinition;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool hasToBeJitted;
		/// <summary>
		/// Per-parse cache of property values, one slot per PROPERTY_NAMES entry; InitParser
		/// allocates a fresh array, so values never carry over from one parse to the next, and a
		/// null slot means not looked up yet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal object[] properties;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrRulesetVariableDefinition rulesetVariableDefinition;
		/// <summary>
		/// Shared registry of package factories; its ruleset factory is set only while a factory is
		/// being explored or a fragment is being typed, and is reset to null afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Ilr.IlrRulesetRegistry registry;
		/// <summary>
		/// Collects declaration zones and bindings for GetAvailableVariablesAtPosition; every
		/// Declare hook below does nothing unless it is recording.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetLocatorRegistry locatorRegistry;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool deprecationWarnings;
		/// <summary>
		/// Implicit package definition created by InitPackages at the start of each ParseRuleset
		/// and cleared when that call ends.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrPackageDefinition defaultPackage;
		/// <summary>
		/// Package definition that new definitions are added to while the grammar runs; null routes
		/// them to the top-level definitions list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrPackageDefinition currentPackage;
		/// <summary>
		/// Package factory used for imports and class lookups; when set, the import and Find
		/// methods delegate to it instead of imanager.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Ilr.IlrPackageFactory currentPackageFactory;
		/// <summary>
		/// Package definitions by name, kept as lists because one package name may be declared more
		/// than once; created by InitPackages and dropped at the end of Parse(defs, ...).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Hashtable packagesByNames;
		/// <summary>
		/// When true, ParseRuleset keeps errors from earlier calls instead of resetting the
		/// reporter; Parse(TextReader[], ...) turns it on while it reads several sources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool incrementalParsing;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrUseFinder useFinder;

		#region Constructor

		/// <summary> Constructor.</summary>
		/// <param name="contextClass">the class to use as context class.
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParser(ILOG.CoreRuleEngine.Bom.IlrClass contextClass) : this(((Ilr.IlrReflect) contextClass.GetObjectModel()).MapClass(contextClass))
		{
			// All setup is done by the chained constructor, which receives the reflect class that
			// the given class's object model maps it to.
			return ;
		}
		
		/// <summary> Constructor.</summary>
		/// <param name="contextClass">the class to use as the context class.
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetParser(Ilr.IlrReflectClass contextClass)
        {
            // Plain field defaults come first; every step from reflect onward depends on the
            // object model of the context class.
            this.incrementalParsing = false;
            this.currentPackageFactory = null;
            this.currentPackage = null;
            this.defaultPackage = null;
            this.deprecationWarnings = DEPRECATION_WARNINGS;
            this.hasToBeJitted = false;
            this.hierarchicalPropertyDefinitions = new ArrayList();
            this.multipleLinePositions = null;
            this.linePositions = null;
            this.definitions = new ArrayList(20);
            this.checkEqualsMethodFlag = false;
            this.other = new Ilr.IlrReflectClass[1];
            this.imanagers = new Hashtable();
            this.allowPackageDeclaration = true;

            // reflect must be set before the two class lookups below, which both read from it.
            reflect = contextClass.GetReflect();
            // Throws NullReferenceException with a localized message when the model has no base
            // context class; it must run before contextClass is chosen because the fallback uses
            // baseContextClass.
            SetBaseContextClass();
            this.contextClass = (contextClass == null) ? baseContextClass : contextClass;
            SetPriorityClass();
            reporter = new IlrErrorReporter();
            imanager = reflect.GetClassFinder();
            classFinderFactory = new Ilr.IlrDefaultClassFinderFactory();

            // The registry and the locator registry are built once here and kept for the parser's
            // lifetime; the locator registry gets this parser as its owner.
            if (registry == null)
            {
                registry = new Ilr.IlrRulesetRegistry(reflect);
            }
            if (locatorRegistry == null)
            {
                locatorRegistry = new IlrRulesetLocatorRegistry(this);
            }
            // A deprecationWarnings resource, when present, overrides the static default; its
            // value is unboxed as bool, so a value of another type throws InvalidCastException.
            string tag = "ilog.rules.engine.deprecationWarnings";
            object value = reflect.GetResources().Get(tag, null);
            if (value != null)
            {
                deprecationWarnings = ((bool) value);
            }
        }

		#endregion
		
		/// <summary>
		/// Picks the grammar parser: a class named by the ruleParserClassName resource, built
		/// through its first constructor with this parser and the current char stream, or the
		/// default IlrParser when no name is set or anything in the reflective path throws.
		/// </summary>
		private void  CreateParser()
		{
			System.String parserClassName = reflect.GetResources().GetString("ilog.rules.engine.ruleParserClassName", null);
			if (parserClassName != null)
			{
				try
				{
					System.Type c = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(parserClassName);
					// The first constructor returned by reflection is used and given exactly two
					// arguments; a class whose first constructor has another shape fails here and
					// ends in the fallback below.
					System.Reflection.ConstructorInfo con = c.GetConstructors()[0];
					System.Object[] args = new System.Object[]{this, charStream};
					parser = (IlrParser) ILOG.J2CsMapping.Reflect.Helper.Invoke(con, args);
					// The substitution is reported as a warning only when the displayWarnings
					// resource is true.
					bool displayWarnings = reflect.GetResources().GetBoolean("ilog.rules.engine.displayWarnings", false);
					if (displayWarnings)
					{
						System.String msg = Message.Format("messages.Parsing.ParserSubclass", parser.GetType().FullName);
						reporter.InsertWarning(new IlrParserError(null, msg, null, true));
					}
				}
				catch(System.Exception)
				{
					parser = new IlrParser(this, charStream);
				}
			}
			else
			{
				parser = new IlrParser(this, charStream);
			}
		}
		
		/// <summary>
		/// Set deprecation warnings on when the parser is used with deprecated syntax.
		/// </summary>
        /// <param name="deprecation">The deprecation to set</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDeprecationWarnings(bool deprecation)
		{
			this.deprecationWarnings = deprecation;
		}
		
		/// <summary>
		/// Return the deprecationWarnings flag.
		/// </summary>
        /// <returns>The deprecationWarnings flag.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetDeprecationWarnings()
		{
			return this.deprecationWarnings;
		}
		
		/// <summary> Returns the linked reflect model.
		/// The reflect model is the reflection API used by IRL to make class selections.
		/// </summary>
		/// <returns> the linked reflect model.
		/// </returns>
		/// <see cref="Ilr.IlrReflect">
		/// </see>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrReflect GetReflect()
		{
			return reflect;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  SetBaseContextClass()
		{
			// Construction stops with a NullReferenceException carrying a localized message when
			// the model returns no base context class, instead of leaving baseContextClass null.
			baseContextClass = reflect.BaseContextClass();
			if (baseContextClass == null)
			{
				System.String msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Names.30");
				throw new System.NullReferenceException(msg);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  SetPriorityClass()
		{
			// Same pattern for the priority class: a null answer from the model stops construction
			// with NullReferenceException.
			priorityClass = reflect.PriorityClass();
			if (priorityClass == null)
			{
				System.String msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Names.31");
				throw new System.NullReferenceException(msg);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrClass GetContextClass()
		{
			return (ILOG.CoreRuleEngine.Bom.IlrClass) contextClass.GetXOMClass();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetContextClass(ILOG.CoreRuleEngine.Bom.IlrClass arg)
		{
			// Null restores the base context class and reports success. Otherwise the class is
			// mapped into the reflect model and accepted only when baseContextClass is assignable
			// from it; a rejected class leaves contextClass at the base class and returns false.
			if (arg == null)
			{
				contextClass = baseContextClass;
				return true;
			}
			Ilr.IlrReflectClass c = reflect.MapClass(arg);
			bool val = baseContextClass.IsAssignableFrom(c);
			contextClass = (val) ? c : baseContextClass;
			return val;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetLocatorRegistry GetLocatorRegistry()
		{
			return locatorRegistry;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUseFinder(IlrUseFinder useFinder_0)
		{
			this.useFinder = useFinder_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrUseFinder GetUseFinder()
		{
			return this.useFinder;
		}
		
		/// <summary> Given an input, compute the begin line position of each line in the input.</summary>
		/// <param name="input">the input that needs to be analyzed.
		/// </param>
		/// <returns> int [] an array of positions, t[i] is the position of the beginning of line i.
		/// For example,
		/// input = "ab\ncd\ne"; ComputeLinePositions(input) returns { 0, 3, 6 }.
		/// and input[t[i]] is the first character of the line i. 
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int[] ComputeLinePositions(System.String input)
		{
			char[] c = input.ToCharArray();
			int n = c.Length;
			// Initial capacity guesses one line per 40 characters with a minimum of 10; a
			// 1000-character input starts with 25 slots, a 100-character one with 10.
			int l = n / 40;
			if (l < 10)
			{
				l = 10;
			}
			int[] t = new int[l];
			int j = 0;
			t[j++] = 0;
			int i = 0;
			// newlines equals i + 1 at the top of each iteration, so p becomes the offset just
			// past the line terminator.
			int newlines = 1;
			for (; i < n; i++, newlines++)
			{
				int p = - 1;
				if (c[i] == '\n')
				{
					p = newlines;
				}
				else if (c[i] == '\r')
				{
					// A "\r\n" pair counts as one terminator: p, newlines and i all advance past
					// the '\n'. For "a\r\nb" the '\r' at index 1 gives p = 3, so the result is {
					// 0, 3 }; a lone '\r' ends a line by itself.
					p = newlines;
					if (i + 1 < n && c[i + 1] == '\n')
					{
						p++;
						newlines++;
						i++;
					}
				}
				else
				{
					continue;
				}
				// When the array is full it grows to one and a half times plus one, e.g. 10 to 16
				// to 25 slots, copying the entries found so far.
				if (j == l)
				{
					int[] u = t;
					int m = (l * 3) / 2 + 1;
					t = new int[m];
					System.Array.Copy(u, 0, t, 0, l);
                    l = m;
				}
				t[j++] = p;
			}
			// The result is trimmed to the number of lines found. A trailing terminator adds a
			// last entry equal to the input length, so "ab\n" gives { 0, 3 }.
			if (j == l)
			{
				return t;
			}
			else
			{
				int[] u = t;
				t = new int[j];
				System.Array.Copy(u, 0, t, 0, j);
				return t;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool HasLinePositions()
		{
			// True once positions are set, either by SetLinePositions or by one of the string
			// entry points.
			return !(linePositions == null);
		}
		
		/// <summary> Sets the current source line positions. This can be used if several parses are necessary
		/// on the same source (to avoid computing line positions for each one) or by the source positions
		/// finder.
		/// </summary>
		/// <param name="lines">the line positions int[]. You can use {@link #ComputeLinePositions}
		/// to initialize such an array.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLinePositions(int[] lines)
		{
			linePositions = lines;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLinePositions()
		{
			linePositions = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMultipleLinePositions(LinePositionsMap positions)
		{
			this.multipleLinePositions = positions;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMultipleLinePositions()
		{
			this.multipleLinePositions = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddDefinition(IlrDefinition definition)
		{
			CollectionsHelper.Add(definitions, definition);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddDefinitionToCurrentPackage(IlrDefinition definition)
		{
			// Definitions parsed while a package definition is current go into that package
			// definition; otherwise they go to the top-level list.
			if (currentPackage != null)
				currentPackage.AddDefinition(definition);
			else
				AddDefinition(definition);
		}
		
		/// <summary> Create the ruleset initial rule.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  CreateInitialRule()
		{
			// These ruleset helpers delegate to the factory under construction, so they work only
			// while ruleset is set during an exploration.
			ruleset.CreateInitialRule();
		}
		
		/// <summary> Add an initial action to the ruleset.</summary>
		/// <param name="action">the action.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddInitialAction(Ilr.IlrStatement action)
		{
			ruleset.AddInitialAction(action);
		}
		
		/// <summary> Add a package to the current ruleset.</summary>
		/// <param name="pck">the package factory.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddPackage(Ilr.IlrPackageFactory pck)
		{
			// The package is registered both on the factory and in the shared registry, so later
			// lookups through GetPackageElement can find it.
			ruleset.AddPackage(pck);
			registry.AddPackage(pck);
		}
		
		/// <summary> Add a rule to the current ruleset.</summary>
		/// <param name="rule">the rule factory.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddRule(Ilr.IlrRuleFactory rule)
		{
			ruleset.AddRule(rule);
		}
		
		/// <summary> Add an IL function to the current ruleset.</summary>
		/// <param name="function">the function factory.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  AddFunction(Ilr.IlrFunctionFactory function)
		{
			ruleset.AddFunction(function);
		}
		
		/// <summary> Return the package factory with the given name in the current ruleset.</summary>
		/// <param name="pckName">the name
		/// </param>
		/// <returns> the package factory or null
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrPackageFactory GetPackage(System.String pckName)
		{
			return ruleset.GetPackage(pckName);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrPackageElementFactory GetPackageElement(System.String pckName)
		{
			// Looks the name up in the shared registry, whereas GetPackage asks the current
			// factory.
			return registry.GetPackage(pckName);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrPackageElementFactory GetDefaultPackageElement()
		{
			return registry.GetDefaultPackage();
		}
		
		/// <summary> Return the rule factory with the given name in the package with the given package name
		/// in the current ruleset.
		/// </summary>
		/// <param name="pkgName">the package name
		/// </param>
		/// <param name="ruleName">the rule name
		/// </param>
		/// <returns> the rule or null
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrRuleFactory GetRule(System.String pkgName, System.String ruleName)
		{
			// An unknown package yields null instead of failing; the rule lookup runs only inside
			// a known package.
			Ilr.IlrPackageFactory p = GetPackage(pkgName);
			if (p != null)
			{
				return p.GetRule(ruleName);
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ILOG.CoreRuleEngine.Data.IlrSourceZone MakeSourceZone(Token t)
		{
			// Builds a zone from the token's begin and end line and column plus the current
			// linePositions table, which may be null.
			int l = t.beginLine;
			int c = t.beginColumn;
			int el = t.endLine;
			int ec = t.endColumn;
			return new ILOG.CoreRuleEngine.Data.IlrSourceZone(l, c, el, ec, linePositions);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ILOG.CoreRuleEngine.Data.IlrSourceZone MakeSourceZone(Token begin, Token end)
		{
			// The zone runs from the start of the begin token to the end of the end token.
			int l = begin.beginLine;
			int c = begin.beginColumn;
			int el = end.endLine;
			int ec = end.endColumn;
			return new ILOG.CoreRuleEngine.Data.IlrSourceZone(l, c, el, ec, linePositions);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrPropertyDefinition GetRulesetProperties(IlrDefinition[] defs)
		{
			// Scans the leading definitions: implicit default package definitions are skipped, the
			// first explicit package definition ends the search, and the first property definition
			// met before that is returned. For [default package, properties, package p] the
			// properties block is returned; for [default package, package p, properties] the
			// result is null.
			for (int i_0 = defs.Length, i = 0; i < i_0; i++)
			{
				if (defs[i] is IlrPackageDefinition)
				{
					IlrPackageDefinition pd = (IlrPackageDefinition) defs[i];
					if (pd.defaultPackage)
						continue;
                    else
                        break;
				}
				else if (defs[i] is IlrPropertyDefinition)
					return (IlrPropertyDefinition) defs[i];
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass ExtractContextClassProperty(IlrDefinition[] defs)
		{
			// Reads the context.class entry of the ruleset properties, reports a deprecation
			// warning for it and evaluates it through Explore. Null is returned when there are no
			// properties, no such entry, evaluation failed or the value is rejected below.
			IlrPropertyDefinition def = GetRulesetProperties(defs);
			if (def == null)
				return null;
			System.String name = "context.class";
			IlrPropertyDefinition.Element p = def.GetProperty(name);
			if (p == null)
				return null;
			Deprecate(p.keyword, p.name.GetName(), (System.String) null);
			System.Object obj = p.Explore(this);
			if (!p.result)
				return null;
            // The value must be a model class; anything else, null included, is reported as a
            // typing error at the property.
            if (obj == null || !(obj is ILOG.CoreRuleEngine.Bom.IlrClass))
            {
				System.String msg = Message.GetMessage("messages.Typing.53");
				IlrParserError err = p.GetError(this, msg);
				reporter.InsertError(err);
				return null;
			}
            Ilr.IlrReflectClass rc = reflect.MapClass((ILOG.CoreRuleEngine.Bom.IlrClass)obj);
			// The class must derive from the base context class; otherwise the error names the
			// property and the class.
			if (!baseContextClass.IsAssignableFrom(rc))
			{
				System.String msg = Message.Format("messages.Typing.54", name, rc.GetFullyQualifiedName());
				reporter.InsertError(p.GetError(this, msg));
				return null;
			}
			else
				return rc;
		}
		
		private void  InitParser(System.IO.TextReader reader)
		{
			// The char stream and grammar parser are reused and re-initialised on the new reader;
			// the parser class is picked only on the first call.
			if (charStream == null)
			{
				charStream = new ILOG.CoreRuleEngine.Util.Resources.IlrCharStream(reader);
			}
			else
			{
				charStream.ReInit(reader);
			}
			if (parser == null)
			{
				CreateParser();
			}
			else
			{
				parser.ReInit(charStream);
			}
			// A fresh property cache per parse, sized to PROPERTY_NAMES.
			properties = new object[PROPERTY_NAMES.Length];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrExpression ParseExpression(System.IO.TextReader reader)
		{
			// The four single-fragment parsers share one shape: reset errors, prepare the reader,
			// run one grammar entry, and turn a ParseException into a reported error with a null
			// result.
			reporter.Reset();
			InitParser(reader);
			try
			{
				return parser.ExpressionEof();
			}
			catch (ParseException e)
			{
				reporter.InsertException(this, e);
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ArrayList ParseStatements(System.IO.TextReader reader)
		{
			reporter.Reset();
			InitParser(reader);
			try
			{
				ArrayList v = new ArrayList();
				// The grammar appends each parsed statement to v in source order.
				parser.StatementBlockEof(v);
				return v;
			}
			catch (ParseException e)
			{
				reporter.InsertException(this, e);
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrTestExpression ParseTestExpression(System.IO.TextReader reader)
		{
			reporter.Reset();
			InitParser(reader);
			try
			{
				return parser.TestExpression();
			}
			catch (ParseException e)
			{
				reporter.InsertException(this, e);
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrRuleDefinition ParseRule(System.IO.TextReader reader)
		{
			reporter.Reset();
			InitParser(reader);
			try
			{
				return parser.ParseRuleDefinition();
			}
			catch (ParseException e)
			{
				reporter.InsertException(this, e);
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefinition[] ParseRuleset(System.IO.TextReader reader)
		{
			try
			{
				// With incrementalParsing on, errors of earlier calls stay in the reporter.
				if (!incrementalParsing)
				{
					reporter.Reset();
				}
				InitParser(reader);
				try
				{
					// InitPackages must run before the grammar because it creates packagesByNames
					// and the implicit default package definition that new definitions attach to.
					InitPackages();
					parser.RulesetDefinition(this);
				}
				catch (ParseException e1)
				{
					reporter.InsertException(this, e1);
				}
			}
			catch (TokenMgrError e2)
			{
                // A lexer error is reported at the last token read; lexer states 2 and 3 get a
                // hint about an unclosed comment appended to the message.
                IlrParserTokenManager lexer = parser.token_source;
                int lexState = lexer.curLexState;
                String lexStateDescr = null;
                switch (lexState)
                {
                    case 2:
                        lexStateDescr = "formal comments must be closed";
                        break;
                    case 3:
                        lexStateDescr = "multi-line comments must be closed";
                        break;
                }
                Token token = parser.token;
                // The definition in progress receives the last token, so its extent still ends at
                // a known place.
                if (currentDefinition != null)
                {
                    currentDefinition.lastTokenRead = token;
                }

                String msg = e2.Message;
                if (lexStateDescr != null) msg += ": " + lexStateDescr;
                // The error is dropped only when the lexer is in state 1 and the message mentions
                // <EOF>; every other lexer error is reported.
                if (lexState != 1 || msg.IndexOf("<EOF>") == -1)
                {
                    reporter.InsertException(this, token, msg);
                }
            }
			// Per-parse state is cleared whether parsing succeeded or failed, so a later call does
			// not attach definitions to a stale package or definition.
			currentDefinition = null;
			previousDefinition = null;
			currentPackage = null;
			rulesetVariableDefinition = null;
			parser.lastCommonTaskToken = null;
			if (propertyTypingDefinition != null)
			{
				// The property typing definition is moved to the front; hierarchical property
				// definitions are then inserted ahead of it, so the array begins with those, then
				// the typing definition, then the parsed definitions.
				definitions.Insert(0, propertyTypingDefinition);
				propertyTypingDefinition = null;
			}
			if (hierarchicalPropertyDefinitions.Count != 0)
			{
				CollectionsHelper.AddAll(definitions, 0, hierarchicalPropertyDefinitions);
				hierarchicalPropertyDefinitions.Clear();
			}
			// The list is copied out and cleared, so each call returns only its own definitions.
			int n = definitions.Count;
			IlrDefinition[] defs = new IlrDefinition[n];
			definitions.CopyTo(defs, 0);
			definitions.Clear();
			defaultPackage = null;
			return defs;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrDefinition[] DispatchDefinitions(IlrDefinition[] defs)
		{
			// Flattens package definitions: each definition is kept in order, and a package
			// definition then lets its own DispatchDefinitions add its contents to v. Parse uses
			// this when package declarations are not allowed.
			ArrayList v = new ArrayList();
			int n = defs.Length;
			IlrDefinition def = null;
			for (int i = 0; i < n; i++)
			{
				def = defs[i];
				CollectionsHelper.Add(v, def);
				if (def is IlrPackageDefinition)
				{
					IlrPackageDefinition ilrPackageDefinitions = ((IlrPackageDefinition) def);
					ilrPackageDefinitions.DispatchDefinitions(this, v);
				}
			}
			int s = v.Count;
			IlrDefinition[] res = new IlrDefinition[s];
			v.CopyTo(res, 0);
			return res;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void  ExploreDefinitions(Ilr.IlrRulesetFactory factory, IlrDefinition[] defs)
		{
			ExploreDefinitions(factory, defs, null, null);
		}
		
		/// <summary> Explore all definitions, asking them to generate code for the ruleset factory
		/// factory. errors and warnings are numbers of errors and warnings in each
		/// IlrDefinition of defs explored during the second pass.
		/// </summary>
		/// <param name="factory"> the ruleset factory into which we create the rule base
		/// </param>
		/// <param name="defs"> the definitions to explore
		/// </param>
		/// <param name="errors"> the number of errors generated by exploring a IlrDefinition
		/// </param>
		/// <param name="warnings"> the number of warnings generated by exploring a IlrDefinition
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void ExploreDefinitions(Ilr.IlrRulesetFactory factory, IlrDefinition[] defs, ExplorationErrorElement errors, ExplorationErrorElement warnings)
        {
            // ruleset and the registry point at the factory only for this exploration and are
            // reset to null at the end.
            ruleset = factory;
            registry.SetRulesetFactory(factory);
            // The package hierarchy property is created or cleared before the first pass and
            // filled only after it, once every package has been explored.
            BuildPackageHierarchy(factory);
            ArrayList firstPassErrors = null;
            ArrayList secondPassErrors = null;
            ArrayList firstPassWarnings = null;
            ArrayList secondPassWarnings = null;
            if (errors != null)
            {
                firstPassErrors = errors.firstPassErrors;
                secondPassErrors = errors.secondPassErrors;
            }
            if (warnings != null)
            {
                firstPassWarnings = warnings.firstPassErrors;
                secondPassWarnings = warnings.secondPassErrors;
            }
            // Errors and warnings are counted as deltas of the reporter totals around each call: 2
            // errors before definition 3 and 5 after give ErrorElement(3, 3). Definitions that add
            // none are not recorded, and null holders disable recording.
            int l = defs.Length;
            // Init rewinds the map, and each Next before a definition moves to the line table of
            // the source it came from, so both passes see the same tables.
            if (multipleLinePositions != null)
                multipleLinePositions.Init();

            for (int i = 0; i < l; i++)
            {
                int errorCount = GetErrorCount();
                int warningCount = GetWarningCount();
                if (multipleLinePositions != null)
                    multipleLinePositions.Next();
                currentDefinition = defs[i];
                defs[i].ExploreFirstPass(this);
                currentDefinition = null;
                errorCount = GetErrorCount() - errorCount;
                if (firstPassErrors != null && errorCount != 0)
                {
                    CollectionsHelper.Add(firstPassErrors, new ErrorElement(i, errorCount));
                }
                warningCount = GetWarningCount() - warningCount;
                if (firstPassWarnings != null && warningCount != 0)
                {
                    CollectionsHelper.Add(firstPassWarnings, new ErrorElement(i, warningCount));
                }
            }
            // Every definition finishes its first pass before any definition starts its second,
            // with the package hierarchy filled in between.
            FillPackageHierarchy(factory);
            if (multipleLinePositions != null)
                multipleLinePositions.Init();

            for (int i = 0; i < l; i++)
            {
                int errorCount = GetErrorCount();
                int warningCount = GetWarningCount();
                if (multipleLinePositions != null)
                    multipleLinePositions.Next();
                currentDefinition = defs[i];
                defs[i].ExploreSecondPass(this);
                currentDefinition = null;
                errorCount = GetErrorCount() - errorCount;
                if (secondPassErrors != null && errorCount != 0)
                {
                    CollectionsHelper.Add(secondPassErrors, new ErrorElement(i, errorCount));
                }
                warningCount = GetWarningCount() - warningCount;
                if (secondPassWarnings != null && warningCount != 0)
                {
                    CollectionsHelper.Add(secondPassWarnings, new ErrorElement(i, warningCount));
                }
            }
            // Done clears linePositions after the second pass.
            if (multipleLinePositions != null)
                multipleLinePositions.Done();

            ruleset = null;
            registry.SetRulesetFactory(null);
        }
		
		/// <summary> Parse a ruleset.</summary>
		/// <param name="reader">the reader from which we read the ruleset 
		/// </param>
		/// <param name="factory">the ruleset factory into which we create the rule base
		/// </param>
		/// <returns> the ruleset
		/// </returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrRulesetFactory Parse(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory)
		{
			return Parse(reader, factory, null);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrRulesetFactory Parse(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory, ArrayList definitions)
		{
			// The definitions come straight from ParseRuleset, so any parse error stays in the
			// reporter and makes the result null.
			IlrDefinition[] defs = ParseRuleset(reader);
			Ilr.IlrRulesetFactory result = Parse(defs, factory, definitions, null, null);
			defs = null;
			return result;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrRulesetFactory Parse(IlrDefinition[] defs, Ilr.IlrRulesetFactory factory, ArrayList definitions, ExplorationErrorElement errors, ExplorationErrorElement warnings)
		{
			// The caller's list receives every definition before exploration, whether or not
			// exploration later fails.
			if (definitions != null)
			{
				for (int i = 0; i < defs.Length; i++)
				{
					CollectionsHelper.Add(definitions, defs[i]);
				}
			}
			if (factory == null)
			{
				// Without a factory, one is created for the context class named in the ruleset
				// properties or, failing that, for the parser's context class; in the first case
				// the model class is also stored under context.class in the factory properties.
				Ilr.IlrReflectClass rcc = ExtractContextClassProperty(defs);
				if (rcc == null)
				{
					factory = new Ilr.IlrRulesetFactory(contextClass);
					
					factory.allowPackageDeclaration = allowPackageDeclaration;
					factory.SetRulesetRegistry(registry);
				}
				else
				{
					factory = new Ilr.IlrRulesetFactory(rcc);
					factory.allowPackageDeclaration = allowPackageDeclaration;
					factory.SetRulesetRegistry(registry);
					System.String name_0 = "context.class";
					factory.GetProperties().Put(name_0, rcc.GetXOMClass());
				}
			}
			// The factory's default package receives the cached class finder for its name.
			GetOrSetClassFinder(factory.GetDefaultPackage());
			registry.SetRulesetFactory(factory);
			// While recording for GetAvailableVariablesAtPosition, the context value is declared
			// before exploration.
			if (locatorRegistry.IsRecording())
			{
				locatorRegistry.DeclareContextValue(factory.GetContextValue());
			}
			if (!allowPackageDeclaration)
			{
				defs = DispatchDefinitions(defs);
			}
			ExploreDefinitions(factory, defs, errors, warnings);
            hasToBeJitted = false;
            // packagesByNames must be non-null here, which holds only when defs came from a
            // ParseRuleset call after the previous Parse; the map is then dropped.
            packagesByNames.Clear();
	        packagesByNames = null;
	        
	        // Errors from parsing and from exploring count alike; any error yields null even
	        // though the factory has been filled.
	        if (reporter.GetErrorCount() != 0)
	        {
	        	return null;
	        }
	        return factory;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrRulesetFactory Parse(System.String source, Ilr.IlrRulesetFactory factory)
	    {
	    	// Line positions give the source zones real offsets for this source; they are cleared
	    	// after the parse.
	    	linePositions = ComputeLinePositions(source);
	    	Ilr.IlrRulesetFactory result = Parse(new StringReader(source), factory);
	    	linePositions = null;
	        return result;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private void SetDefaultPackageAsCurrent(Ilr.IlrRulesetFactory factory)
	    {
	    	SetCurrentPackage(factory.GetDefaultPackage());
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public void SetCurrentPackage(Ilr.IlrPackageFactory packageFactory)
	    {
	    	// Once set, imports and class lookups go through this package factory; a non-null
	    	// factory also receives its cached class finder.
	    	this.currentPackageFactory = packageFactory;
	        if (packageFactory != null)
	        {
	            GetOrSetClassFinder(currentPackageFactory);
	        }
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrValue ParseValue(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory)
	    {
	    	// The default package of factory is current while the expression is parsed and typed;
	    	// every exit path resets currentPackageFactory to null.
	    	SetDefaultPackageAsCurrent(factory);
	        IlrExpression e = ParseExpression(reader);	        
	        if (e == null)
	        {
	            currentPackageFactory = null;
	            return null;
	        }
	        ruleset = factory;
	        registry.SetRulesetFactory(factory);
	        IlrRuleExplorer re = new IlrRuleExplorer(this);
	        // A null value means typing failed; the expression then inserts its own errors into
	        // the reporter.
	        Ilr.IlrValue value = e.GetValue(re);
	        if (value == null)
	        {
	            e.InsertErrors(this);
	        }
	        ruleset = null;
	        registry.SetRulesetFactory(null);
	        currentPackageFactory = null;
	        // Any error in the reporter turns the result into null.
	        if (reporter.GetErrorCount() != 0)
	        {
	            return null;
	        }
	        return value;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrValue ParseValue(System.String source, Ilr.IlrRulesetFactory factory)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	    	// Line positions surround the inner call, which sets and clears the current package
	    	// itself.
	    	linePositions = ComputeLinePositions(source);
	    	System.IO.TextReader input = new StringReader(source);
	        Ilr.IlrValue result = ParseValue(input, factory);
	    	linePositions = null;
	    	currentPackageFactory = null;
	        return result;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrStatement[] ParseStatements(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory, Ilr.IlrVariable[] vars)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	        ArrayList l = ParseStatements(reader);
	        if (l == null)
	        {
	            currentPackageFactory = null;
	            return null;
	        }
	        ruleset = factory;
	        registry.SetRulesetFactory(factory);
	        IlrRuleExplorer re = new IlrRuleExplorer(this);
	        // The given variables are bound before exploring, so statements can refer to them;
	        // each result slot holds the statement parsed at the same index.
	        if (vars != null)
	        {
	            for (int i_0 = vars.Length, i = 0; i < i_0; i++)
	            {
	                re.AddBinding(vars[i]);
	            }
	        }
	        int n = l.Count;
	        Ilr.IlrStatement[] result = new Ilr.IlrStatement[n];
	        for (int i = 0; i < n; i++)
	        {
	            // Every parsed element is cast to IlrActionExpression; an element of another type
	            // throws InvalidCastException.
	            IlrActionExpression e = (IlrActionExpression) l[i];
	            result[i] = e.Explore(re);
	        }
	        ruleset = null;
	        registry.SetRulesetFactory(null);
	        currentPackageFactory = null;
	        if (reporter.GetErrorCount() != 0)
	        {
	            return null;
	        }
	        return result;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrStatement[] ParseStatements(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory, Ilr.IlrFunctionFactory function, Ilr.IlrVariable[] vars)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	        ArrayList l = ParseStatements(reader);
	        if (l == null)
	        {
	            currentPackageFactory = null;
	            return null;
	        }
	        ruleset = factory;
	        registry.SetRulesetFactory(factory);
	        // Same as the overload above, but the explorer is tied to function.
	        IlrRuleExplorer re = new IlrRuleExplorer(this, function);
	        if (vars != null)
	        {
                for (int i_0 = vars.Length, i = 0; i < i_0; i++)
                {
                    re.AddBinding(vars[i]);
                }
	        }
	        int n = l.Count;
	        Ilr.IlrStatement[] result = new Ilr.IlrStatement[l.Count];
	        for (int i = 0; i < n; i++)
	        {
	            IlrActionExpression e = (IlrActionExpression) l[i];
	            result[i] = e.Explore(re);
	        }
	        ruleset = null;
	        registry.SetRulesetFactory(null);
	        currentPackageFactory = null;
	        if (reporter.GetErrorCount() != 0)
	        {
	            return null;
	        }
	        return result;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public bool ParseFunctionBody(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory, Ilr.IlrFunctionFactory function)
	    {
            // Uses the function's own package rather than the factory's default package.
            SetCurrentPackage(function.GetPackage());
	        ArrayList _list = ParseStatements(reader);
	        if (_list == null) {
	            currentPackageFactory = null;
	            return false;
	        }
	        ruleset = factory;
	        registry.SetRulesetFactory(factory);
	        IlrRuleExplorer re = new IlrRuleExplorer(this, function);
	        Ilr.IlrVariable[] a = function.GetArguments();	        
	        if (a != null)
	        {
	            for (int i_0 = a.Length, i = 0; i < i_0; i++)
	            {
	                re.AddBinding(a[i]);
	            }
	        }
	        // The explorer holds the model's instance value only while the body is explored and
	        // loses it afterwards.
	        re.instanceValue = reflect.factory.INSTANCE_VALUE;
	        int listSize = _list.Count;
	        Ilr.IlrStatement[] result = new Ilr.IlrStatement[listSize];
	        for (int i = 0; i < listSize; i++) {
	            IlrActionExpression e = (IlrActionExpression) _list[i];
	            result[i] = e.Explore(re);
	        }
	        ruleset = null;
	        re.instanceValue = null;
	        registry.SetRulesetFactory(null);
	        currentPackageFactory = null;
	        // The statements are stored on the function and checked only when exploration raised
	        // no error.
	        if (reporter.GetErrorCount() == 0) {
	            function.SetStatements(result);
	            Ilr.IlrFunctionChecker fc = new Ilr.IlrFunctionChecker(function);
	            if (!fc.Check()) {
	                Ilr.IlrFunctionChecker.Error[] errors = fc.GetErrors();
	                ILOG.CoreRuleEngine.Data.IlrSourceZone zone;
	                // Checker errors are placed on a zone spanning from the first statement's
	                // begin token to the last statement's end token; an empty body gives an
	                // all-zero zone with no line table.
	                if (_list.Count == 0) {
	                    zone = new ILOG.CoreRuleEngine.Data.IlrSourceZone(0, 0, 0, 0, null);
	                } else {
	                	IlrActionExpression be = (IlrActionExpression) _list[0];
	                    IlrActionExpression ee = (IlrActionExpression) _list[_list.Count - 1];
	                    zone = MakeSourceZone(be.GetBeginToken(), ee.GetEndToken());
	                }
	                // All checker errors share one source support built from the function's name,
	                // formatted identifier and signature.
	                ILOG.CoreRuleEngine.Data.IlrFunctionSourceSupport support = new ILOG.CoreRuleEngine.Data.IlrFunctionSourceSupport("function", zone, function.GetName(), Ilr.IlrFunctionFactory.FormatIdentifier(function.GetName(), function.GetArgumentTypes()), Ilr.IlrFunctionFactory.FormatSignature(function.GetName(), function.GetArgumentTypes(), function.GetReflectReturnType()), zone);
	                for (int i = 0; i < errors.Length; i++) {
	                    IlrParserError e = new IlrParserError(zone, errors[i].GetErrorMessage(), support);
	                    reporter.InsertError(e);
	                }
	            }
	        }
	        // True only when the reporter holds no error, checker errors included.
	        return reporter.GetErrorCount() == 0;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrStatement[] ParseStatements(System.String source, Ilr.IlrRulesetFactory factory, Ilr.IlrVariable[] vars)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	    	// Same wrapper pattern as the other string overloads: compute line positions, parse
	    	// through a StringReader, then clear positions and the current package.
	    	linePositions = ComputeLinePositions(source);
	    	System.IO.TextReader input = new StringReader(source);
	        Ilr.IlrStatement[] result = ParseStatements(input, factory, vars);
	    	linePositions = null;
	    	currentPackageFactory = null;
	    	return result;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrStatement[] ParseStatements(System.String source, Ilr.IlrRulesetFactory factory, Ilr.IlrFunctionFactory function, Ilr.IlrVariable[] vars)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	    	linePositions = ComputeLinePositions(source);
	    	System.IO.TextReader input = new StringReader(source);
	    	Ilr.IlrStatement[] result = ParseStatements(input, factory, function, vars);
	    	linePositions = null;
	    	currentPackageFactory = null;
	        return result;
	    }	
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public bool ParseFunctionBody(System.String source, Ilr.IlrRulesetFactory factory, Ilr.IlrFunctionFactory function)
	    {
	    	SetCurrentPackage(function.GetPackage());
	    	linePositions = ComputeLinePositions(source);
	    	System.IO.TextReader input = new StringReader(source);
	    	bool bfb = ParseFunctionBody(input, factory, function);
	    	linePositions = null;
	    	currentPackageFactory = null;
	    	return bfb;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrTest ParseTest(System.IO.TextReader reader, Ilr.IlrRulesetFactory factory)
	    {
	    	// Same shape as ParseValue, for a test expression.
	    	SetDefaultPackageAsCurrent(factory);
	        IlrTestExpression te = ParseTestExpression(reader);
	        if (te == null)
	        {
	            currentPackageFactory = null;
	            return null;
	        }
	        ruleset = factory;
	        registry.SetRulesetFactory(factory);
			IlrRuleExplorer re = new IlrRuleExplorer(this);
            Ilr.IlrTest t = te.Explore(re);
	        ruleset = null;
	        registry.SetRulesetFactory(null);
	        currentPackageFactory = null;
	        if (reporter.GetErrorCount() != 0)
	        {
	            return null;
	        }
	        return t;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrTest ParseTest(System.String source, Ilr.IlrRulesetFactory factory)
	    {
	    	SetDefaultPackageAsCurrent(factory);
	    	linePositions = ComputeLinePositions(source);
	    	System.IO.TextReader input = new StringReader(source);
	    	Ilr.IlrTest result = ParseTest(input, factory);
	    	linePositions = null;
	    	currentPackageFactory = null;
	    	return result;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public ILOG.CoreRuleEngine.Data.IlrRuleSourceSupport ParseRuleSourceSupport(System.String source)
	    {
	    	System.IO.TextReader input = new StringReader(source);
	    	// The rule is parsed before line positions are computed, so zones made during parsing
	    	// use whatever table was set before; the table is computed only for building the
	    	// rule's source support.
	    	IlrRuleDefinition def = ParseRule(input);
	    	if (def == null)
	    	{
	    		currentPackageFactory = null;
	            return null;
	    	}
	    	linePositions = ComputeLinePositions(source);
	    	ILOG.CoreRuleEngine.Data.IlrRuleSourceSupport result = (ILOG.CoreRuleEngine.Data.IlrRuleSourceSupport) ((IlrDefinition)def).MakeBlockSupport(this);
	    	linePositions = null;
	    	return result;
	    }
	    
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public ILOG.CoreRuleEngine.Data.IlrRulesetSourceSupport ParseRulesetSourceSupport(System.String source)
	    {
	    	System.IO.TextReader input = new StringReader(source);
	        IlrDefinition[] defs = ParseRuleset(input);
	        // Block supports are built for each top-level definition only when parsing raised no
	        // error; no exploration happens here.
	        if (reporter.GetErrorCount() > 0)
	        {
                return null;
	        }
	        linePositions = ComputeLinePositions(source);
	        ILOG.CoreRuleEngine.Data.IlrRulesetSourceSupport rulesetSupport = new ILOG.CoreRuleEngine.Data.IlrRulesetSourceSupport();
	        
	        for (int i_0 = defs.Length, i = 0; i < i_0; i++)
	        {
	            ILOG.CoreRuleEngine.Data.IlrBlockSourceSupport support = defs[i].MakeBlockSupport(this);
	            rulesetSupport.AddSupport(support);
	        }
	        linePositions = null;
	        hasToBeJitted = false;
	        return rulesetSupport;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public ILOG.CoreRuleEngine.Data.IlrSourceStructure ParseSourceStructure(System.String source)
	    {
	    	System.IO.TextReader input = new StringReader(source);
	        // No line positions are computed here; the builder receives the source text itself.
	        IlrDefinition[] defs = ParseRuleset(input);
	        if (reporter.GetErrorCount() > 0)
	        {
                return null;
	        }
            IlrSourceStructureBuilder b = new IlrSourceStructureBuilder(source, this);
            for (int i_0 = defs.Length, i = 0; i < i_0; i++)
	        {
                b.ExploreDefinition(defs[i]);
	        }
            hasToBeJitted = false;
            return b.struc0;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public Ilr.IlrRulesetFactory Parse(System.String source)
	    {
	    	// With no factory, Parse creates a new one from the context class.
	    	return Parse(source, null);
	    }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetErrorCount()
        {
            return reporter.GetErrorCount();
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetWarningCount()
        {
            return reporter.GetWarningCount();
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserError[] GetErrors()
        {
            return reporter.GetErrors();
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserError[] GetWarnings()
        {
            return reporter.GetWarnings();
        }

		/// <summary> Sets errors and warnings sorted by position in the current source.</summary>
		/// <param name="ordering">sort errors or not.
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetErrorOrdering(bool ordering)
        {
        	// The reporter applies the ordering; Parse over several readers turns it off while
        	// they are read and restores it afterwards.
        	this.reporter.errorOrdering = ordering;
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetErrorOrdering()
        {
            return reporter.errorOrdering;
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetReporter()
        {
            reporter.Reset();
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintErrors(System.IO.TextWriter writer, System.String inputName)
        {
            reporter.PrintErrors(writer, inputName);
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PrintWarnings(System.IO.TextWriter writer, System.String inputName)
        {
            reporter.PrintWarnings(writer, inputName);
        }
		
		/// <summary> Ask to check if we have to check the equalsMethod() method exists
		/// in every equals method invocation (false by default)
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetCheckEqualsMethodFlag()
        {
            return checkEqualsMethodFlag;
        }
		
		/// <summary> Ask to check if we have to check the equalsMethod() method exists
		/// in every equals method invocation (false by default)
		/// </summary>
		/// <param name="flag">true if we have to check
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCheckEqualsMethodFlag(bool flag)
        {
            this.checkEqualsMethodFlag = flag;
        }
		
		/// <summary> Computes the class manager for the given package.</summary>
		/// <param name="pkgF">the package factory.
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetOrSetClassFinder(Ilr.IlrPackageFactory pkgF)
        {
            // One class finder per package name is created by classFinderFactory and cached, so
            // packages with the same name share one finder; the package factory is then attached
            // to it.
            Ilr.IlrClassFinder cf = (Ilr.IlrClassFinder) CollectionsHelper.Get(imanagers, pkgF.name);
            if (cf == null) {
                cf = this.classFinderFactory.Create(reflect, pkgF.name);
                CollectionsHelper.Put(imanagers, pkgF.name, cf);
            }
            pkgF.SetClassFinder(cf);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClassFinderFactory(ILOG.CoreRuleEngine.Factory.IlrClassFinderFactory finderFactory)
        {
            // Affects only package names whose finder is not cached yet.
            this.classFinderFactory = finderFactory;
        }

        /// <summary> Remove all the imports.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImports()
        {
            // With a current package only its imports are reset; otherwise every cached package
            // finder is forgotten and the parser-wide finder is reset.
            if (currentPackageFactory != null)
            {
                currentPackageFactory.ResetImports();
            }
            else
            {
                CollectionsHelper.Clear(imanagers);
                imanager.Reset();
            }
        }
		
		/// <summary> Import the given class.</summary>
		/// <param name="clazz">the class to import
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddImportClass(Ilr.IlrReflectClass clazz)
        {
            if (currentPackageFactory != null)
            {
                currentPackageFactory.AddImportClass(clazz);
            }
            else
            {
                imanager.AddImportedClass(clazz);
            }
        }
		
		/// <summary> Remove the import of the given class.</summary>
		/// <param name="clazz">the class to remove
		/// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveImportClass(Ilr.IlrReflectClass clazz)
        {
            if (currentPackageFactory != null)
            {
                currentPackageFactory.RemoveImportClass(clazz);
            }
            else
            {
                imanager.RemoveImportedClass(clazz);
            }
        }
		
		/// <summary> Find the class with the given name in the imports and in the loaded ilrs (not yet
		/// loaded). In this method the name is a full name, for example 'java.Lang.Math'.
		/// </summary>
		/// <param name="name">full name of the class to retrieve
		/// </param>
		/// <returns> the class or null
		/// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Ilr.IlrReflectClass FindImportClass(System.String name)
        {
            if (currentPackageFactory != null)
            {
                return currentPackageFactory.FindImportClass(name);
            }
            else
            {
                // Without a current package, the name is resolved as a full name by the
                // parser-wide finder.
                return imanager.FindUsingFullName(name);
            }
        }
		
		/// <summary> Find the class with the given name in the imports and in the loaded ilrs (not yet
		/// loaded). In this method the name is either a base name, for example 'Math'
		/// or a full name, for example 'java.Lang.Math'.
		/// </summary>
		/// <param name="name">name (base or full) of the class
		/// </param>
		/// <param name="withDot">false if name is a base name, true if name is a full name
		/// </param>
		/// <returns> the class or null
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass FindClassByName(System.String name, bool withDot)
		{
            if (currentPackageFactory != null)
            {
                return currentPackageFactory.FindClassByName(name, withDot);
            }
            else
            {
                // A dotted name is looked up as a full name only when the finder recognises its
                // package prefix; otherwise, and for every undotted name, the base-name lookup
                // runs and may throw IlrMultipleMatchException.
                if (withDot && imanager.MatchPackage(name))
                {
                    return imanager.FindUsingFullName(name);
                }
                else
                {
                    return FindUsingBaseName(name);
                }
            }
		}
		
		/// <summary> Find the class with the given name in the imports and in the loaded ilrs (not yet
		/// loaded). In this method the name is either a base name, for example 'List'
		/// or a full name, for example 'java.Util.List'.  Names must contain typeParameters
		/// </summary>
		/// <param name="name">name (base or full) of the class
		/// </param>
		/// <param name="withDot">false if name is a base name, true if name is a full name
		/// </param>
		/// <param name="typeParameters">parameter list for parameterized types
		/// </param>
		/// <returns> the class or null
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass FindClassByName(System.String name, bool withDot, ILOG.CoreRuleEngine.Bom.IlrType[] typeParameters)
		{
            if (currentPackageFactory != null)
            {
                return currentPackageFactory.FindClassByName(name, withDot, typeParameters);
            }
            else
            {
                // Same choice as the overload above, with the type parameters passed to both
                // lookups.
                if (withDot && imanager.MatchPackage(name))
                {
                    return imanager.FindUsingFullName(name, typeParameters);
                }
                else
                {
                    return FindUsingBaseName(name, typeParameters);
                }
            }

		}
		
        /// <summary> Find the class with the given name. The name is a base name, for example
        /// 'Math'.
        /// </summary>
        /// <param name="name">base name of the class
        /// </param>
        /// <returns>the class or null
        /// </returns>
        /// <exception cref="IlrMultipleMatchException">if more than one class match
        /// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass FindUsingBaseName(System.String name)
		{
            if (currentPackageFactory != null)
            {
                return currentPackageFactory.FindUsingBaseName(name);
            }
		    // other[0] is cleared first so a candidate left by an earlier call is not read as a
		    // second match. One match is returned, two matches throw IlrMultipleMatchException
		    // naming both fully qualified names, and no match returns null.
		    other[0] = null;
		    Ilr.IlrReflectClass firstChoice = imanager.FindUsingBaseName(name, other);		    
		    if (firstChoice == null) {
		        return null;
		    }
		    if (other[0] == null) {
		        return firstChoice;
		    }
		    String[] names = new String[] {((ILOG.CoreRuleEngine.Bom.IlrModelElement)firstChoice).GetFullyQualifiedName(), ((ILOG.CoreRuleEngine.Bom.IlrModelElement)other[0]).GetFullyQualifiedName()};
		    throw new IlrMultipleMatchException(name, names);
		}
		 
        /// <summary> Find the class with the given name. The name is a base name, for
        /// example 'Math'. This name must have the types as parameter.
        /// </summary>
        /// <param name="name">base name of the class
        /// </param>
        /// <param name="typeParameters">list of types to use to parameterize the type with the name
        /// </param>
        /// <returns>the class or null
        /// </returns>
        /// <exception cref="IlrMultipleMatchException">if more than one class match
        /// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Ilr.IlrReflectClass FindUsingBaseName(System.String name, ILOG.CoreRuleEngine.Bom.IlrType[] typeParameters)
		{
            if (currentPackageFactory != null)
            {
                return currentPackageFactory.FindUsingBaseName(name, typeParameters);
            }
		    // Same three outcomes as the overload above, with the type parameters passed to the
		    // finder.
		    other[0] = null;
		    Ilr.IlrReflectClass firstChoice = imanager.FindUsingBaseName(name, other, typeParameters);
		    if (firstChoice == null) {
		        return null;
		    }
		    if (other[0] == null) {
		        return firstChoice;
		    }
		    String[] names = new String[] {((ILOG.CoreRuleEngine.Bom.IlrModelElement)firstChoice).GetFullyQualifiedName(), ((ILOG.CoreRuleEngine.Bom.IlrModelElement)other[0]).GetFullyQualifiedName()};
            throw new IlrMultipleMatchException(name, names);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Deprecate(Token feature)
		{
			Deprecate(feature, null);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Deprecate(Token feature, System.String newSyntax)
		{
			// The token's image serves as the feature name.
			Deprecate(feature, feature.image, newSyntax);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Deprecate(Token feature, System.String name, System.String newSyntax)
		{
			// Warnings are emitted only while deprecationWarnings is on; message 1 names the
			// feature, message 2 also names the replacement syntax.
			if (deprecationWarnings)
			{
				System.String msg = (newSyntax == null) ? Message.Format("messages.Deprecation.1", name) : Message.Format("messages.Deprecation.2", name, newSyntax);
				reporter.InsertWarning(this, feature, msg);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  Deprecate(Token beginFeature, Token endFeature, System.String name, System.String newSyntax)
		{
			if (deprecationWarnings)
			{
				System.String msg = (newSyntax == null) ? Message.Format("messages.Deprecation.1", name) : Message.Format("messages.Deprecation.2", name, newSyntax);
				reporter.InsertWarning(this, beginFeature, endFeature, msg);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndDefinition()
		{
			// The finished definition becomes previousDefinition, so EndPreviousDefinition can
			// later record the token that ends it.
			previousDefinition = currentDefinition;
			currentDefinition = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndPreviousDefinition(Token last)
		{
			// Does nothing before the first definition has ended.
			if (previousDefinition != null)
			{
				previousDefinition.lastTokenRead = last;
			}
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Ilr.IlrRulesetRegistry GetRulesetRegistry()
        {
            return registry;
        }
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetAvailableVariablesAtPosition(System.String source, Ilr.IlrRulesetFactory factory, int pos)
		{
			// Recording runs through a full Parse of source; if Parse returns null because of
			// errors, the given factory is used for the query. Recording stops and the registry is
			// released before returning.
			locatorRegistry.RecordDeclarations();
			Ilr.IlrRulesetFactory f_ = Parse(source, factory);
			Ilr.IlrRulesetFactory newFactory = ((f_ != null) ? f_ : factory);
			registry.SetRulesetFactory(newFactory);
			ArrayList result = locatorRegistry.GetAvailableVariablesAtPosition(pos);
			locatorRegistry.StopDeclarationRecording();
			registry.SetRulesetFactory(null);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void DeclareDefaultPackage()
		{
			// This hook and every locator hook below it are no-ops unless the locator registry is
			// recording.
			if (!locatorRegistry.IsRecording())
				return;
			locatorRegistry.DeclareDefaultPackage();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetDefaultPackageFactory(Ilr.IlrPackageFactory pckFactory)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.SetDefaultPackageFactory(pckFactory);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclarePackage(Ilr.IlrPackageFactory pkg, System.String name, Token et1, Token et2, Token bt1, Token bt2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			// Block hooks skip a declaration whose bt1 token is null, and so record nothing for
			// it.
			if (bt1 == null)
				return ;
			locatorRegistry.DeclarePackage(pkg, name, MakeSourceZone(et1, et2), MakeSourceZone(bt1, bt2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclarePackageExploration(System.String name)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclarePackageExploration(name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndPackage()
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.EndPackage();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareSetup(Token et1, Token et2, Token bt1, Token bt2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (bt1 == null)
				return ;
			locatorRegistry.DeclareSetup(MakeSourceZone(et1, et2), MakeSourceZone(bt1, bt2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareSetupExploration()
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareSetupExploration();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareRule(System.String name, Token et1, Token et2, Token bt1, Token bt2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (bt1 == null)
				return ;
			locatorRegistry.DeclareRule(name, MakeSourceZone(et1, et2), MakeSourceZone(bt1, bt2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareRuleExploration(System.String name)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareRuleExploration(name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareRulePriorityBlock(Token t1, Token t2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (t1 == null)
				return ;
			locatorRegistry.DeclareRulePriorityBlock(MakeSourceZone(t1, t2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareRuleCodeBlock(Token keyword, Token t1, Token t2, int kind, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (t1 == null)
				return ;
			locatorRegistry.DeclareRuleCodeBlock(keyword, MakeSourceZone(t1, t2), kind, closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareRuleCodeBlockExploration(int kind)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareRuleCodeBlockExploration(kind);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareFunction(System.String name, Token et1, Token et2, Token bt1, Token bt2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			// Functions also need a non-null et1 before anything is recorded.
			if (et1 == null)
				return ;
			if (bt1 == null)
				return ;
			locatorRegistry.DeclareFunction(name, MakeSourceZone(et1, et2), MakeSourceZone(bt1, bt2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareFunctionExploration(System.String name)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareFunctionExploration(name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareParameter(Ilr.IlrVariable arg, Token t1, Token t2)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareParameter(arg, MakeSourceZone(t1, t2));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareTask(System.String name, Token et1, Token et2, Token bt1, Token bt2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (bt1 == null)
				return ;
			locatorRegistry.DeclareTask(name, MakeSourceZone(et1, et2), MakeSourceZone(bt1, bt2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareTaskExploration(System.String name)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareTaskExploration(name);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareCodeBlock(Token t1, Token t2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (t1 == null)
				return ;
			locatorRegistry.DeclareCodeBlock(MakeSourceZone(t1, t2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndCodeBlock()
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.EndCodeBlock();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareForBlock(Token t1, Token t2, bool closed)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			if (t1 == null)
				return ;
			locatorRegistry.DeclareForBlock(MakeSourceZone(t1, t2), closed);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareForStatements()
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareForStatements();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareBinding(Ilr.IlrVariableElement arg, Token t1)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			// A binding given one token gets a zone covering just that token.
			locatorRegistry.DeclareBinding(arg, MakeSourceZone(t1));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareBinding(Ilr.IlrVariableElement arg, Token t1, Token t2)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareBinding(arg, MakeSourceZone(t1, t2));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareContextValue(Ilr.IlrContextValue ctxValue)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareContextValue(ctxValue);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareInstanceValue(Ilr.IlrInstanceValue instValue)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareInstanceValue(instValue);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareObjectValue(Ilr.IlrValue objectValue)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareObjectValue(objectValue);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  DeclareTimeValue(Ilr.IlrValue timeValue)
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.DeclareTimeValue(timeValue);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  EndElement()
		{
			if (!locatorRegistry.IsRecording())
				return ;
			locatorRegistry.EndElement();
		}
		
		/// <summary> Return the list of all ranges that all definition have in source.
		/// The definition indicates the keyword, the parenthesis and the block in the ruleset.
		/// </summary>
		/// <param name="source">the ruleset source
		/// </param>
		/// <returns> the array of ranges corresponding to each definition. It also includes inner
		/// definitions like package definition, task and rule definition in a package definition.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Data.IlrSourceZone[] GetSourceZones(System.String source)
		{
			// Unlike most string methods, linePositions is left holding this source's table on
			// return. Non-package definitions contribute their own zone; a package definition
			// contributes its zones only when it is not empty.
			this.linePositions = ComputeLinePositions(source);
	        IlrDefinition[] defs = ParseRuleset(new StringReader(source));
	        int n = defs.Length;
	        IList l = new ArrayList();
	        for (int i = 0; i < n; i++)
	        {
	            if (!(defs[i] is IlrPackageDefinition)) {
	                CollectionsHelper.Add(l, defs[i].GetDefinitionZone(this));
	            } else {
	                IlrPackageDefinition pd = (IlrPackageDefinition) defs[i];
	            	if (!pd.empty) {
	                    CollectionsHelper.Add(l, pd.GetDefinitionZone(this));
		                IList lpd = pd.GetDefinitionZones(this);
		                CollectionsHelper.AddAll(lpd, l);
	            	}
	            }
	        }
	        int s = l.Count;
	        ILOG.CoreRuleEngine.Data.IlrSourceZone[] result = new ILOG.CoreRuleEngine.Data.IlrSourceZone[s];
	        CollectionsHelper.ToArray(l, result);
	        return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Data.IlrSourceZone[] GetCommentZones(System.String source)
		{
			// Every definition contributes its comment zone, package definitions included even
			// when empty, and package definitions also supply the zones from GetCommentZones.
			this.linePositions = ComputeLinePositions(source);
	        IlrDefinition[] defs = ParseRuleset(new StringReader(source));
	        int n = defs.Length;
	        IList l = new ArrayList();
	        for (int i = 0; i < n; i++)
	        {
	            if (!(defs[i] is IlrPackageDefinition)) {
	                CollectionsHelper.Add(l, defs[i].GetCommentZone(this));
	            } else {
	                CollectionsHelper.Add(l, defs[i].GetCommentZone(this));
	                IlrPackageDefinition pd = (IlrPackageDefinition) defs[i];
	                IList lpd = pd.GetCommentZones(this);
	                CollectionsHelper.AddAll(lpd, l);
	            }
	        }
	        int s = l.Count;
	        ILOG.CoreRuleEngine.Data.IlrSourceZone[] result = new ILOG.CoreRuleEngine.Data.IlrSourceZone[s];
	        CollectionsHelper.ToArray(l, result);
	        return result;
	    }
	
	    /// <summary> Adds the definition given as parameter in the list of hierarchical 
	    /// properties of ruleset. 
	    /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
	    internal void AddHierarchicalProperty(IlrHierarchicalPropertyDefinition def)
	    {
	    	// Kept until the end of ParseRuleset, which places them at the front of the result.
	    	CollectionsHelper.Add(hierarchicalPropertyDefinitions, def);
	    }
	    
	    /// <summary> Sets propertyTypingDefinitions that indicates the name and 
	    /// type of each tagged property of the ruleset.
	    /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
	    internal void SetPropertyTypingDefinition(IlrPropertyTypingDefinition def)
	    {
	    	// A later call replaces the earlier one; only one typing definition goes into the
	    	// result.
	    	propertyTypingDefinition = def;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
        public void BuildPackageHierarchy(Ilr.IlrRulesetFactory factory)
	    {
	    	System.String pkgPropertyName = "ilog.rules.PackageHierarchy";
	    	System.String pkgTagName = "ilog.rules.package";
	    	// Makes sure the factory has the package-hierarchy property and that the package tag
	    	// is declared for it, creating the property typing factory if missing.
	    	Ilr.IlrHierarchicalProperty pkgProperty = factory.GetHierarchicalProperty(pkgPropertyName);
	    	if (pkgProperty == null) {
	    		pkgProperty = new Ilr.IlrHierarchicalProperty(pkgPropertyName);
	    		factory.DeclareHierarchicalProperty(pkgProperty);
	    		Ilr.IlrPropertyTypingFactory typing = factory.GetPropertyDeclaration();
	    		if (typing == null) {
	    			typing = new Ilr.IlrPropertyTypingFactory(reflect);
	    			factory.SetPropertyDeclaration(typing);
	    		}
	    		bool containsTag = typing.Contains(pkgTagName);
	    		if (!containsTag)
	    			typing.AddPropertyDeclaration(pkgProperty, pkgTagName);
	    	} else {
	    		// An existing property is cleared, so a second exploration of the same factory
	    		// starts from an empty hierarchy.
	    		pkgProperty.Clear();
	    	}
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public void FillPackageHierarchy(Ilr.IlrRulesetFactory factory)
	    {
	    	// Inserts every non-default package by increasing number of dots under a freshly
	    	// created root, then closes the property.
	    	System.Collections.ICollection sortedPkgList = SortPackagesByNames(factory);
	    	Ilr.IlrHierarchicalProperty pkgProperty = factory.GetHierarchicalProperty("ilog.rules.PackageHierarchy");
	    	pkgProperty.CreateRoot(""); // The global root package.
	    	InsertPackagesInHierarchy(factory, pkgProperty, sortedPkgList);
	    	pkgProperty.Close();
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    private System.Collections.ICollection SortPackagesByNames(Ilr.IlrRulesetFactory factory)
	    {
	        Ilr.IlrPackageFactory[] pkgs = factory.GetPackages();
	        
	        // Groups package names by their count of dots in a SortedList, so values come out in
	        // ascending depth: "a" and "b" (0 dots) before "a.b" (1) before "a.b.c" (2). Inside a
	        // group names keep the order of factory.GetPackages().
	        int length = pkgs.Length;
	        SortedList res = new SortedList();
	        
	        for (int i = 0; i < length; i++) {
                Ilr.IlrPackageFactory pkgF = pkgs[i];
                if (!pkgF.IsDefaultPackage()) {
                    System.String pkgName = pkgF.name;
                    int nbPoints = 0;
                    int idx = pkgName.IndexOf('.');
                    while (idx != -1)
                    {
                        nbPoints++;
                        idx = pkgName.IndexOf('.', idx+1);
                    }
                    // The boxed key is an int, which SortedList compares numerically.
                    Nullable<int> key = nbPoints;
                    ArrayList newComparablePkgs = (ArrayList) res[key];
                    if (newComparablePkgs == null) {
                        newComparablePkgs = new ArrayList();
                        CollectionsHelper.Put(res, key, newComparablePkgs);
                    }
                    CollectionsHelper.Add(newComparablePkgs, pkgName);
                }
            }
	        return res.Values;
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
        private void InsertPackagesInHierarchy(Ilr.IlrRulesetFactory factory, Ilr.IlrHierarchicalProperty pkgProperty, System.Collections.ICollection sortedPackages)
	    {
	    	ILOG.J2CsMapping.Collections.IIterator iter = new ILOG.J2CsMapping.Collections.IteratorAdapter(sortedPackages.GetEnumerator());
            Ilr.IlrHierarchicalPropertyNode root = pkgProperty.GetRoot();
            while (iter.HasNext()) {
                ArrayList pkgNames = (ArrayList) iter.Next();
                int l = pkgNames.Count;
                for (int j = 0; j < l; j++) {
                    String pkgName = (String) pkgNames[j];
                    // A name that already has a node is skipped; shallower names are processed
                    // first, so an ancestor is handled before its descendants.
                    Ilr.IlrHierarchicalPropertyNode node = pkgProperty.GetUniqueNode(pkgName);
                    if (node == null) {
                        node = new Ilr.IlrHierarchicalPropertyNode(pkgName, pkgProperty);
                        String name = pkgName;
                        // The parent is the nearest ancestor with a node, found by trimming the
                        // last dotted segment: for "a.b.c" with only "a" present, "a.b" is tried,
                        // then "a" matches.
                        int p = name.LastIndexOf('.');
                        Ilr.IlrHierarchicalPropertyNode parent = null;
                        while (parent == null && p != -1) {
                            name = name.Substring(0, p);
                            parent = pkgProperty.GetUniqueNode(name);
                            p = name.LastIndexOf('.');
                        }
                        // A name with no ancestor node, such as a single-segment name, hangs under
                        // the root.
                        if (parent == null) {
                            parent = root;
                        }
                        parent.AddChild(node);
                    }
                }
            }
	    }
	    
	    [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTasksetDefinition CreateTasksetDefinition(IlrPackageDefinition pkgDef)
		{
			// The package definition creates the taskset definition, which then goes to the
			// current package or the top-level list.
			IlrTasksetDefinition def = pkgDef.CreateTasksetDefinition();
			AddDefinitionToCurrentPackage(def);
			return def;
		}
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageDefinition CreatePackageDefinition(Token keyword, IlrSimpleTypeExpression pkgName, Token open)
        {
            // An explicit package definition goes to the top-level list and is indexed by name in
            // packagesByNames.
            IlrPackageDefinition pkgDef = new IlrPackageDefinition(keyword, pkgName, open);
            AddDefinition(pkgDef);
            AddPackage(pkgDef);
            return pkgDef;
        }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetToDefaultPackage()
        {
	    	currentPackage = defaultPackage;
        }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CreateDefaultPackage()
        {
	    	// The implicit default package has an empty name and becomes currentPackage, so
	    	// AddDefinitionToCurrentPackage routes to it until currentPackage changes; the locator
	    	// registry is told when recording.
	    	defaultPackage = new IlrPackageDefinition("", true);
	        AddDefinition(defaultPackage);
	        AddPackage(defaultPackage);
	        SetToDefaultPackage();
	        this.DeclareDefaultPackage();
        }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddPackage(IlrPackageDefinition pkgDef)
        {
            // A name maps to a list so repeated declarations of one package are all kept.
            ArrayList pkgs = (ArrayList) CollectionsHelper.Get(packagesByNames, pkgDef.name);
            if (pkgs == null) {
                pkgs = new ArrayList();
                CollectionsHelper.Put(packagesByNames, pkgDef.name, pkgs);
            }
            CollectionsHelper.Add(pkgs, pkgDef);
        }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList GetPackageDefinitions(System.String pkgName)
        {
            // Returns null for a name never declared during the current parse.
            return (IList) CollectionsHelper.Get(packagesByNames, pkgName);
        }
	    
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitPackages()
        {
            // Called at the start of each ParseRuleset, so each parse gets a fresh name index and
            // default package.
            packagesByNames = new Hashtable();
            CreateDefaultPackage();
        }
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  NameWithDotErrorMessage(System.String name, System.String kind, Token token, ILOG.CoreRuleEngine.Data.IlrSourceSupport support)
		{
			// Reports a formatted error built from name and kind at the token's zone, with the
			// given source support.
			ILOG.CoreRuleEngine.Data.IlrSourceZone z = MakeSourceZone(token);
			System.String msg = Message.Format("messages.Misc.11", name, kind);
			IlrParserError err = new IlrParserError(z, msg, support);
			reporter.InsertError(err);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object GetProperty(int index, object def)
		{
			// Lookup order: cached slot, then the current ruleset's properties, then the reflect
			// resources with def as fallback; the result is cached for the rest of the parse. A
			// null result stays uncached and is looked up again next time, and ruleset must be
			// set.
			object val_ = properties[index];
			if (val_ == null)
			{
				System.String name = PROPERTY_NAMES[index];
				val_ = ruleset.GetProperties().Get(name, null);
				if (val_ == null)
				{
					val_ = reflect.GetResources().Get(name, def);
				}
				properties[index] = val_;
			}
			return val_;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool GetBooleanProperty(int index, bool def)
		{
			// The default is boxed and the value unboxed as bool; a property value of another type
			// throws InvalidCastException.
			object val_ = GetProperty(index, (def == true) ? true : false);
			return (System.Boolean) val_;
		}
		
		/// <summary> Parse multiple rulesets.</summary>
		/// <param name="readers">the readers from which we read the ruleset
		/// </param>
		/// <param name="factory">the ruleset factory into which we create the rule base
		/// </param>
		/// <returns> the ruleset
		/// </returns>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Ilr.IlrRulesetFactory Parse(System.IO.TextReader[] readers, Ilr.IlrRulesetFactory factory)
		{
			// All readers are parsed with incrementalParsing on and error ordering off, after one
			// reporter reset, so errors from every source build up together; the previous flag
			// values are restored at the end.
			bool oldIncrementalParsing = this.incrementalParsing;
        	this.incrementalParsing = true;
			int n = readers.Length;
			IList v = new ArrayList();
			bool oldOrdering = GetErrorOrdering();
			SetErrorOrdering(false);
			ResetReporter();
            
        	for (int i=0; i < n; i++) {
        		IlrDefinition[] defs = ParseRuleset(readers[i]);
            	CollectionsHelper.AddAll(ILOG.J2CsMapping.Collections.Arrays.AsList(defs), v);
			}
            int m = v.Count;
			IlrDefinition[] defs_0 = new IlrDefinition[m];
            CollectionsHelper.ToArray(v, defs_0);
            CollectionsHelper.Clear(v);
            v = null;
            // The definitions of all readers are explored together as one ruleset.
            Ilr.IlrRulesetFactory result = Parse(defs_0, factory, null, null, null);
            defs_0 = null;
            SetErrorOrdering(oldOrdering);
            this.incrementalParsing = oldIncrementalParsing;
            return result;
        }

		/// <summary>
		/// Records how many errors or warnings exploring the definition at definitionIndex produced
		/// in one pass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ErrorElement
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int definitionIndex;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int nbErrors;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ErrorElement(int index, int count)
			{
				definitionIndex = index;
				nbErrors = count;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetNbErrors()
			{
				return nbErrors;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetDefinitionIndex()
			{
				return definitionIndex;
			}
		}

		/// <summary>
		/// Holds the per-pass ErrorElement lists; ExploreDefinitions also uses this type for
		/// warnings, and then the lists hold warning counts despite their names.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ExplorationErrorElement
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ArrayList firstPassErrors;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ArrayList secondPassErrors;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public ExplorationErrorElement()
			{
				secondPassErrors = new ArrayList();
				firstPassErrors = new ArrayList();
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public ArrayList GetFirstPassErrors()
			{
				return firstPassErrors;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public ArrayList GetSecondPassErrors()
			{
				return secondPassErrors;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Reset()
			{
				CollectionsHelper.Clear(firstPassErrors);
				CollectionsHelper.Clear(secondPassErrors);
			}
		}

		/// <summary>
		/// Maps consecutive definitions to the line table of the source they came from:
		/// definitionCounts[k] definitions in a row use linePositions[k].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class LinePositionsMap
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrRulesetParser owner;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int size;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int index1;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int[] definitionCounts;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int[][] linePositions;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int currentCount;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int index2;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public LinePositionsMap(IlrRulesetParser owner, int size)
			{
				this.owner = owner;
				this.size = size;
				definitionCounts = new int[size];
				linePositions = new int[size][];
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void AddLinePositions(int definitionCount, int[] lines)
			{
				// Entries are filled in order, one per source, with index1 as the write slot.
				definitionCounts[index1] = definitionCount;
				linePositions[index1] = lines;
				index1++;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void Init()
			{
				// Rewinds for a pass; index1 = -1 lets the first Next move to source 0.
				index1 = -1;
				index2 = 0;
				currentCount = 0;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void Next()
			{
				// Moves to the next source when the current one is used up, skipping sources with
				// zero definitions. With counts { 2, 1 }: the first call loads source 0 and sets
				// index2 to 1, the second sets it to 2, the third loads source 1. Past the last
				// source it returns and the last table stays in place.
				while (index2 == currentCount)
				{
					index1++;
					if (index1 >= size)
						return;
					index2 = 0;
					currentCount = definitionCounts[index1];
					owner.SetLinePositions(linePositions[index1]);
				}
				index2++;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void Done()
			{
				// Clears the owner's linePositions once a pass series ends.
				owner.ResetLinePositions();
			}
		}
    }
}
