/*
 * Holds a ruleset under construction as a set of package factories kept by name, and routes rules,
 * functions, tasks and variables to the package each item names or that a qualified name points
 * to. Both main constructors create an empty default package named "" and register it first, so
 * items with no package land there and ToLanguage writes it first. Ruleset-level in and out
 * parameters are kept here as variables plus binding statements, while variables with neither bit
 * go to the default package. All text output shares one StringWriter and IlrRuleWriter pair: each
 * print fills the buffer and TakeContents empties it, so text requests must not interleave. The
 * nested RulesetElementContainer offers lookups by package name over the same state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>The ruleset level factory.</summary>
	/// 
	///
	/// <remarks>
	/// The ruleset level factory.
	/// </remarks>
	/// 
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]public class IlrRulesetFactory : IlrSerializable
	{
        /// <summary>
        /// Writes the stored fields with the stream's default serialization; the members
        /// InitMembers builds are made again on read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }

        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            // InitMembers runs after the fields are restored so it can read contextClass and name;
            // it fills name only if none was stored, and it always builds a new context value,
            // string buffer and rule writer.
            InitMembers();
        }

        /// <summary>
        /// Builds the default constant for a value of type rtype, used by AddRulesetParameter when
        /// no value is given. It compares rtype by identity with each built-in type of the model in
        /// turn and stops at the first match; a null rtype gives null.
        /// </summary>
        public static IlrConstantValue ComputeInitialValue(IlrReflectClass rtype)
		{
			if (rtype == null)
			{
				return null;
			}
			IlrReflect reflect = rtype.GetReflect();
			IlrConstantValue res = null;
			// Strings start as a null value, not as an empty string.
			if (rtype == reflect.StringClass())
			{
				res = new IlrConstantValue(reflect, rtype, (object)null);
			}
			else
			{
				if (rtype == reflect.IntType())
				{
					res = new IlrConstantValue(reflect, rtype, 0);
				}
				else
				{
					if (rtype == reflect.ShortType())
					{
						res = new IlrConstantValue(reflect, rtype, (short)0);
					}
					else
					{
						if (rtype == reflect.LongType())
						{
							res = new IlrConstantValue(reflect, rtype, (long)0);
						}
						else
						{
							if (rtype == reflect.FloatType())
							{
								res = new IlrConstantValue(reflect, rtype, 0f);
							}
							else
							{
								if (rtype == reflect.DoubleType())
								{
									res = new IlrConstantValue(reflect, rtype, 0d);
								}
								else
								{
									if (rtype == reflect.ByteType())
									{
										res = new IlrConstantValue(reflect, rtype, (byte)0);
									}
									else
									{
										if (rtype == reflect.CharType())
										{
											res = new IlrConstantValue(reflect, rtype, '0');
										}
										else
										{
											if (rtype == reflect.BooleanType())
											{
												res = new IlrConstantValue(reflect, rtype, false);
											}
											else
											{
												if (rtype == reflect.SByteType())
												{
													res = new IlrConstantValue(reflect, rtype, unchecked((sbyte)0));
												}
												else
												{
													if (rtype == reflect.UShortType())
													{
														res = new IlrConstantValue(reflect, rtype, (ushort)0);
													}
													else
													{
														if (rtype == reflect.UIntType())
														{
															res = new IlrConstantValue(reflect, rtype, (uint)0);
														}
														else
														{
															if (rtype == reflect.ULongType())
															{
																res = new IlrConstantValue(reflect, rtype, (ulong)0);
															}
															else
															{
																// Any other type: value types get their default
																// instance, and all other types get a null value.
																ILOG.CoreRuleEngine.Bom.IlrClass valueType = reflect.GetClass(typeof(System.ValueType).FullName);
																// ValueType is in the model only once a class has mapped it.
																if (valueType == null || valueType.IsApplicable(rtype))
																{
																	// The cast requires rtype to be an IlrXomClass at
																	// this point; GetJavaClass supplies the System.Type
																	// that the value-type test needs.
																	System.Type type = ((IlrXomClass)rtype).GetJavaClass();
																	if (type.IsValueType)
																	{
																		// Activator.CreateInstance on a value type returns
																		// its zeroed default, for example default(DateTime)
																		// for a class backed by DateTime.
																		object value = System.Activator.CreateInstance(type);
																		res = new IlrConstantValue(reflect, rtype, value);
																	}
																	else
																	{
																		res = new IlrConstantValue(reflect, rtype, (object)null);
																	}
																}
																else
																{
																	res = new IlrConstantValue(reflect, rtype, (object)null);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Bit flags for variable modifiers: 1 marks a pattern binding, 2 an input parameter and 4
		/// an output (return) value. AddRulesetVariable accepts a mix of them and ModifierToString
		/// and GetVariables read them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int PATTERN_MODIFIER = 1;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int IN_MODIFIER = 2;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int OUT_MODIFIER = 4;

		/// <summary>
		/// Reflection model that maps native and XOM classes; it comes from the constructor
		/// argument or from the context class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflect reflect;

		/// <summary>
		/// Root context class of the model; the class-based constructor requires every context
		/// class to be assignable to it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass baseContextClass;

		/// <summary>
		/// Actual context class of the ruleset; InitMembers also takes the default ruleset name
		/// from it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass contextClass;

		/// <summary>
		/// Context value bound to this factory; InitMembers makes a new one on construction and
		/// after deserialization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrContextValue contextValue;

		/// <summary>
		/// Ruleset name; filled from the context class name when still null at InitMembers, and
		/// never set to null by SetName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string name;

		/// <summary>
		/// General ruleset properties; InstallSettings reads the assert flag from them and
		/// GetReflectClasses scans their values for referenced classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private PropertyList properties;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool allowPackageDeclaration;

		/// <summary>
		/// classList and instanceList are parallel lists: instanceList[i] is a class and
		/// classList[i] holds its instances, either a collection value from SetInstances or an
		/// ArrayList built by AddInstance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList classList;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList instanceList;

		/// <summary>
		/// Hashers in insertion order; AddHasher skips a hasher already present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList hashers;

		/// <summary>
		/// All packages in registration order, with the default package first since the
		/// constructors add it before anything else.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList packages;

		/// <summary>
		/// Index of the packages by package name; GetPackage and every name-based lookup go through
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.Hashtable packagesByName;

		/// <summary>
		/// Package named "" that receives items with no package, the initial rule and actions, and
		/// the taskset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageFactory defaultPackage;

		/// <summary>
		/// Buffer the rule writer prints into; TakeContents empties it after each text request.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal StringWriter stringWriter;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleWriter ruleWriter;

		/// <summary>
		/// Created on the first AddPropertyTypeDeclaration; the property type lookups return null
		/// until then.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPropertyTypingFactory propertyDeclaration;

		/// <summary>
		/// Map from name to IlrHierarchicalProperty, created lazily, so it stays null until a
		/// declaration or SetHierarchicalProperties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary hierarchicalProperties;

		/// <summary>
		/// Registry handed to the package task and imported function searches of
		/// RulesetElementContainer; null until SetRulesetRegistry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRulesetRegistry registry;

        /// <summary>
        /// One map of binding statements for both parameters and return values, kept by variable
        /// name; GetBindStatementForVariable reads it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary bindingStatements;
        
        /// <summary>
        /// parametersByName and parameterList hold the same in variables, by name and in
        /// declaration order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary parametersByName;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList parameterList;

        /// <summary>
        /// Binding statements of the in parameters in the order added; their types feed
        /// GetReflectClasses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList parameterBindingStatements;

        /// <summary>
        /// Same pair of map and list for the out variables, filled by RecordReturnValue.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary returnValuesByName;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList returnValueList;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList returnBindingStatements;

        /// <summary>
        /// Overriding relations between rules, created on the first AddOverridingRelation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleOverridingFactory ruleOverriding;
        
        /// <summary>
        /// Builds the members derived from other fields; called last by both main constructors and
        /// by ReadObject, after contextClass is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private void InitMembers()
		{
			// A name from SetName or from deserialization is kept.
			if (name == null)
			{
				name = contextClass.GetName();
			}
			contextValue = new IlrContextValue(this);
			// Invariant number format, so printed numbers do not depend on the current culture.
			stringWriter = new StringWriter(System.Globalization.NumberFormatInfo.InvariantInfo);
			// The rule writer prints into stringWriter, which TakeContents later reads and clears.
			ruleWriter = new IlrRuleWriter(stringWriter);
		}

		/// <summary>
		/// Builds a factory whose context is the model's base context class, with empty collections
		/// and the default package registered.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory(IlrReflect reflect)
		{
            returnBindingStatements = new System.Collections.ArrayList(5);
            returnValueList = new System.Collections.ArrayList(5);
            returnValuesByName = new System.Collections.Hashtable();
            parameterBindingStatements = new System.Collections.ArrayList(5);
            parameterList = new System.Collections.ArrayList(5);
            parametersByName = new System.Collections.Hashtable();
            bindingStatements = new System.Collections.Hashtable();
            classList = new System.Collections.ArrayList(5);
            instanceList = new System.Collections.ArrayList(5);
            hashers = new System.Collections.ArrayList();
            packages = new System.Collections.ArrayList(5);
            packagesByName = new System.Collections.Hashtable();
            defaultPackage = null;
            properties = new PropertyList();
			allowPackageDeclaration = true;
			this.reflect = reflect;
			baseContextClass = reflect.BaseContextClass();
			contextClass = baseContextClass;
			// The default package is created once contextClass is set and is registered through
			// AddPackage, which makes it the first entry in packages.
			defaultPackage = new IlrPackageFactory(reflect, this, "");
			AddPackage(defaultPackage);
			// Called last because InitMembers reads contextClass to give the ruleset its default
			// name.
			InitMembers();
		}

		/// <summary>
		/// Maps the native type to a model class with the given model and chains to another
		/// constructor with the mapped class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory(IlrReflect reflect, System.Type contextClass) : this(reflect.MapClass(contextClass))
		{
		}
		
		/// <summary>
		/// Maps the XOM class through its own object model, cast to IlrReflect, and chains with the
		/// mapped class; the cast throws when that model is not an IlrReflect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory(IlrClass contextClass) : this(((IlrReflect)contextClass.GetObjectModel()).MapClass(contextClass))
		{
		}
		
		/// <summary>
		/// Builds a factory for a given context class, which must be the base context class or
		/// assignable to it; the model comes from the class itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetFactory(IlrReflectClass contextClass)
		{
            returnBindingStatements = new System.Collections.ArrayList(5);
            returnValueList = new System.Collections.ArrayList(5);
            returnValuesByName = new System.Collections.Hashtable();
            parameterBindingStatements = new System.Collections.ArrayList(5);
            parameterList = new System.Collections.ArrayList(5);
            parametersByName = new System.Collections.Hashtable();
            bindingStatements = new System.Collections.Hashtable();
            classList = new System.Collections.ArrayList(5);
            instanceList = new System.Collections.ArrayList(5);
            hashers = new System.Collections.ArrayList();
            packages = new System.Collections.ArrayList(5);
            packagesByName = new System.Collections.Hashtable();
            defaultPackage = null;
            properties = new PropertyList();
			allowPackageDeclaration = true;
			reflect = contextClass.GetReflect();
			baseContextClass = reflect.BaseContextClass();
			IlrReflectClass baseClass = baseContextClass; IlrReflectClass theClass = contextClass;
			// A class not assignable to the base context class is rejected with ArgumentException
			// before any package or writer is created.
			if (!baseClass.IsAssignableFrom(theClass))
			{
				throw new System.ArgumentException();
			}
			this.contextClass = theClass;
			defaultPackage = new IlrPackageFactory(reflect, this, "");
			AddPackage(defaultPackage);
			InitMembers();
		}

		/// <summary>Gets the reflection object model associated with the native class
		/// for this factory.
		/// </summary>
		/// 
		///
		/// <remarks>
		/// Gets the reflection object model associated with the native class
		/// for this factory.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflect GetReflect()
		{
			return reflect;
		}

		/// <summary>Gets the rule writer for this ruleset.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the rule writer for this ruleset.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleWriter GetRuleWriter()
		{
			return ruleWriter;
		}

		/// <summary>Sets the writer for rules.</summary>
		/// 
		///
		/// <remarks>
		/// Sets the writer for rules.
		/// </remarks>
		/// 
		///
		/// <param name="ruleWriter">the writer</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRuleWriter(IlrRuleWriter ruleWriter)
		{
			// TakeContents reads stringWriter, so text printed by a replacement writer bound to
			// another output is not returned by the ToLanguage methods.
			this.ruleWriter = ruleWriter;
		}

		/// <summary>Gets the name of the ruleset.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the name of the ruleset.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetName()
		{
			return name;
		}

        /// <summary>Sets the name of this ruleset.</summary>
        /// 
        ///
        /// <remarks>
        /// Sets the name of this ruleset.
        /// </remarks>
        /// 
        ///
        /// <param name="name">the name</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void SetName(string name)
		{
			// A null name is ignored, keeping the current one.
			if (name != null)
			{
				this.name = name;
			}
		}

		/// <summary>Gets the properties of this factory.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the properties of this factory.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PropertyList GetProperties()
		{
			return properties;
		}

		/// <summary>Gets the native class of this ruleset's context.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the native class of this ruleset's context.
		/// </remarks>
		/// 
		///
		/// <returns>the native <code>System.Type</code> of the context class.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Type GetContextClass()
		{
			// Native type behind the reflection context class.
			return contextClass.GetNativeClass();
		}

        /// <summary>Gets the XOM class of this ruleset's context, if any.</summary>
        /// 
        ///
        /// <remarks>
        /// Gets the XOM class of this ruleset's context, if any.
        /// </remarks>
        /// 
        ///
        /// <returns>an <code>IlrClass</code> if this ruleset factory is based on XOM,
        /// <code>null</code> otherwise.
        /// </returns>
        /// 
        ///
        /// <seealso cref="GetReflectContextClass"></seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClass GetXOMContextClass()
        {
            // Casts the XOM class to IlrClass; a null XOM class passes through the cast as null.
            return (IlrClass)contextClass.GetXOMClass();
        }

        /// <summary>Gets the reflection class of this ruleset's context.</summary>
        /// 
        ///
        /// <remarks>
        /// Gets the reflection class of this ruleset's context.
        /// </remarks>
        /// 
        ///
        /// <returns>the <code>IlrReflectClass</code> of the context.
        /// </returns>
        /// 
        ///
        /// <seealso cref="GetXOMContextClass"></seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectContextClass()
        {
            return contextClass;
        }

        /// <summary>Gets the context value object.</summary>
        /// 
        ///
        /// <remarks>
        /// Gets the context value object.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrContextValue GetContextValue()
		{
			return contextValue;
		}

		/// <summary>Sets the ruleset registry for this ruleset factory.</summary>
		/// 
		///
		/// <remarks>
		/// Sets the ruleset registry for this ruleset factory.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRulesetRegistry(IlrRulesetRegistry registry)
		{
			this.registry = registry;
		}

		/// <summary>Gets the ruleset registry set in this ruleset factory.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the ruleset registry set in this ruleset factory.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetRegistry GetRulesetRegistry()
		{
			return registry;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateInitialRule()
		{
			// The initial rule and initial actions are kept by the default package.
			defaultPackage.CreateInitialRule();
		}

        /// <summary>Adds an action which will be executed at rule engine initialization.</summary>
        /// 
        ///
        /// <remarks>
        /// Adds an action which will be executed at rule engine initialization.
        /// </remarks>
        /// 
        ///
        /// <param name="action">the <see cref="IlrStatement">IlrStatement</see> action to add.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddInitialAction(IlrStatement action)
		{
			defaultPackage.AddInitialAction(action);
		}

		/// <summary>Gets all initial actions declared in this ruleset factory.</summary>
		/// 
		///
		/// <remarks>
		/// Gets all initial actions declared in this ruleset factory.
		/// </remarks>
		/// 
		///
		/// <returns>an array of
		/// <see cref="IlrStatement">IlrStatement</see>
		/// .
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrStatement[] GetInitialActions()
		{
			return defaultPackage.GetInitialActions();
		}

		/// <summary>Adds a package to this ruleset factory.</summary>
		/// 
		///
		/// <remarks>
		/// Adds a package to this ruleset factory.
		/// </remarks>
		/// 
		///
		/// <param name="pkg">the package</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddPackage(IlrPackageFactory pkg)
		{
			// Sets the package's back-reference to this ruleset before registering it in list
			// order and by name.
			pkg.ruleset = this;
			packages.Add(pkg);
			ILOG.J2CsMapping.Collections.Collections.Put(packagesByName, pkg.name, pkg);
		}

		/// <summary>Returns the package with the specified name.</summary>
		/// 
		///
		/// <remarks>
		/// Returns the package with the specified name.
		/// </remarks>
		/// 
		///
		/// <returns>the package</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageFactory GetPackage(string name)
		{
			// A null name gives null instead of a map lookup.
			if (name == null)
			{
				return null;
			}
			IlrPackageFactory result = (IlrPackageFactory) ILOG.J2CsMapping.Collections.Collections.Get(packagesByName, name);
			return result;
		}

		/// <summary>Gets the default package.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the default package.
		/// </remarks>
		/// 
		///
		/// <returns>the default package</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageFactory GetDefaultPackage()
		{
			return defaultPackage;
		}

		/// <summary>Gets the packages.</summary>
		/// 
		///
		/// <remarks>
		/// Gets the packages.
		/// </remarks>
		/// 
		///
		/// <returns>the packages associated with this ruleset factory</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPackageFactory[] GetPackages()
		{
			// Copies into a new array, so callers cannot change the package list through it.
			int size = packages.Count;
			IlrPackageFactory[] result = new IlrPackageFactory[size];
			packages.CopyTo(result);
			return result;
		}
        
        /// <summary>
        /// Returns the live map, not a copy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.Hashtable GetPackagesByName()
		{
			return packagesByName;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRule(IlrRuleFactory rule)
		{
			// Items with no package go to the default package, named "". The package is looked up
			// here by name, so an item whose package is not registered in this factory is not
			// added.
			IlrPackageFactory pkgF = rule.GetPackage();
			string pkgName = pkgF == null ? "" : pkgF.name;
			IlrPackageFactory pkg = GetPackage(pkgName);
			if (pkg != null)
			{
				pkg.AddRule(rule);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveRule(IlrRuleFactory rule)
		{
			// Removal goes straight to the rule's own package object without a name lookup.
			IlrPackageFactory pkgF = rule.GetPackage();
			if (pkgF != null)
			{
				pkgF.RemoveRule(rule);
			}
		}
		
		/// <summary>Returns the rule with the specified name if it exists, <code>null</code>
		/// otherwise.
		/// </summary>
		/// 
		///
		/// <remarks>
		/// Returns the rule with the specified name if it exists, <code>null</code>
		/// otherwise.
		/// </remarks>
		/// 
		///
		/// <param name="name">the name of the rule to find.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleFactory GetRule(string name)
		{
			// Splits the qualified name into its package part and short name with
			// IlrPackageUtilities and searches only that package; an unknown package gives null.
			IlrPackageFactory pkg = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkg != null)
			{
				return pkg.GetRule(shortName);
			}
			return null;
		}

		/// <summary>Returns the number of rules in this ruleset.</summary>
		/// 
		///
		/// <remarks>
		/// Returns the number of rules in this ruleset.
		/// </remarks>
		/// 
		///
		/// <returns>the number of rules</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRuleCount()
		{
			// Sum of the rule counts of all packages.
			int size = packages.Count;
			int result = 0;
			for (int i = 0; i < size; i++)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				result += pkg.GetRuleCount();
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleFactory[] GetRules()
		{
			// Flattens the rules of all packages, in package order, into a fresh array.
			IList rules = GetRulesAsVector();
			int size = rules.Count;
			IlrRuleFactory[] result = new IlrRuleFactory[size];
			return (IlrRuleFactory[]) ILOG.J2CsMapping.Collections.Collections.ToArray(rules, result);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList GetRulesAsVector()
		{
			// Reads each package's rules collection directly and appends its items to a new list.
			int size = packages.Count;
			IList result = new System.Collections.ArrayList();
			for (int i = 0; i < size; i += 1)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				ILOG.J2CsMapping.Collections.Collections.AddAll(pkg.rules, result);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateRules()
		{
			// The iterator walks the new list built by GetRulesAsVector, so rules added later are
			// not seen.
			IList rules = GetRulesAsVector();
			return new IteratorAdapter(rules.GetEnumerator());
		}
		
		/// <summary>Finds all the functions with a most precise arguments than the others,
		/// and returns them into an <code>ArrayList</code>.
		/// </summary>
		/// 
		///
		/// <remarks>
		/// Finds all the functions with a most precise arguments than the others,
		/// and returns them into an <code>ArrayList</code>.
		/// </remarks>
		/// 
		///
		/// <param name="functions">the functions to isolate.</param>
		/// 
		///
		/// <returns>all functions in <code>functions</code>
		/// with the most precise arguments.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Collections.ArrayList FindMorePreciseFunction(System.Collections.ArrayList functions)
		{
			if (functions == null || functions.Count == 0)
			{
				return new System.Collections.ArrayList();
			}
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			// Starts with the first function as the best so far and compares each later one
			// against it, position by position over the arguments.
			IlrFunctionElement mostPreciseFunction = (IlrFunctionElement) functions[0];
			int size = functions.Count;
			IlrFunctionElement tmp = null;
			IlrReflectClass[] moreP = null;
			IlrReflectClass[] fctP = null;
			for (int i = 1; i < size; i++)
			{
				tmp = null;
				IlrFunctionElement fct = (IlrFunctionElement) functions[i];
				// moreP is indexed up to the candidate's length, so the best so far must take at
				// least as many arguments as each candidate.
				moreP = mostPreciseFunction.GetArgumentTypes();
				fctP = fct.GetArgumentTypes();
				int length = fctP.Length;
				for (int j = 0; j < length; j++)
				{
					// A position votes for the candidate when the best's parameter type accepts
					// the candidate's type there, and for the best otherwise; tmp records the
					// first vote.
					if (moreP[j].IsApplicable(fctP[j]))
					{
						if (tmp == null)
						{
							tmp = fct;
						}
						else
						{
							if (tmp != fct)
							{
								// ambiguity: we found two functions more precise than the others,
								// but not related to each other
								ILOG.J2CsMapping.Collections.Collections.Add(result, tmp);
								ILOG.J2CsMapping.Collections.Collections.Add(result, fct);
								// The returned pair is the current best followed by the candidate,
								// and the scan stops at once.
								return result;
							}
						}
					}
					else
					{
						if (tmp == null)
						{
							tmp = mostPreciseFunction;
						}
						else
						{
							if (tmp != mostPreciseFunction)
							{
								// ambiguity: we found two functions more precise than the others,
								// but not related to each other
								ILOG.J2CsMapping.Collections.Collections.Add(result, tmp);
								ILOG.J2CsMapping.Collections.Collections.Add(result, mostPreciseFunction);
								// Here tmp is the candidate, so the pair is the candidate followed
								// by the best.
								return result;
							}
						}
					}
				}
				// A unanimous vote for the candidate makes it the new best; with zero arguments
				// tmp stays null and the best is kept. Example: best f(A) and candidate f(B),
				// where A's parameter accepts B, give one vote for the candidate, so f(B) becomes
				// the best; f(A, B) against f(B, A) under the same relation splits the votes and
				// returns both.
				if (tmp != null)
				{
					mostPreciseFunction = tmp;
				}
			}
			// No split vote occurred, so the result holds the single best function.
			ILOG.J2CsMapping.Collections.Collections.Add(result, mostPreciseFunction);
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.Collections.ArrayList FindEqualsFunctions(IList functions)
		{
			// Returns the first pair, in list order, whose identifiers are equal, or an empty
			// list; functions must not be null.
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			int size = functions.Count;
			if (size == 0)
			{
				return result;
			}
			// Pairs are checked with i before j, so each pair is tested once. Example: identifiers
			// x, y, x give the first and third functions.
			for (int i = 0; i < size; i++)
			{
				IlrFunctionElement tmp1 = (IlrFunctionElement) functions[i];
				for (int j = i + 1; j < size; j++)
				{
					IlrFunctionElement tmp2 = (IlrFunctionElement) functions[j];
					if (tmp1.GetIdentifier().Equals(tmp2.GetIdentifier()))
					{
                        ILOG.J2CsMapping.Collections.Collections.Add(result, tmp1);
                        ILOG.J2CsMapping.Collections.Collections.Add(result, tmp2);
						return result;
					}
				}
			}
			return result;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddFunction(IlrFunctionFactory function)
		{
			// Same package routing as AddRule: no package means the default package, and an
			// unregistered package means the function is not added.
			IlrPackageFactory pkgF = function.GetPackage();
			string pkgName = pkgF == null ? "" : pkgF.name;
			IlrPackageFactory pkg = GetPackage(pkgName);
			if (pkg != null)
			{
				pkg.AddFunction(function);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RemoveFunction(IlrFunctionFactory function)
		{
			IlrPackageFactory pkgF = function.GetPackage();
			if (pkgF != null)
			{
				pkgF.RemoveFunction(function);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetMatchingFunction(string name, IlrValue[] args)
		{
			// Function lookups resolve the package from the qualified name and hand the short name
			// and argument data to that package's matching.
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetMatchingFunction(shortName, args);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetMatchingFunctions(string name, IlrReflectClass[] args)
		{
			// Returns null, not an empty list, when the package is unknown.
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetMatchingFunctions(shortName, args);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetMatchingFunction(string name, System.Type[] args)
		{
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetMatchingFunction(shortName, args);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetMatchingFunction(string name, IlrReflectClass[] args)
		{
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetMatchingFunction(shortName, args);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetFunction(string name, System.Type[] argTypes)
		{
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetFunction(shortName, argTypes);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetFunction(string name, IlrType[] argTypes)
		{
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetFunction(shortName, argTypes);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetFunctionCount()
		{
			// Sum of the function counts of all packages.
			int size = packages.Count;
			int result = 0;
			for (int i = 0; i < size; i++)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				result += pkg.GetFunctionCount();
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory[] GetFunctions()
		{
			// Flattens the functions of all packages, in package order, into a fresh array.
			IList functions = GetFunctionsAsVector();
			int size = functions.Count;
			IlrFunctionFactory[] result = new IlrFunctionFactory[size];
			return (IlrFunctionFactory[]) ILOG.J2CsMapping.Collections.Collections.ToArray(functions, result);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList GetFunctionsAsVector()
		{
			int size = packages.Count;
			IList result = new System.Collections.ArrayList();
			for (int i = 0; i < size; i += 1)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				ILOG.J2CsMapping.Collections.Collections.AddAll(pkg.functions, result);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateFunctions()
		{
			// The iterator walks a new list, so functions added later are not seen.
			IList functions = GetFunctionsAsVector();
			return new IteratorAdapter(functions.GetEnumerator());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string TakeContents()
		{
			// Clearing the builder after reading makes each text method return only its own
			// output; without it output would build up across calls.
			string s = stringWriter.ToString();
			stringWriter.GetStringBuilder().Length = 0;
			return s;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InstallSettings()
		{
			// The assert flag is optional; when absent the writer keeps its current setting.
			object value = properties.Get("ilog.rules.engine.useAssert", null);
			if (value == null)
			{
				return;
			}
			// The value must be a bool; any other type makes the unboxing cast throw.
			ruleWriter.SetUsingAssert(((bool) value));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage()
		{
			// Non-debug output of the whole ruleset.
			return ToLanguage(false);
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage(bool debug)
		{
			// Debug mode stays set on the writer for later single-item prints, which do not reset
			// it.
			ruleWriter.SetDebugMode(debug);
			InstallSettings();
			int size = packages.Count;
			// Packages print in registration order, default package first, all into the same
			// buffer before it is taken.
			for (int i = 0; i < size; i++)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				pkg.ToLanguage(ruleWriter);
			}
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string PrintRulesetParameters()
		{
			// Parameters are printed inside an import block built from the classes
			// GetReflectClasses collects; InstallSettings is not applied here.
			ruleWriter.BeginImports(GetReflectClasses(), true, false);
			ruleWriter.PrintRulesetParameters(this, true);
			ruleWriter.EndImports();
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage(IlrPackageFactory pkg)
		{
			InstallSettings();
			// Each single-item print applies the property settings, prints one element and returns
			// only its text.
			ruleWriter.Print(pkg);
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string PrintPackageVariables(IlrPackageFactory pkg)
		{
			InstallSettings();
			ruleWriter.PrintPackageLocalVariables(pkg);
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage(IlrRuleFactory rule)
		{
			InstallSettings();
			ruleWriter.Print(rule);
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage(IlrFunctionFactory function)
		{
			InstallSettings();
			ruleWriter.Print(function);
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage(IlrTaskFactory task)
		{
			InstallSettings();
			ruleWriter.Print(task);
			return TakeContents();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetXOMClasses()
		{
			// Keeps only classes that have a XOM class, in the collector's order.
			IList classList = GetReflectClasses();
			int size = classList.Count;
			System.Collections.ArrayList result = new System.Collections.ArrayList(size);
			for (int i = 0; i < size; i++)
			{
				IlrReflectClass theClass = (IlrReflectClass) classList[i];
				IlrType xomClass = theClass.GetXOMClass();
				if (xomClass != null)
				{
					result.Add((IlrClass) xomClass);
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList GetReflectClasses()
		{
			// Collects classes referenced by IlrValue property values, then the types of the
			// parameter and return binding statements, into one IlrClassCollector.
			IlrClassCollector helper = new IlrClassCollector();
			IIterator it = properties.Elements();
			while (it.HasNext())
			{
                PropertyListEntry entry = (PropertyListEntry)it.Next();
				object value_ = entry.Value;
				if (value_ is IlrValue)
				{
					((IlrValue) value_).ExploreValue(helper);
				}
			}
			int size = parameterBindingStatements.Count;
			for (int i = 0; i < size; i++)
			{
				IlrBindStatement stat = (IlrBindStatement) parameterBindingStatements[i];
				helper.DoClass(stat.GetType());
			}
			size = returnBindingStatements.Count;
			for (int i = 0; i < size; i++)
			{
				IlrBindStatement stat = (IlrBindStatement) returnBindingStatements[i];
				helper.DoClass(stat.GetType());
			}
			return helper.classes;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTasksetFactory GetTaskset()
		{
			// The taskset belongs to the default package.
			return defaultPackage.taskset;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddTask(IlrTaskFactory task)
		{
			// Same package routing as AddRule: no package means the default package, and an
			// unregistered package means the task is not added.
			IlrPackageFactory pkgF = task.GetPackage();
			string pkgName = pkgF == null ? "" : pkgF.name;
			IlrPackageFactory pkg = GetPackage(pkgName);
			if (pkg != null)
			{
				pkg.AddTask(task);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList GetTasksAsVector()
		{
			// Appends each package's task list, in package order.
			int size = packages.Count;
			IList result = new System.Collections.ArrayList();
			for (int i = 0; i < size; i += 1)
			{
				IlrPackageFactory pkg = (IlrPackageFactory) packages[i];
				ILOG.J2CsMapping.Collections.Collections.AddAll(pkg.GetTasksAsVector(), result);
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFactory[] GetTasks()
		{
			IList tasks = GetTasksAsVector();
			int size = tasks.Count;
			IlrTaskFactory[] result = new IlrTaskFactory[size];
			return (IlrTaskFactory[]) ILOG.J2CsMapping.Collections.Collections.ToArray(tasks, result);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskFactory GetTask(string name)
		{
			// Resolves the package from the qualified name and asks it for the short name; null
			// when the package is unknown.
			IlrPackageFactory pkgF = FindPackageFromName(name);
			string shortName = IlrPackageUtilities.FindShortName(name);
			if (pkgF != null)
			{
				return pkgF.GetTask(shortName);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPropertyDeclaration(IlrPropertyTypingFactory pptyDecl)
		{
			propertyDeclaration = pptyDecl;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyTypingFactory GetPropertyDeclaration()
		{
			return propertyDeclaration;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetPropertyType(string property)
		{
            // No declaration yet, so every property type is unknown (null).
            if (propertyDeclaration == null)
            {
                return null;
            }
            object result = propertyDeclaration.GetPropertyType(property);
            return result;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetXOMPropertyType(string property)
        {
            if (propertyDeclaration == null)
            {
                return null;
            }
            object result = propertyDeclaration.GetXOMPropertyType(property);
            return result;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddPropertyTypeDeclaration(object type, string pptyName)
		{
			// Creates the typing factory on first use with this factory's model.
			if (propertyDeclaration == null)
			{
				propertyDeclaration = new IlrPropertyTypingFactory(reflect);
			}
			propertyDeclaration.AddPropertyDeclaration(type, pptyName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DeclareHierarchicalProperty(IlrHierarchicalProperty ppty)
		{
			// The map is created on the first declaration and stores each property by its name.
			if (hierarchicalProperties == null)
			{
				hierarchicalProperties = new System.Collections.Hashtable();
			}
			ILOG.J2CsMapping.Collections.Collections.Put(hierarchicalProperties, ppty.GetName(), ppty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHierarchicalProperty GetHierarchicalProperty(string name)
		{
			// Null before any hierarchical property exists.
			if (hierarchicalProperties == null)
			{
				return null;
			}
			return (IlrHierarchicalProperty) ILOG.J2CsMapping.Collections.Collections.Get(hierarchicalProperties, name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDictionary GetHierarchicalProperties()
		{
			// May return null before any declaration, and returns the live map.
			return hierarchicalProperties;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetHierarchicalProperties(IDictionary ppties)
		{
			// Replaces the content: the map is cleared or created, then filled from ppties by
			// copying entries, so later changes to ppties are not seen; null ppties leaves it
			// empty.
			if (hierarchicalProperties == null)
			{
				hierarchicalProperties = new System.Collections.Hashtable();
			}
			else
			{
				hierarchicalProperties.Clear();
			}
			if (ppties != null)
			{
				ILOG.J2CsMapping.Collections.Collections.PutAll(hierarchicalProperties, ppties);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsHierarchicalProperty(string name)
		{
			// Uses the property type declaration, not the hierarchicalProperties map: true only
			// when the declared type is an IlrHierarchicalPropertyElement.
			object prop = GetPropertyType(name);
			return prop != null && prop is IlrHierarchicalPropertyElement;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrBindStatement GetBindStatementForVariable(string name)
		{
			// Looks in the shared map of parameter and return bindings.
			return (IlrBindStatement)ILOG.J2CsMapping.Collections.Collections.Get(bindingStatements, name);
		}

		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void RecordParameter(IlrVariable value_)
		{
            // Kept both by name and in declaration order.
            ILOG.J2CsMapping.Collections.Collections.Put(parametersByName, value_.GetName(), value_);
            parameterList.Add(value_);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddParameterBindingStatement(IlrBindStatement stat)
		{
            parameterBindingStatements.Add(stat);
            // Also stored in the shared bindingStatements map by name.
            ILOG.J2CsMapping.Collections.Collections.Put(bindingStatements, stat.GetName(), stat);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void RecordReturnValue(IlrVariable value_)
		{
            ILOG.J2CsMapping.Collections.Collections.Put(returnValuesByName, value_.GetName(), value_);
            returnValueList.Add(value_);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddReturnBindingStatement(IlrBindStatement stat)
		{
            returnBindingStatements.Add(stat);
            ILOG.J2CsMapping.Collections.Collections.Put(bindingStatements, stat.GetName(), stat);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRulesetVariable(int modifier, IlrType clazz, string name,
            IlrValue value_)
		{
            // Ruleset variable names must be simple: a name containing a dot throws
            // ArgumentException.
            int position = name.IndexOf('.');
            if (position != -1)
            {
                string msg = IlrMessages.Format(
                    "messages.Misc.11",
                    new object[]{name, "variables"});
                throw new System.ArgumentException(msg);
            }
            // Validation ignores the pattern bit: what remains must be 0, in (2), out (4) or both
            // (6). Example: 3 leaves 2 and passes, while 9 leaves 8 and throws.
            int pattern = modifier;
            if ((pattern & PATTERN_MODIFIER) != 0)
            {
                pattern = modifier & ~PATTERN_MODIFIER;
            }
            switch (pattern)
            {
                case 0:
                case IN_MODIFIER:
                case OUT_MODIFIER:
                case IN_MODIFIER | OUT_MODIFIER:
                    break;
                default:
                    {
                        string msg = IlrMessages.Format(
                            "messages.Parameters.6",
                            new object[]{IlNumber.ToString(modifier), name});
                        throw new System.ArgumentException(msg);
                    }
            }
            // Any in or out bit makes a ruleset parameter; otherwise the variable goes to the
            // default package, so 0 or 1 gives a package variable.
            if ((modifier & IN_MODIFIER) != 0
                || (modifier & OUT_MODIFIER) != 0)
            {
                AddRulesetParameter(modifier, clazz, name, value_);
            }
            else
            {
                AddPackageVariable(defaultPackage, clazz, name, value_);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRulesetParameter(int modifier, IlrType clazz,
            string name, IlrValue value_)
		{
            // Without a value the parameter gets ComputeInitialValue's default, for example 0 for
            // int and a null value for string.
            IlrReflectClass rtype = reflect.MapClass(clazz);
            if (value_ == null)
            {
                value_ = ComputeInitialValue(rtype);
            }
            // The binding statement carries the value for the binding; the variable carries name,
            // type and modifier for lookups.
            IlrBindStatement stat = new IlrBindStatement(name, rtype, value_, true);
            stat.SetModifier(PATTERN_MODIFIER);
            stat.SetModifier(modifier);
            IlrVariable variable = new IlrVariable(name, rtype, modifier);
            // The in bit is tested first, so a modifier of 6 is recorded only as a parameter, not
            // as a return value.
            if ((modifier & IN_MODIFIER) != 0)
            {
                RecordParameter(variable);
                AddParameterBindingStatement(stat);
            }
            else if ((modifier & OUT_MODIFIER) != 0)
            {
                RecordReturnValue(variable);
                AddReturnBindingStatement(stat);
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddPackageVariable(IlrPackageFactory pkgF, IlrType clazz, string name, IlrValue value_)
		{
            // A null package is ignored.
            if (pkgF != null)
            {
                pkgF.AddVariable(clazz, name, value_);
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable GetRulesetVariable(string name)
		{
            // Parameters are searched before return values, so a parameter wins when both share a
            // name.
            IlrVariable variable = 
                (IlrVariable)ILOG.J2CsMapping.Collections.Collections.Get(parametersByName, name);
            if (variable == null)
            {
                variable = (IlrVariable)ILOG.J2CsMapping.Collections.Collections.Get(returnValuesByName, name);
            }
            return variable;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable GetPackageVariable(string pkgName, string name)
		{
            // Null when the package name is unknown or null.
            IlrPackageFactory pkg = GetPackage(pkgName);
            if (pkg != null)
            {
                return pkg.GetVariable(name);
            }
            return null;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ModifierToString(int modifier)
		{
            // Concatenates in and out and ignores the pattern bit: 2 gives "in", 6 gives "inout",
            // and 0 or 1 gives "local".
            string s = "";
            if ((modifier & IN_MODIFIER) != 0)
            {
                s += "in";
            }
            if ((modifier & OUT_MODIFIER) != 0)
            {
                s += "out";
            }
            if ((modifier & IN_MODIFIER) == 0
                && (modifier & OUT_MODIFIER) == 0)
            {
                s += "local";
            }
            return s;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetParameters()
		{
            // The live lists are returned, so changes made by the caller affect the factory.
            return parameterList;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetReturnValues()
		{
            return returnValueList;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetParameterBindingStatements()
		{
            return parameterBindingStatements;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetReturnBindingStatements()
		{
            return returnBindingStatements;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetVariables(int modifier)
		{
            // The in bit wins over out; neither bit gives null, not an empty list.
            if ((modifier & IN_MODIFIER) != 0)
            {
                return GetParameters();
            }
            if ((modifier & OUT_MODIFIER) != 0)
            {
                return GetReturnValues();
            }
            return null;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddOverridingRelation(string name, System.Collections.ArrayList children)
		{
			// Created on first use; relations accumulate in one IlrRuleOverridingFactory.
			if (ruleOverriding == null)
			{
				ruleOverriding = new IlrRuleOverridingFactory();
			}
			ruleOverriding.AddRelation(name, children);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleOverridingFactory GetRuleOverriding()
		{
			return ruleOverriding;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRuleOverriding(IlrRuleOverridingFactory overriding)
		{
			this.ruleOverriding = overriding;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInstances(IlrReflectClass clazz, IlrValue instances)
		{
			// Appends a new class entry without looking for an existing one; GetClassList and
			// AddInstance use the first index found for a class.
			instanceList.Add(clazz);
			classList.Add(instances);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInstances(IlrClass clazz, IlrValue instances)
		{
			// The instances value must have a collection type in the model; otherwise an
			// ArgumentException names its class, the mapped class and the collection class.
			IlrReflectClass mappedClass = reflect.MapClass(clazz);
			IlrReflectClass listClass = instances.GetReflectType();
			IlrReflectClass collection = reflect.CollectionClass();
			if (!collection.IsApplicable(listClass))
			{
				string msg = IlrMessages.Format(
                    "messages.Instances.0",
					new object[]{listClass.GetName(),
                        mappedClass.GetName(), collection.GetName()});
				throw new System.ArgumentException(msg);
			}
			SetInstances(mappedClass, instances);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddInstance(IlrReflectClass clazz, IlrValue instance)
		{
            // A class seen for the first time gets a new ArrayList at the same index in both
            // lists; otherwise its existing entry, which must then be an ArrayList, receives the
            // instance.
            int index = instanceList.IndexOf(clazz);
            if (index == -1)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                classList.Add(list);
                instanceList.Add(clazz);
                list.Add(instance);
            }
            else
            {
                System.Collections.ArrayList list = (System.Collections.ArrayList)classList[index];
                list.Add(instance);
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddInstance(IlrClass clazz, IlrValue instance)
		{
			IlrReflectClass mappedClass = reflect.MapClass(clazz);
			IlrReflectClass listClass = instance.GetReflectType();
			// The instance's type must be accepted by the mapped class, else ArgumentException.
			if (!mappedClass.IsApplicable(listClass))
			{
				string msg = IlrMessages.Format(
                    "messages.Instances.0",
					new object[]{listClass.GetName(),
                        mappedClass.GetName(), mappedClass.GetName()});
				throw new System.ArgumentException(msg);
			}
			AddInstance(mappedClass, instance);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetClassList(IlrReflectClass clazz)
		{
            // Null when the class has no entry; otherwise the collection value or ArrayList stored
            // for it.
            int index = instanceList.IndexOf(clazz);
            if (index == -1)
            {
                return null;
            }
            return classList[index];
		}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetClassList()
		{
            // Live list of instance holders, parallel to GetInstanceList.
            return classList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetInstanceList()
		{
            // Live list of classes, parallel to GetClassList.
            return instanceList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetHasher(IlrType clazz, string name, IlrValue value_)
		{
            // Wraps name and type in a variable and pairs it with the value as one hasher.
            IlrVariable var_ = new IlrVariable(name, clazz);
            IlrHasher hasher = new IlrHasher(var_, value_);
            AddHasher(hasher);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void AddHasher(IlrHasher hasher)
		{
			// Contains uses the hasher's Equals, so equal hashers are stored once.
			if (!hashers.Contains(hasher))
			{
				ILOG.J2CsMapping.Collections.Collections.Add(hashers, hasher);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Collections.ArrayList GetHashers()
		{
            return hashers;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPackageFactory FindPackageFromName(string name)
		{
			// Only the package part of the qualified name is used, and GetPackage returns null for
			// a null name.
			string pkgName = IlrPackageUtilities.FindPackageName(name);
			return GetPackage(pkgName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRulesetElementContainer AsRulesetElementContainer()
		{
			// Each call returns a new adapter over the same factory state.
			return new IlrRulesetFactory.RulesetElementContainer(this);
		}

		
        /// <summary>
        /// Adapter exposing this factory's packages, rules, tasks, functions and parameters through
        /// IlrRulesetElementContainer; each lookup by package name returns null when that package
        /// is unknown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal class RulesetElementContainer : IlrRulesetElementContainer
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
            private IlrRulesetFactory outer_IlrRulesetFactory;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public RulesetElementContainer(IlrRulesetFactory ilrRulesetFactory)
			{
                outer_IlrRulesetFactory = ilrRulesetFactory;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList FindTasks(string pkgName, string name)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					// Task search goes through the factory's registry, which stays null until
					// SetRulesetRegistry.
					return pkg.FindTasks(outer_IlrRulesetFactory.registry, name);
				}
				return null;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetRulesInGroup(string groupName)
			{
				// Scans every rule of every package for the ilog.rules.group property equal to
				// groupName; a property value that is not a string makes the cast throw.
				IList rules = new System.Collections.ArrayList();
				foreach (IlrPackageFactory pkg in outer_IlrRulesetFactory.packages)
				{
					foreach (IlrRuleFactory rule in pkg.GetRules())
					{
						string prop = (string) rule.GetPropertyValue("ilog.rules.group");
						if (prop != null && groupName.Equals(prop))
						{
							ILOG.J2CsMapping.Collections.Collections.Add(rules, rule);
						}
					}
				}
				return rules;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrPackageElement GetDefaultPackage()
			{
				return outer_IlrRulesetFactory.GetDefaultPackage();
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrHierarchicalPropertyElement GetHierarchicalProperty(string name)
			{
				return outer_IlrRulesetFactory.GetHierarchicalProperty(name);
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetImportedMatchingFunctions(string pkgName, string name, IlrReflectClass[] args)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					// Wraps the package's result in a new ArrayList, so the caller gets its own
					// list.
					return new System.Collections.ArrayList(pkg.FindMatchingFunctions(outer_IlrRulesetFactory.registry, name, args));
				}
				return null;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetMatchingFunctionsFromPackage(string pkgName, string name, IlrReflectClass[] args)
			{
				// Defaults to REGULAR matching.
				return GetMatchingFunctionsFromPackage(pkgName, name, args, IlrReflectArgument.MatchKind.REGULAR);
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetMatchingFunctionsFromPackage(string pkgName, string name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					return new System.Collections.ArrayList(pkg.GetMatchingFunctions(name, args, matchKind));
				}
				return null;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrPackageElement GetPackage(string pkgName)
			{
				return outer_IlrRulesetFactory.GetPackage(pkgName);
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetPackages()
			{
				// Returns the factory's live package list, unlike the other list methods here,
				// which copy.
				return outer_IlrRulesetFactory.packages;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual object GetPropertyType(string name)
			{
				return outer_IlrRulesetFactory.GetPropertyType(name);
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrRuleElement GetRule(string pkgName, string name)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					return pkg.GetRule(name);
				}
				return null;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetRulesetParameters(int modifier)
			{
				// Returns copies of the lists; the in bit wins and neither bit gives null.
				if ((modifier & IN_MODIFIER) != 0)
				{
					return new System.Collections.ArrayList(outer_IlrRulesetFactory.GetParameters());
				}
				else
				{
					if ((modifier & OUT_MODIFIER) != 0)
					{
						return new System.Collections.ArrayList(outer_IlrRulesetFactory.GetReturnValues());
					}
				}
				return null;
			}


			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IlrTaskElement GetTask(string pkgName, string name)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					return pkg.GetTask(name);
				}
				return null;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual IList GetVariablesFromPackage(string pkgName)
			{
				IlrPackageFactory pkg = outer_IlrRulesetFactory.GetPackage(pkgName);
				if (pkg != null)
				{
					// Copies the package's variables into a new list.
					return new System.Collections.ArrayList(pkg.GetVariables());
				}
				return null;
			}
		}
	}
}
