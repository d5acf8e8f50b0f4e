/*
 * Records, during parsing, the source intervals of packages, setup, rules, functions, tasks,
 * nested code blocks and bound variables, then reports which variables are visible at a character
 * position. The parser calls the registry's Declare methods, which pass the call to the current
 * LocatedPackage. Packages, their elements and code blocks sit in SortedLists keyed by Interval
 * under IntervalComparator. An element or block with no known end reaches MAX_POSITION until a
 * later declaration closes it. Exploration methods reselect, by name, an element already recorded.
 * GetAvailableVariablesAtPosition descends to the innermost block holding the position, gathers
 * variables outward, then clears the recorded state.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using System;
	using System.Collections;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using IlrContextValue = ILOG.CoreRuleEngine.Factory.IlrContextValue;
	using IlrInstanceValue = ILOG.CoreRuleEngine.Factory.IlrInstanceValue;
	using IlrLocatedVariable = ILOG.CoreRuleEngine.Factory.IlrLocatedVariable;
	using IlrModelElement = ILOG.CoreRuleEngine.Bom.IlrModelElement;
	using IlrPackageFactory = ILOG.CoreRuleEngine.Factory.IlrPackageFactory;
	using IlrSourceZone = ILOG.CoreRuleEngine.Data.IlrSourceZone;
	using IlrSecureUtil = ILOG.CoreRuleEngine.Util.IlrSecureUtil;
	using IlrValue = ILOG.CoreRuleEngine.Factory.IlrValue;
	using IlrVariable = ILOG.CoreRuleEngine.Factory.IlrVariable;
	using IlrVariableElement = ILOG.CoreRuleEngine.Factory.IlrVariableElement;
	
	/// <summary> Encapsulates the logic to locate ruleset elements in the source. This class focuses only
	/// on rulesets and rule elements (rule, task, function) as well as code blocks, executable statements,
	/// variables etc.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRulesetLocatorRegistry
	{
		/// <summary>
		/// Handed to every LocatedPackage created here; a package uses it to turn a keyword token
		/// into a source zone when a rule code block begins.
		/// </summary>
		private IlrRulesetParser parser;
		
		/// <summary> Package current located</summary>
		private LocatedPackage currentPackage;
		
		/// <summary> keyed by LocatedRulesetElement</summary>
		private SortedList packageElements;
		
		/// <summary> Located packages registry keyed by their name</summary>
		private Hashtable packages;
		
		/// <summary> Default package (should always exist after recording is done).</summary>
		private LocatedPackage defaultPackage;

		/// <summary> tells whether the registry should record its elements or not </summary>
		private bool record;
		
		/// <summary> Context object value</summary>
		private IlrContextValue contextValue;
		
		/// <since> 2.0</since>
		internal static int DEBUG_LEVEL = 0;
		/// <summary>
		/// End given to elements and blocks declared without a known end, so they cover every later
		/// position until Close replaces it with the start of whatever follows.
		/// </summary>
		internal static int MAX_POSITION = System.Int32.MaxValue;
		
		/// <since> 2.0</since>
		internal IlrRulesetLocatorRegistry(IlrRulesetParser parser_0)
		{
			// Queries return an empty list until RecordDeclarations turns this on.
			this.record = false;
			
			// Maps package intervals to LocatedPackage objects. Under IntervalComparator
			// overlapping intervals count as one key, so a one-point Interval finds a package
			// whose interval covers that point.
			packageElements = new SortedList(new IlrRulesetLocatorRegistry.IntervalComparator());
			parser = parser_0;
		}
		
		/// <since> 2.0</since>
		public void  RecordDeclarations()
		{
			// Starts recording and sets DEBUG_LEVEL from the LocatorRegistryDebugLevel system
			// property. DEBUG_LEVEL is static, so the setting is shared by every registry and
			// every nested class. Without the property the level goes back to 0.
			this.record = true;
			System.String sDebugLevel = IlrSecureUtil.GetSystemProperty("LocatorRegistryDebugLevel");
			if (sDebugLevel != null)
			{
				// Int32.Parse throws FormatException when the property is not an integer, and
				// recording is already switched on by then.
				IlrRulesetLocatorRegistry.DEBUG_LEVEL = new System.Nullable<int>(System.Int32.Parse(sDebugLevel)).Value;
			}
			else
			{
				IlrRulesetLocatorRegistry.DEBUG_LEVEL = 0;
			}
		}
		
		/// <since> 2.0</since>
		public void  StopDeclarationRecording()
		{
			// With recording off a query returns an empty list, though its finally block still
			// clears the recorded packages.
			this.record = false;
		}
		
		/// <since> 2.0</since>
		internal bool IsRecording()
		{
			return record;
		}
		
		/// <since> 2.0</since>
		internal void  InsertInTree(LocatedPackage pkg)
		{
			if (DEBUG_LEVEL > 2)
			{
				System.Console.Out.WriteLine("Inserting in package tree " + pkg.name);
			}
			// The key is the package's own Interval object. Because the comparator treats
			// overlapping intervals as equal, a package overlapping one already stored shares its
			// key.
			Collections.Put(packageElements, pkg.position, pkg);
		}
		
		/// <since> 2.0</since>
		internal void  EndElement()
		{
			// Ends the current package's element, leaving that package with no current element or
			// block; throws when no package has been selected.
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.EndElement();
		}
		
		/// <since> 2.0</since>
		internal void  DeclareDefaultPackage()
		{
			if (DEBUG_LEVEL > 1)
			{
				System.Console.Out.WriteLine("Declaration of default package");
			}
			// The default package has no factory and no zone, and stays open, so its root code
			// block starts with no position until UpdatePosition or a binding gives it one. It is
			// kept in packages but never inserted into packageElements, so position lookups reach
			// it only through the fallback in GetAvailableVariablesAtPosition.
			defaultPackage = new LocatedPackage(this.parser, null, "" , null, false);
			if (packages == null)
				packages = new Hashtable();
			Collections.Put(packages, "" , defaultPackage);
		}
		
		/// <since> 2.0</since>
		internal void  SetDefaultPackageFactory(IlrPackageFactory pckFactory)
		{
			// Must follow DeclareDefaultPackage, which creates defaultPackage; a query that
			// reaches the default package reads this factory in GetImportedVariables.
			defaultPackage.SetPackageFactory(pckFactory);
		}
		
		/// <since> 2.0</since>
		internal void  DeclarePackage(IlrPackageFactory pkgF, System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
		{
			if (DEBUG_LEVEL > 1)
			{
				System.Console.Out.WriteLine("Declaration of new package " + name_0);
			}
			// A named package is bounded by eltZone or left open to MAX_POSITION, as closed_1
			// says; blockZone is not used here.
			LocatedPackage pkg = new LocatedPackage(this.parser, pkgF, name_0, eltZone, closed_1);
			// A previous named package ends where the new one begins, unless it is already closed;
			// the default package is never closed this way.
			if (currentPackage != null && currentPackage != defaultPackage)
				currentPackage.Close(pkg);
			currentPackage = pkg;
			// Besides the position tree, the package is registered by name so
			// DeclarePackageExploration can reselect it later.
			InsertInTree(pkg);
			if (DEBUG_LEVEL > 1)
			{
				System.Console.Out.WriteLine("Package eElement creation " + pkg.name + " at position " + pkg.position);
			}
			if (packages == null) packages = new Hashtable();
			Collections.Put(packages, name_0, pkg);
		}
		
		/// <since> 2.0</since>
		internal void  DeclarePackageExploration(System.String name_0)
		{
			// Reselects a package recorded earlier; an unknown name raises
			// InconsistentRulesetException instead of creating a package.
			LocatedPackage pkg = (LocatedPackage) packages[name_0];
			if (pkg == null)
				throw new InconsistentRulesetException("Unknown package " + name_0);
			currentPackage = pkg;
		}
		
		/// <since> 2.0</since>
		internal void  EndPackage()
		{
			// Falls back to the default package rather than null, so SetPackageAsCurrentIfNeeded
			// will not switch packages afterwards.
			currentPackage = defaultPackage;
		}
		
		/// <since> 2.0</since>
		internal void  SetPackageAsCurrentIfNeeded(LocatedPackage pkg)
		{
			// Acts only when no package is current, which is the case at the start and after
			// Clear.
			if (currentPackage == null)
			{
				currentPackage = pkg;
				// The package's root block also becomes the current block, so later bindings and
				// nested blocks have a target.
				currentPackage.currentBlock = currentPackage.block;
			}
		}
		
		/// <since> 2.0</since>
		internal void  DeclareSetup(IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_0)
		{
			// Setup, rule, function, task, priority, binding and value declarations made outside
			// any package go to the default package through this call. The exploration, code block
			// and for methods throw instead when no package is current.
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareSetup(eltZone, blockZone, closed_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareSetupExploration()
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareSetupExploration();
		}
		
		/// <since> 2.0</since>
		internal void  DeclareRule(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareRule(name_0, eltZone, blockZone, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareRuleExploration(System.String name_0)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareRuleExploration(name_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareRulePriorityBlock(IlrSourceZone zone_0, bool closed_1)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareRulePriorityBlock(zone_0, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareRuleCodeBlock(Token keyword, IlrSourceZone zone_0, int kind, bool closed_1)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareRuleCodeBlock(keyword, zone_0, kind, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareRuleCodeBlockExploration(int kind)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareRuleCodeBlockExploration(kind);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareFunction(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareFunction(name_0, eltZone, blockZone, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareFunctionExploration(System.String name_0)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareFunctionExploration(name_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareParameter(IlrVariable arg, IlrSourceZone zone_0)
		{
			// Unlike the other declarations, this selects the default package without making its
			// root block current. The package ignores the parameter unless a function is its
			// current element.
			if (currentPackage == null)
				currentPackage = defaultPackage;
			currentPackage.DeclareParameter(arg, zone_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareTask(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareTask(name_0, eltZone, blockZone, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareTaskExploration(System.String name_0)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareTaskExploration(name_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareCodeBlock(IlrSourceZone zone_0, bool closed_1)
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareCodeBlock(zone_0, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  EndCodeBlock()
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.EndCodeBlock();
		}
		
		/// <since> 2.0</since>
		internal void  DeclareForBlock(IlrSourceZone zone_0, bool closed_1)
		{
			
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareForBlock(zone_0, closed_1);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareForStatements()
		{
			if (currentPackage == null)
				throw new InconsistentRulesetException("Unknown current package");
			currentPackage.DeclareForStatements();
		}
		
		/// <since> 2.0</since>
		internal void  DeclareBinding(IlrVariableElement arg, IlrSourceZone zone_0)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareBinding(arg, zone_0);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareContextValue(IlrContextValue ctxValue)
		{
			// Stored on the registry rather than on a package; a query appends it after all
			// package variables.
			this.contextValue = ctxValue;
		}
		
		/// <since> 2.0</since>
		internal void  DeclareInstanceValue(IlrInstanceValue instValue)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareInstanceValue(instValue);
		}
		
		/// <since> 2.0</since>
		internal void  DeclareObjectValue(IlrValue objectValue_0)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareObjectValue(objectValue_0);
		}

		/// <since> 2.0</since>
		internal void  DeclareTimeValue(IlrValue timeValue_0)
		{
			SetPackageAsCurrentIfNeeded(defaultPackage);
			currentPackage.DeclareTimeValue(timeValue_0);
		}
		/// <summary> </summary>
		/// <since> 2.0</since>
		private LocatedPackage GetPackageAtPos(int pos)
		{
			// Null when no named package interval covers pos; the default package is never in this
			// tree.
			LocatedPackage pack = (LocatedPackage) packageElements[new Interval(pos)];
			return pack;
		}
		
		/// <since> 2.0</since>
		public ArrayList GetAvailableVariablesAtPosition(int pos)
		{
			// returns an empty list if no record even if not cleared (e.g. when an error occurs)
			try
			{
				// A fresh list is returned on every path, including the one where recording is
				// off.
				ArrayList variables = new ArrayList();
				if (!this.record)
					return variables;
				LocatedPackage pack = GetPackageAtPos(pos);
				
				// if pack == null, then may be it is the default package...
				if (pack == null && defaultPackage.Contains(pos))
				{
					// The default package counts only when its root block strictly contains pos:
					// with that block at [5, MAX_POSITION], pos 5 is outside and pos 6 is inside.
					pack = defaultPackage;
				}
				
				if (DEBUG_LEVEL > 0)
				{
					if (pack != null)
					{
						System.Console.Out.WriteLine("Package found " + pack.name + " with position " + pack.position + " at position " + pos);
					}
					else
					{
						System.Console.Out.WriteLine("No element found at position " + pos);
					}
				}
				
				if (pack == null)
					return variables;
				
				// The package adds its root block's variables, then imported ones, then those of
				// the element at pos, and afterwards clears its own records.
				pack.GetAvailableVariablesAtPosition(pos, variables);
				
				// The context value is placed after every package variable.
				if ((System.Object) this.contextValue != null)
				{
					Collections.Add(variables, new IlrLocatedVariable(this.contextValue));
				}
				
				// Without debugging the list is returned here; the loop below only prints it.
				if (DEBUG_LEVEL == 0)
					return variables;
				
				IIterator it = new IteratorAdapter(variables.GetEnumerator());
				while (it.HasNext())
				{
					IlrLocatedVariable result = (IlrLocatedVariable) it.Next();
					System.Console.Out.WriteLine("var " + result.GetName() + " of type " + result.GetReflectType() + "(loc var = " + result + " )");
				}
				return variables;
			}
			finally
			{
				// Runs on every exit, including the no-recording return and exceptions, so named
				// packages recorded before are gone for later queries. The record flag and
				// defaultPackage are left as they are.
				Clear();
			}
		}
		
		/// <summary> Clears the registry's packages and context value</summary>
		private void  Clear()
		{
			// Drops the named packages and the current selection; the tree is replaced by a new
			// empty one.
			packages = null;
			currentPackage = null;
			packageElements = new SortedList(new IlrRulesetLocatorRegistry.IntervalComparator());
			contextValue = null;
		}
		
		/// <since> 2.0</since>
		internal class Interval
		{
			/// <summary>
			/// Both bounds are kept as given; nothing checks that min is at most max.
			/// </summary>
			internal Interval(int min_0, int max_1)
			{
				this.min = min_0;
				this.max = max_1;
			}
			/// <summary>
			/// One-point interval, used as a lookup key for a single position.
			/// </summary>
			internal Interval(int value_ren): this(value_ren, value_ren)
			{
			}
			
			public override System.String ToString()
			{
				// Printed as a half-open range.
				return "[" + min + "," + max + "[";
			}
			protected internal int min;
			protected internal int max;

			/// <since> 2.0</since>
			internal bool Contains(int pos)
			{
				// Inclusive at both ends, unlike LocatedCodeBlock.Contains: [10,20] contains 10,
				// 15 and 20.
				return (pos >= this.min && pos <= this.max);
			}
		}
		
		/// <since> 2.0</since>
		internal class IntervalComparator : IComparer
		{
			internal IntervalComparator()
			{
			}
			
			/// <summary>
			/// Orders intervals for the SortedLists. Disjoint intervals are ordered by position and
			/// overlapping ones compare as equal, so a one-point key finds the stored interval
			/// around it. With [10,20] and the point 15 neither ordering test fires and 0 comes
			/// back in either argument order; the points 5 and 25 sort before and after.
			/// </summary>
			public virtual int Compare(System.Object o1, System.Object o2)
			{
				Interval key = (Interval) o1;
				Interval element = (Interval) o2;
				// Treats o2 as equal when it is a point at o1's start. Without this test, o1 =
				// [10,20] against the point 10 would return 1, and two equal points would return
				// -1; here both give 0.
				if (key.min == element.max && element.min == element.max && key.min == element.min)
					return 0;
				// Touching intervals are ordered, not equal: [10,20] sorts before [20,30].
				if (key.max <= element.min)
					return - 1;
				else if (key.min >= element.max)
					return 1;
				return 0;
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedVariable
		{
			internal IlrVariableElement var;
			internal Interval position;
			internal LocatedVariable(IlrVariableElement var_0, IlrSourceZone zone)
			{
				this.var = var_0;
				// The variable's span runs from its zone's begin to its end; this Interval is its
				// key in the variable trees.
				this.position = new Interval(zone.GetBeginPosition(), zone.GetEndPosition());
			}
			
			public override System.String ToString()
			{
				// The reflect type must be an IlrModelElement, or the cast throws.
				System.String s = "Variable " + this.var.GetName() + " of type " + ((IlrModelElement) this.var.GetReflectType()).GetFullyQualifiedName() + " at " + this.position;
				return s;
			}
		}
		
		/// <since> 2.0</since>
		internal abstract class LocatedRulesetElement
		{
			
			/// <since> 2.0</since>
			internal LocatedRulesetElement(System.String name_0, System.String header_1, IlrSourceZone zone, bool closed_2)
			{
				// The header is the kind prefix followed by the name, so the prefix "rule " and
				// the name r1 give the header rule r1.
				this.name = name_0;
				this.header = header_1 + name_0;
				this.closed = closed_2;
				// With no zone, position stays null; the default package and its root block start
				// this way.
				if (zone != null)
				{
					// A zone from 40 to 90 gives [40,90] when closed and [40, MAX_POSITION] when
					// open, until Close sets the end.
					int max_0 = this.closed?zone.GetEndPosition():IlrRulesetLocatorRegistry.MAX_POSITION;
					this.position = new Interval(zone.GetBeginPosition(), max_0);
				}
			}
			/// <since> 2.0</since>
			internal virtual void  SetBlock(LocatedCodeBlock block_0)
			{
				this.block = block_0;
			}
			/// <since> 2.0</since>
			internal System.String GetName()
			{
				return name;
			}
			/// <since> 2.0</since>
			internal virtual void  GetAvailableVariablesAtPosition(ArrayList list, int pos)
			{
				// Default lookup: prints the header at debug level 3 and above, then passes the
				// lookup to the root block. Rules and functions override it.
				GetAvailableVariablesAtPosition(list, pos, true);
			}
			/// <since> 2.0</since>
			internal void  GetAvailableVariablesAtPosition(ArrayList list, int pos, bool printHeader)
			{
				if (DEBUG_LEVEL > 2)
				{
					if (printHeader)
						System.Console.Out.WriteLine("Element at " + this.position + ": " + this.header);
				}
				// Needs a root block, which DeclareElement gives every element it declares.
				block.GetAvailableVariablesAtPosition(list, pos);
			}

			/// <since> 2.0</since>
			internal void  Close(LocatedRulesetElement next)
			{
				// Closing is one-way: an element already closed keeps its end.
				if (this.closed)
					return ;
				// The element now ends where the next one starts: an open rule at [40,
				// MAX_POSITION] followed by an element at 120 becomes [40,120], and its root block
				// and open descendants are cut at 120 too.
				position.max = next.position.min;
				closed = true;
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Close last element " + name + " from element " + next.name + " at " + next.position + " to position " + position);
				}
				block.Close(null, next);
			}

			/// <since> 2.0</since>
			internal virtual bool IsInBlockWithScope(int pos)
			{
				// Elements other than rules are in scope wherever their root block strictly
				// contains pos.
				if (block == null)
					return false;
				return block.Contains(pos);
			}
			
			/// <summary>
			/// Kind prefix plus name, used in debug output and returned by
			/// LocatedCodeBlock.ToString.
			/// </summary>
			protected internal System.String header;
			/// <summary>
			/// Also the base of the names of child blocks.
			/// </summary>
			protected internal System.String name;

			/// <summary>
			/// Root code block; stays null for code blocks, whose SetBlock ignores its argument.
			/// </summary>
			protected internal LocatedCodeBlock block;
			/// <since> 2.0</since>
			protected internal Interval position;
			/// <summary>
			/// True once the end is known, either from the constructor or from Close.
			/// </summary>
			protected internal bool closed;
		}
		
		/// <since> 2.0</since>
		internal class LocatedPackage:LocatedRulesetElement
		{
			private IlrRulesetParser parser;
			/// <summary>
			/// Source of imported variables; null for the default package until SetPackageFactory
			/// is called.
			/// </summary>
			private IlrPackageFactory packageF;
			/// <summary>
			/// Element that receives parameters, code blocks and values; null between elements.
			/// </summary>
			private LocatedRulesetElement currentElement;
			
			/// <since> 2.0</since>
			private LocatedRulesetHeader rulesetHeader;
			private LocatedSetup setup;
			/// <summary>
			/// Rules, functions and tasks are kept by name for the exploration methods; each map is
			/// created on first use and dropped by Clear.
			/// </summary>
			private Hashtable rules;
			/// <since> 2.0</since>
			private Hashtable functions; // LocatedFunction
			private Hashtable tasks; // LocatedTask
			/// <summary>
			/// Innermost block that receives bindings and child blocks; DeclareCodeBlock and
			/// DeclareForBlock push, EndCodeBlock pops.
			/// </summary>
			internal LocatedCodeBlock currentBlock;
			
			/// <summary>
			/// Element intervals mapped to elements, searched by GetElementAt.
			/// </summary>
			private SortedList rulesetElements;
			
			/// <since> 2.0</since>
			internal LocatedPackage(IlrRulesetParser parser_0, IlrPackageFactory pkgF, System.String name_1, IlrSourceZone zone, bool closed_2): base(name_1, "package ", zone, closed_2)
			{
				rulesetElements = new SortedList(new IntervalComparator());
				packageF = pkgF;
				parser = parser_0;
				
				// DeclareCodeBlock needs a current element, so the package is current only for
				// that call. Afterwards the package's root block is both block and currentBlock,
				// with no current element.
				currentElement = this;
				DeclareCodeBlock(zone, false);
				currentElement = null;
			}
			
			/// <since> 2.0</since>
			internal void  SetPackageFactory(IlrPackageFactory pckFactory)
			{
				this.packageF = pckFactory;
			}
			
			/// <since> 2.0</since>
			internal bool Contains(int pos)
			{
				// False while the default package's root block has no position.
				if (block == null)
				{
					return false;
				}
				return block.Contains(pos);
			}
			
			/// <since> 2.0</since>
			internal void  InsertInTree(LocatedRulesetElement element)
			{
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Inserting in ruleset elements tree " + element.name);
				}
				// Keyed by the element's Interval; see IntervalComparator for what happens to
				// overlapping keys.
				Collections.Put(rulesetElements, element.position, element);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareElement(LocatedRulesetElement elt, IlrSourceZone zone)
			{
				// The previous open element and its blocks end where elt starts, before elt
				// becomes current.
				CloseLastElement(elt);
				currentElement = elt;
				// Clearing currentBlock makes DeclareCodeBlock create a root block for elt instead
				// of nesting in the previous element; that block is closed exactly when elt is.
				currentBlock = null;
				InsertInTree(elt);
				if (DEBUG_LEVEL > 1)
				{
					System.Console.Out.WriteLine("Element creation " + elt.name + " at position " + elt.position);
				}
				DeclareCodeBlock(zone, currentElement.closed);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareElementExploration(LocatedRulesetElement elt, System.String kind, System.String name_0)
			{
				// Reselects a recorded element and its root block without changing any position; a
				// missing element raises InconsistentRulesetException naming the kind and name.
				if (elt == null)
					throw new InconsistentRulesetException("Unknown " + kind + " " + name_0);
				currentElement = elt;
				currentBlock = elt.block;
			}
			
			/// <since> 2.0</since>
			internal void  EndElement()
			{
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Ending element " + currentElement.name);
				}
				// Until a new element or exploration, block methods that need a current element or
				// block throw.
				currentElement = null;
				currentBlock = null;
			}
			
			/// <since> 2.0</since>
			internal void  CloseLastElement(LocatedRulesetElement next)
			{
				// Nothing to close before the first element or after EndElement.
				if (currentElement != null)
					currentElement.Close(next);
			}
			
			/// <since> 2.0</since>
			internal LocatedRulesetElement GetElementAt(int pos)
			{
				// Null when no element interval covers pos.
				LocatedRulesetElement elt = (LocatedRulesetElement) this.rulesetElements[new Interval(pos)];
				return elt;
			}
			
			/// <since> 2.0</since>
			internal void  CloseLastBlock(IlrSourceZone zone, LocatedCodeBlock next)
			{
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Closing previous block " + currentBlock.name);
				}
				if (currentBlock != null)
				{
					currentBlock.Close(zone, next);
				}
			}
			
			/// <summary> Updates a package</summary>
			/// <param name="zone">is the package RHS (including curly braces)
			/// </param>
			/// <since> 2.0</since>
			internal void  UpdatePosition(IlrSourceZone zone)
			{
				// A closed package keeps its bounds; otherwise each declaration inside it
				// stretches it back open to MAX_POSITION.
				if (this.closed)
					return ;
				// Default package, first time: its root block adopts zone and starts at zone's
				// begin. The package then holds that same Interval object, so a later change to
				// one shows in the other.
				if (this.block.zone == null)
				{
					this.block.zone = zone;
					this.block.position = new Interval(zone.GetBeginPosition(), MAX_POSITION);
					this.position = this.block.position;
					if (DEBUG_LEVEL > 1)
					{
						System.Console.Out.WriteLine("Defining package block position from " + this.block.position.min + " to " + this.block.position.max);
					}
				}
				else
				{
					// The block already has a zone here, so only the upper bounds move.
					this.block.position.max = MAX_POSITION;
					if (position == null)
					{
						position = new Interval(zone.GetBeginPosition(), MAX_POSITION);
					}
					else
						this.position.max = MAX_POSITION;
					if (DEBUG_LEVEL > 1)
					{
						System.Console.Out.WriteLine("Resizing package " + name + " block position to " + this.block.position.max);
					}
				}
			}
			
			/// <since> 2.0</since>
			public void  GetImportedVariables(ArrayList variables)
			{
				// Gathers the ruleset variables from GetVariables(2) and GetVariables(4), only for
				// a non-default package, and the factory's variables accessible by short name.
				// Each one is then wrapped as an IlrLocatedVariable and appended to variables.
				System.Collections.IList varList = new System.Collections.ArrayList();
				if (!packageF.IsDefaultPackage())
				{
					Collections.AddAll(packageF.GetRuleset().GetVariables(2), varList);
					Collections.AddAll(packageF.GetRuleset().GetVariables(4), varList);
				}
				packageF.GetAccessibleVariablesWithShortName(varList);
				int max_0 = varList.Count;
				for (int i = 0; i < max_0; i++)
				{
					IlrVariableElement var_0 = (IlrVariableElement) varList[i];
					IlrLocatedVariable var_1 = new IlrLocatedVariable(var_0);
					Collections.Add(variables, var_1);
				}
			}
			
			/// <since> 2.0</since>
			public void  GetAvailableVariablesAtPosition(int pos, ArrayList variables)
			{
				// The result comes in this order: the package's root block variables, then
				// imported ones, then the element at pos when pos lies inside one of its scoped
				// blocks. The call with the list first is the inherited element lookup, not this
				// method.
				try
				{
					GetAvailableVariablesAtPosition(variables, pos);
					GetImportedVariables(variables);
					LocatedRulesetElement located = GetElementAt(pos);
					if (located != null && located.IsInBlockWithScope(pos))
					{
						located.GetAvailableVariablesAtPosition(variables, pos);
					}
				}
				finally
				{
					// Clears even when a lookup throws; afterwards this package's rules, functions
					// and tasks can no longer be reselected by name, and GetElementAt finds
					// nothing.
					Clear();
				}
			}
			
			/// <since> 2.0</since>
			public void  AddVariableElements(ArrayList variables, ArrayList paras)
			{
				// Does nothing when either list is null; otherwise wraps each element of paras and
				// appends it in order.
				if (paras == null || variables == null)
					return ;
				IIterator it = new IteratorAdapter(paras.GetEnumerator());
				while (it.HasNext())
				{
					IlrVariableElement var = (IlrVariableElement) it.Next();
					IlrLocatedVariable locVar = new IlrLocatedVariable(var);
					Collections.Add(variables, locVar);
				}
			}
			
			/// <summary> Clears the recorder's parameters and variables</summary>
			/// <since> 2.0</since>
			public void  Clear()
			{
				// The root block, with its variables and child blocks, and the setup survive; only
				// the name maps, the element tree and the selection are reset.
				this.rulesetHeader = null;
				this.rules = null;
				this.functions = null;
				this.tasks = null;
				this.currentElement = null;
				this.currentBlock = null;
				this.rulesetElements = new SortedList(new IntervalComparator());
			}
			
			/// <since> 2.0</since>
			internal void  DeclareSetup(IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_0)
			{
				if (DEBUG_LEVEL > 1)
				{
					System.Console.Out.WriteLine("Declaration of Setup");
				}
				// Declared like any other element, then the package is widened.
				this.setup = new LocatedSetup(eltZone, closed_0);
				DeclareElement(this.setup, blockZone);
				this.UpdatePosition(eltZone);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareSetupExploration()
			{
				DeclareElementExploration(this.setup, "setup", "");
			}
			
			/// <since> 2.0</since>
			internal void  DeclareRule(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
			{
				if (DEBUG_LEVEL > 1)
				{
					System.Console.Out.WriteLine("Declaration of new rule " + name_0);
				}
				LocatedRule locRule_0 = new LocatedRule(name_0, eltZone, closed_1);
				DeclareElement(locRule_0, blockZone);
				if (this.rules == null)
				{
					this.rules = new Hashtable();
				}
				Collections.Put(this.rules, name_0, locRule_0);
				// The element zone of every rule, function, task and setup widens the package
				// through UpdatePosition.
				this.UpdatePosition(eltZone);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareRuleExploration(System.String name_0)
			{
				// Needs at least one rule declared since the last Clear, because the map is
				// created lazily.
				LocatedRule locRule_0 = (LocatedRule) this.rules[name_0];
				DeclareElementExploration(locRule_0, "rule", name_0);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareRulePriorityBlock(IlrSourceZone zone_0, bool closed_0)
			{
				// Only a rule can own a priority block. The block becomes current without joining
				// the root block's child list, so lookups reach it only through
				// LocatedRule.GetBlock.
				if (this.currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				else if (!(this.currentElement is LocatedRule))
					throw new InconsistentRulesetException("Current block should be a rule");
				LocatedRule _rule = (LocatedRule) this.currentElement;
				_rule.DeclareRulePriorityBlock(zone_0, closed_0);
				this.currentBlock = _rule.priorityBlock;
			}
			
			/// <since> 2.0</since>
			internal void  DeclareRuleCodeBlock(Token keyword, IlrSourceZone zone_0, int kind_0, bool closed_0)
			{
				if (this.currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				else if (!(this.currentElement is LocatedRule))
					throw new InconsistentRulesetException("Current block should be a rule");
				LocatedRule _rule = (LocatedRule) this.currentElement;
				// The rule creates and names the when, then or else block under its root block.
				LocatedCodeBlock codeBlock = _rule.DeclareCodeBlock(zone_0, kind_0, closed_0);
				// The current block, closed or not, ends one position before the keyword: with a
				// then keyword at 120, the when block gets the end 119.
				CloseLastBlock(parser.MakeSourceZone(keyword), codeBlock);
				this.currentBlock = codeBlock;
				// Adding it under the rule's root block lets the block's own lookup descend into
				// it by interval.
				_rule.block.AddBlock(this.currentBlock);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareRuleCodeBlockExploration(int kind)
			{
				if (this.currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				else if (!(this.currentElement is LocatedRule))
					throw new InconsistentRulesetException("Current block should be a rule");
				LocatedRule _rule = (LocatedRule) this.currentElement;
				// Null when the rule never declared a block of that kind, or when kind is not
				// WHEN, THEN or ELSE.
				this.currentBlock = _rule.FindBlock(kind);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareFunction(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
			{
				LocatedFunction locFunction = new LocatedFunction(name_0, eltZone, closed_1);
				DeclareElement(locFunction, blockZone);
				if (this.functions == null)
				{
					this.functions = new Hashtable();
				}
				Collections.Put(this.functions, name_0, locFunction);
				this.UpdatePosition(eltZone);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareFunctionExploration(System.String name_0)
			{
				LocatedFunction locFunction = (LocatedFunction) this.functions[name_0];
				DeclareElementExploration(locFunction, "function", name_0);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareParameter(IlrVariable arg, IlrSourceZone zone)
			{
				// Parameters are dropped when there is no current element or it is not a function.
				if (currentElement == null)
					return ;
				else if (currentElement is LocatedFunction)
				{
					LocatedFunction _fun = (LocatedFunction) currentElement;
					_fun.AddParameter(arg, zone);
				}
			}
			
			/// <since> 2.0</since>
			internal void  DeclareTask(System.String name_0, IlrSourceZone eltZone, IlrSourceZone blockZone, bool closed_1)
			{
				// Tasks are registered by name before DeclareElement, rules and functions after;
				// either order works because the map is not read during declaration.
				LocatedTask locTask = new LocatedTask(name_0, eltZone, closed_1);
				if (this.tasks == null)
				{
					this.tasks = new Hashtable();
				}
				Collections.Put(this.tasks, name_0, locTask);
				DeclareElement(locTask, blockZone);
				this.UpdatePosition(eltZone);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareTaskExploration(System.String name_0)
			{
				LocatedTask locTask = (LocatedTask) this.tasks[name_0];
				DeclareElementExploration(locTask, "task", name_0);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareCodeBlock(IlrSourceZone zone_0, bool closed_0)
			{
				// With no current block, the new block is the current element's root; otherwise it
				// nests under the current block. Either way it becomes current, building a stack
				// that EndCodeBlock unwinds.
				if (currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				if (currentBlock == null)
				{
					currentBlock = new LocatedCodeBlock(currentElement, zone_0, closed_0);
					// Sets the element's block; if the current element is itself a code block, its
					// SetBlock ignores the call.
					currentElement.SetBlock(currentBlock);
					if (DEBUG_LEVEL > 0)
					{
						System.String message = "DeclareCodeBlock " + currentBlock.name;
						if (DEBUG_LEVEL > 2)
							System.Console.Out.WriteLine(message + " @ = " + HashCodeUtil.IdentityHashCode(currentBlock));
						else
							System.Console.Out.WriteLine(message);
					}
				}
				else
				{
					LocatedCodeBlock parent = currentBlock;
					currentBlock = new LocatedCodeBlock(this.currentBlock, zone_0, closed_0);
					
					if (DEBUG_LEVEL > 0)
					{
						System.String message = "DeclareCodeBlock " + currentBlock.name + " at position " + currentBlock.position;
						if (DEBUG_LEVEL > 2)
							System.Console.Out.WriteLine(message + " @ = " + HashCodeUtil.IdentityHashCode(currentBlock));
						else
							System.Console.Out.WriteLine(message);
					}
					// The parent keeps the child in its sorted blocks, keyed by interval, so
					// lookups can descend into it.
					parent.AddBlock(currentBlock);
				}
			}
			
			/// <since> 2.0</since>
			internal void  EndCodeBlock()
			{
				if (currentBlock == null)
					throw new InconsistentRulesetException("Unknown current block");
				if (DEBUG_LEVEL > 0)
				{
					System.String message = "End code block " + currentBlock.name + " with parent = " + (currentBlock.parent == null?"null":currentBlock.parent.name);
					if (DEBUG_LEVEL > 2)
						System.Console.Out.WriteLine(message + " @ = " + HashCodeUtil.IdentityHashCode(currentBlock));
					else
						System.Console.Out.WriteLine(message);
				}
				// Pops to the parent block; a root block's parent is an element, so popping it
				// leaves no current block.
				if (currentBlock.parent is LocatedCodeBlock)
					currentBlock = (LocatedCodeBlock) currentBlock.parent;
				else
					currentBlock = null;
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Set current block to " + currentBlock);
				}
			}
			
			/// <since> 2.0</since>
			internal void  DeclareForBlock(IlrSourceZone zone_0, bool closed_0)
			{
				// A for block nests under the current block and becomes current; EndCodeBlock pops
				// it like any other block.
				if (currentBlock == null)
					throw new InconsistentRulesetException(this + ": Unknown current block");
				LocatedForBlock forblock = new LocatedForBlock(currentBlock, zone_0, closed_0);
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("For block declared " + forblock.name + " at " + forblock.position);
				}
				currentBlock.AddBlock(forblock);
				currentBlock = forblock;
			}
			
			/// <since> 2.0</since>
			internal void  DeclareForStatements()
			{
				if (currentBlock == null)
					throw new InconsistentRulesetException("Unknown current block");
				// Ignored unless the current block is a for block.
				if (currentBlock is LocatedForBlock)
				{
					LocatedForBlock _forblock = (LocatedForBlock) currentBlock;
					_forblock.DeclareStatements();
				}
			}
			
			/// <since> 2.0</since>
			internal void  DeclareBinding(IlrVariableElement arg, IlrSourceZone zone)
			{
				if (currentBlock == null)
					throw new InconsistentRulesetException("Unknown current block");
				// Inside a for block, bindings made before DeclareForStatements are its loop
				// variables; later ones made while the for block itself is current are not
				// recorded. Any other binding goes into the current block and widens the package.
				if (currentBlock is LocatedForBlock)
				{
					LocatedForBlock _forblock = (LocatedForBlock) currentBlock;
					if (!_forblock.currentForStatements)
						_forblock.AddLoopVariable(arg, zone);
				}
				else
				{
					currentBlock.DeclareBinding(arg, zone);
					UpdatePosition(zone);
				}
			}
			
			/// <since> 2.0</since>
			internal void  DeclareInstanceValue(IlrInstanceValue instValue)
			{
				// Only a rule can hold an instance value; its then and else lookups report it.
				if (currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				else if (!(currentElement is LocatedRule))
					throw new InconsistentRulesetException("Current element shall be a rule");
				LocatedRule _rule = (LocatedRule) currentElement;
				_rule.DeclareInstanceValue(instValue);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareObjectValue(IlrValue objectValue)
			{
				// The value attaches to the current block and is reported ahead of that block's
				// variables.
				if (currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				currentBlock.DeclareObjectValue(objectValue);
			}

			/// <since> 2.0</since>
			internal void  DeclareTimeValue(IlrValue timeValue)
			{
				// Like object values, but only allowed while a rule is current.
				if (currentElement == null)
					throw new InconsistentRulesetException("Unknown current element");
				else if (!(currentElement is LocatedRule))
					throw new InconsistentRulesetException("Current element shall be a rule");
				currentBlock.DeclareTimeValue(timeValue);
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedRulesetHeader : LocatedRulesetElement
		{
			
			/// <since> 2.0</since>
			internal LocatedRulesetHeader(IlrSourceZone zone, bool closed_0):base("RulesetHeader", "RulesetHeader ", zone, closed_0)
			{
			}
		}

		/// <since> 2.0</since>
		internal class LocatedSetup : LocatedRulesetElement
		{
			/// <since> 2.0</since>
			internal LocatedSetup(IlrSourceZone zone, bool closed_0):base("Setup", "Setup ", zone, closed_0)
			{
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedRule : LocatedRulesetElement
		{
			/// <since> 2.0</since>
			internal const int WHEN = 0;
			/// <since> 2.0</since>
			internal const int THEN = 1;
			/// <since> 2.0</since>
			internal const int ELSE = 2;

			/// <since> 2.0</since>
			internal LocatedRule(System.String name_0, IlrSourceZone zone, bool closed_1):base(name_0, "rule ", zone, closed_1)
			{
			}
			
			/// <since> 2.0</since>
			internal void  DeclareInstanceValue(IlrInstanceValue instValue)
			{
				this.instanceValue = instValue;
			}
			
			/// <since> 2.0</since>
			internal LocatedCodeBlock DeclareCodeBlock(IlrSourceZone zone, int kind, bool closed_0)
			{
				// The parent is the rule's root block, so the new block is first named after the
				// root plus the next child number, e.g. r1.$0.$1, which ModifyName turns into
				// r1.$0.then.
				LocatedCodeBlock eltBlock = new LocatedCodeBlock(block, zone, closed_0);
				System.String suffix = "";
				// An unknown kind sets no field and an empty suffix, so the block's name ends with
				// the dot.
				switch (kind)
				{
					
					case WHEN: 
						whenBlock = eltBlock;
						suffix = "when";
						break;
					
					case THEN: 
						thenBlock = eltBlock;
						suffix = "then";
						break;
					
					case ELSE: 
						elseBlock = eltBlock;
						suffix = "else";
						break;
					}
				this.ModifyName(eltBlock, suffix);
				return eltBlock;
			}

			/// <summary> Subblocks are declared as subblocks</summary>
			/// <since> 2.0</since>
			internal void  DeclareRulePriorityBlock(IlrSourceZone zone, bool closed_0)
			{
				// A zone of [50,70] becomes [51,66]: one position comes off the start and four off
				// the end.
				priorityBlock = new LocatedCodeBlock(block, zone, closed_0);
				priorityBlock.position.min++;
				priorityBlock.position.max -= 4;

				// We need to decorate name of block to avoid duplicated key when adding nested block
				// into parent
				ModifyName(priorityBlock, "priority");
			}
			
			/// <since> 2.0</since>
			internal LocatedCodeBlock FindBlock(int kind)
			{
				switch (kind)
				{
					
					case WHEN: 
						return whenBlock;
					
					case THEN: 
						return thenBlock;
					
					case ELSE: 
						return elseBlock;
					}
				return null;
			}
			
			/// <since> 2.0</since>
			public void  ModifyName(LocatedCodeBlock _block, System.String suffix)
			{
				// Replaces the part after the last dot in both name and header: r1.$0.$1 becomes
				// r1.$0.when, and the header code block r1.$0.$1 becomes code block r1.$0.when.
				int i = _block.name.LastIndexOf('.');
				System.String str = _block.name;
				_block.name = str.Substring(0, (i + 1) - (0)) + suffix;
				i = _block.header.LastIndexOf('.');
				str = _block.header;
				_block.header = str.Substring(0, (i + 1) - (0)) + suffix;
			}
			
			/// <summary>
			/// Blocks of this rule by role; only the when, then and else blocks are in the root
			/// block's child list.
			/// </summary>
			internal LocatedCodeBlock priorityBlock;
			private LocatedCodeBlock whenBlock;
			private LocatedCodeBlock thenBlock;
			private LocatedCodeBlock elseBlock;
			private IlrInstanceValue instanceValue;

			/// <since> 2.0</since>
			internal override void  GetAvailableVariablesAtPosition(ArrayList list, int pos)
			{
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("Element at " + this.position + ": " + this.header);
				}
				// A negative position asks for every variable of the rule wherever it is declared:
				// the instance value, then the priority, when, then and else blocks in that order.
				if (pos < 0)
				{
					Collections.Add(list, new IlrLocatedVariable(this.instanceValue));
					AvailableVariables(list, this.priorityBlock, pos);
					AvailableVariables(list, this.whenBlock, pos);
					AvailableVariables(list, this.thenBlock, pos);
					if (this.elseBlock != null)
						AvailableVariables(list, this.elseBlock, pos);
					return ;
				}
				else
				{
					// Otherwise pos must lie inside one of the four blocks, or nothing is added.
					LocatedCodeBlock located = GetBlock(pos);
					if (located == null)
						return ;
					// The when block's variables come first in every case; positions in the
					// priority or when block get nothing more.
					if (this.whenBlock != null)
						this.whenBlock.GetAvailableVariablesAtPosition(list, pos);
					if (located == this.thenBlock)
					{
						// In the then block the instance value precedes the then-block variables;
						// in the else block it follows them.
						Collections.Add(list, new IlrLocatedVariable(this.instanceValue));
						this.thenBlock.GetAvailableVariablesAtPosition(list, pos);
						return ;
					}
					else if (located == this.elseBlock)
					{
						this.elseBlock.GetAvailableVariablesAtPosition(list, pos);
						Collections.Add(list, new IlrLocatedVariable(this.instanceValue));
					}
				}
			}
			
			/// <summary>
			/// Skips absent blocks, for example a rule with no else part.
			/// </summary>
			public void  AvailableVariables(ArrayList list, LocatedCodeBlock aBlock, int pos)
			{
				if (aBlock != null)
				{
					aBlock.GetAvailableVariablesAtPosition(list, pos);
				}
			}

			/// <since> 2.0</since>
			public LocatedCodeBlock GetBlock(int pos)
			{
				// Checked in the order priority, when, then, else; the first block that strictly
				// contains pos wins.
				if (IsInBlock(this.priorityBlock, pos))
					return this.priorityBlock;
				if (IsInBlock(this.whenBlock, pos))
					return this.whenBlock;
				if (IsInBlock(this.thenBlock, pos))
					return this.thenBlock;
				else if (IsInBlock(this.elseBlock, pos))
					return this.elseBlock;
				return null;
			}

			/// <since> 2.0</since>
			public bool IsInBlock(LocatedCodeBlock block_0, int pos)
			{
				if (block_0 == null)
					return false;
				else
				{
					return block_0.Contains(pos);
				}
			}

			/// <since> 2.0</since>
			internal override bool IsInBlockWithScope(int pos)
			{
				// A rule is in scope only inside one of its four blocks, not anywhere in its root
				// block.
				return this.GetBlock(pos) != null;
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedFunction : LocatedRulesetElement
		{
			
			/// <since> 2.0</since>
			private System.Collections.ArrayList parameters;

			/// <since> 2.0</since>
			internal LocatedFunction(System.String name_0, IlrSourceZone zone, bool closed_1):base(name_0, "function ", zone, closed_1)
			{
			}
			
			/// <since> 2.0</since>
			internal void  AddParameter(IlrVariable arg, IlrSourceZone zone)
			{
				// Parameters are stored in declaration order with their source span, which lookups
				// do not use.
				LocatedVariable locVar = new LocatedVariable(arg, zone);
				if (parameters == null)
					parameters = new System.Collections.ArrayList();
				Collections.Add(this.parameters, locVar);
			}

			/// <since> 2.0</since>
			internal override void  GetAvailableVariablesAtPosition(ArrayList list, int pos)
			{
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("Element at " + this.position + ": " + this.header);
				}
				//If pos <0 it means an external call to get all variables available no matter where they are declared. 
				if (pos < 0)
				{
					// For pos below zero, and for a pos inside the root block with both ends
					// included, parameters come first and then the body's variables; any other pos
					// adds nothing.
					GetParameters(list);
					GetAvailableVariablesAtPosition(list, pos, false);
				}
				else if (pos >= this.block.position.min && pos <= this.block.position.max)
				{
					GetParameters(list);
					GetAvailableVariablesAtPosition(list, pos, false);
				}
			}

			/// <since> 2.0</since>
			internal void  GetParameters(ArrayList list)
			{
				if (this.parameters != null)
				{
					IIterator it = new IteratorAdapter(this.parameters.GetEnumerator());
					while (it.HasNext())
					{
						LocatedVariable var = (LocatedVariable) it.Next();
						Collections.Add(list, new IlrLocatedVariable(var.var));
					}
				}
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedTask : LocatedRulesetElement
		{

			/// <since> 2.0</since>
			internal LocatedTask(System.String name_0, IlrSourceZone zone, bool closed_1):base(name_0, "task ", zone, closed_1)
			{
			}
		}
		
		/// <since> 2.0</since>
		internal class LocatedCodeBlock : LocatedRulesetElement
		{
			/// <since> 2.0</since>
			internal LocatedRulesetElement parent;
			
			/// <since> 2.0</since>
			private SortedList blocks;
			/// <summary>
			/// Bindings of this block, keyed by their own Interval.
			/// </summary>
			private SortedList variables;
			private ILOG.CoreRuleEngine.Factory.IlrValue objectValue;
			private ILOG.CoreRuleEngine.Factory.IlrValue timeValue;
			/// <summary>
			/// Number of children named so far; gives the next child its .$n suffix.
			/// </summary>
			protected internal int count;
			/// <summary>
			/// Null for the default package's root block until UpdatePosition or the first binding
			/// supplies one.
			/// </summary>
			protected internal IlrSourceZone zone;
			
			/// <since> 2.0</since>
			internal LocatedCodeBlock(LocatedRulesetElement parent_0, IlrSourceZone zone_1, bool closed_2):base(parent_0.GetName(), "code block ", zone_1, closed_2)
			{
				// Name and header take the parent's name plus a suffix: .$0 for an element's root
				// block, otherwise .$n with n the parent's running child count, so the children of
				// r1.$0 are r1.$0.$0, r1.$0.$1 and so on.
				variables = new SortedList(new IntervalComparator());
				System.String str = "";
				if (parent_0 is LocatedCodeBlock)
				{
					LocatedCodeBlock _prevblock = (LocatedCodeBlock) parent_0;
					str = ".$" + _prevblock.count++;
				}
				else
				{
					str = ".$0";
				}
				name += str;
				header += str;
				this.parent = parent_0;
				zone = zone_1;
				// An open block inside a closed parent ends with the parent instead of at
				// MAX_POSITION.
				if (!closed && parent_0.closed)
				{
					position.max = parent_0.position.max;
				}
				if (DEBUG_LEVEL > 1)
				{
					System.Console.Out.WriteLine("Code block creation " + name + " at position = " + position + " with parent = " + parent_0.name);
				}
			}

			/// <since> 2.0</since>
			public override System.String ToString()
			{
				return this.header;
			}
			
			/// <since> 2.0</since>
			internal void  AddBlock(LocatedRulesetElement block_0)
			{
				// Children keyed by interval; the list is created with the first child.
				if (blocks == null)
				{
					blocks = new SortedList(new IntervalComparator());
				}
				Collections.Put(blocks, block_0.position, block_0);
			}
			
			/// <since> 2.0</since>
			internal bool Contains(int pos)
			{
				// Strict at both ends, unlike Interval.Contains, except for a single-point block:
				// [10,20] contains 11 to 19, and [10,10] contains 10.
				if (position == null)
					return false;
				if (position.min == position.max && position.min == pos)
					return true;
				return (pos > this.position.min && pos < this.position.max);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareBinding(IlrVariableElement arg, IlrSourceZone zone_0)
			{
				// A binding is keyed by its own span; if the block has no zone yet, it adopts the
				// binding's zone and span.
				LocatedVariable var = new LocatedVariable(arg, zone_0);
				Collections.Put(this.variables, var.position, var);

				if (this.zone == null)
				{
					this.zone = zone_0;
					this.position = new Interval(zone_0.GetBeginPosition(), zone_0.GetEndPosition());
				}
				
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("\t Binding declared " + arg.GetName() + " of type " + arg.GetReflectType() + " at position " + var.position);
					if (DEBUG_LEVEL > 1)
					{
						System.Console.Out.WriteLine("\t Variable Element = " + arg);
					}
				}
			}
			
			/// <since> 2.0</since>
			internal void  DeclareObjectValue(IlrValue objectValue_0)
			{
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("\t Object value declared of type " + objectValue_0.GetReflectType());
				}
				this.objectValue = objectValue_0;
			}

			/// <since> 2.0</since>
			internal void  DeclareTimeValue(IlrValue timeValue_0)
			{
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("\t Time value declared of type " + timeValue_0.GetReflectType());
				}
				this.timeValue = timeValue_0;
			}
			
			/// <since> 2.0</since>
			internal override void  SetBlock(LocatedCodeBlock block_0)
			{
				// A code block never gets a root block of its own.
				block = null;
			}
			
			/// <since> 2.0</since>
			internal LocatedVariable GetVariablesFinishingAt(SortedList tree, int pos)
			{
				// Accepts the variable found for pos only when it ends exactly at pos.
				LocatedVariable interval = (LocatedVariable) tree[new Interval(pos)];
				if (interval == null)
					return null;
				if (interval.position.max == pos)
					return interval;
				return null;
			}
			
			/// <since> 2.0</since>
			internal void  GetVariablesAtPosition(System.Collections.ArrayList list, SortedList tree, int pos)
			{
				// Object and time values are added first, even when the tree is empty. For a
				// negative pos every variable follows; otherwise those before pos, then any
				// variable ending exactly at pos.
				LocatedVariable interval_0 = null;
				IIterator it = null;
				if (tree.Count == 0)
				{
					it = new IteratorAdapter(Collections.EmptySet().GetEnumerator());
				}
				else if (pos >= 0)
				{
					// HeadMap of the point key yields the variables ordered before pos, which are
					// those declared earlier in the block.
					IDictionary sortedMap = Collections.HeadMap(tree, new Interval(pos));
					it = new IteratorAdapter(sortedMap.Values.GetEnumerator());
					interval_0 = GetVariablesFinishingAt(tree, pos);
				}
				else
				{
					it = new IteratorAdapter(tree.Values.GetEnumerator());
				}
				if (this.objectValue != null)
				{
					IlrLocatedVariable locVar = new IlrLocatedVariable();
					locVar.SetObjectValue(this.objectValue);
					Collections.Add(list, locVar);
				}
				if (this.timeValue != null)
				{
					IlrLocatedVariable locVar = new IlrLocatedVariable();
					locVar.SetTimeValue(this.timeValue);
					Collections.Add(list, locVar);
				}
				while (it.HasNext())
				{
					LocatedVariable interval = (LocatedVariable) it.Next();
					IlrLocatedVariable locVar = new IlrLocatedVariable(interval.var);
					Collections.Add(list, locVar);
					if (DEBUG_LEVEL > 0)
					{
						System.Console.Out.WriteLine("\t" + interval);
					}
				}
				if (interval_0 != null)
				{
					Collections.Add(list, new IlrLocatedVariable(interval_0.var));
					if (DEBUG_LEVEL > 0)
					{
						System.Console.Out.WriteLine("\t" + interval_0);
					}
				}
			}
			
			/// <since> 2.0</since>
			internal virtual void  GetVariablesAtPosition(ArrayList list, int pos)
			{
				if (DEBUG_LEVEL > 0)
				{
					System.Console.Out.WriteLine("***Block at " + this.position + ": " + this.header + " (parent = " + this.parent.header + ")");
				}
				// Lists this block's own bindings; LocatedForBlock adds its loop variables after
				// them.
				GetVariablesAtPosition(list, this.variables, pos);
			}
			
			/// <since> 2.0</since>
			internal override void  GetAvailableVariablesAtPosition(ArrayList list, int pos)
			{
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Block " + name + " looks for its variables");
				}
				// A negative pos collects this block and every descendant, each child being asked
				// with -1 in interval order.
				if (pos < 0)
				{
					// We get all variables of relevant elements
					GetVariablesAtPosition(list, pos);
					if (blocks == null)
						return ;
					System.Collections.ICollection blockValues = this.blocks.Values;
					IIterator it = new IteratorAdapter(blockValues.GetEnumerator());
					LocatedCodeBlock off = null;
					while (it.HasNext())
					{
						off = (LocatedCodeBlock) it.Next();
						off.GetAvailableVariablesAtPosition(list, - 1);
					}
					return ;
				}
				else if (blocks == null)
				{
					if (DEBUG_LEVEL > 2)
					{
						System.Console.Out.WriteLine("Block " + name + " has no children.");
					}
					GetVariablesAtPosition(list, pos);
					return ;
				}
				else
				{
					// Finds the child whose interval covers pos; that child's variables, and its
					// own descendants', come before this block's.
					LocatedCodeBlock subBlock = (LocatedCodeBlock) this.blocks[new Interval(pos)];
					if (subBlock == null)
					{
						if (DEBUG_LEVEL > 2)
						{
							System.Console.Out.WriteLine("No nested block fount at " + pos);
						}
						GetVariablesAtPosition(list, pos);
						return ;
					}
					if (DEBUG_LEVEL > 1)
					{
						System.Console.Out.WriteLine("Nested block found " + subBlock.name + " at position " + subBlock.position);
					}
					subBlock.GetAvailableVariablesAtPosition(list, pos);
					GetVariablesAtPosition(list, pos);
				}
			}
			
			/// <since> 2.0</since>
			internal void  Close(IlrSourceZone zone_0, LocatedRulesetElement last)
			{
				// With a zone, the block ends one position before the zone's begin, so a begin of
				// 120 gives 119; otherwise it ends at last's start. Unlike the element Close, a
				// block already closed is cut again.
				if (zone_0 != null)
				{
					position.max = zone_0.GetBeginPosition() - 1;
				}
				else
				{
					position.max = last.position.min;
				}
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Closing last block " + name + " from element " + last.header + " at position " + last.position + " to position " + position);
				}
				closed = true;
				if (DEBUG_LEVEL > 2)
				{
					System.Console.Out.WriteLine("Block closed " + name + " at " + position);
				}
				if (blocks != null)
				{
					if (DEBUG_LEVEL > 2)
					{
						System.Console.Out.WriteLine("Closing children " + name);
					}
					System.Collections.ICollection blockValues = this.blocks.Values;
					IIterator it = new IteratorAdapter(blockValues.GetEnumerator());
					while (it.HasNext())
					{
						LocatedCodeBlock block_0 = (LocatedCodeBlock) it.Next();
						// Children still open get the same cut; closed children keep their end.
						if (!block_0.closed)
							block_0.Close(zone_0, last);
					}
				}
			}
		}

		/// <since> 2.0</since>
		internal class LocatedForBlock : LocatedCodeBlock
		{
			/// <summary>
			/// Loop variables, kept apart from the bindings in the body.
			/// </summary>
			private SortedList loopVariables;
			/// <summary>
			/// Turned on by DeclareStatements; after that, bindings no longer count as loop
			/// variables.
			/// </summary>
			internal bool currentForStatements;
			
			/// <since> 2.0</since>
			internal LocatedForBlock(LocatedRulesetElement parent_0, IlrSourceZone zone_1, bool closed_2):base(parent_0, zone_1, closed_2)
			{
				currentForStatements = false;
				loopVariables = new SortedList(new IntervalComparator());
				// The header becomes for code block plus the block name.
				header = "for " + header;
			}

			/// <since> 2.0</since>
			internal void  AddLoopVariable(IlrVariableElement arg, IlrSourceZone zone_0)
			{
				LocatedVariable var = new LocatedVariable(arg, zone_0);
				Collections.Put(this.loopVariables, var.position, var);
			}
			
			/// <since> 2.0</since>
			internal void  DeclareStatements()
			{
				this.currentForStatements = true;
			}
			
			/// <since> 2.0</since>
			internal override void  GetVariablesAtPosition(ArrayList list, int pos)
			{
				base.GetVariablesAtPosition(list, pos);
				// Loop variables come after the block's own bindings, filtered by pos the same
				// way.
				GetVariablesAtPosition(list, this.loopVariables, pos);
			}
		}
	}
}
