using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Class used to apply the changes to the BOM and process extended members
	/// </summary>
	public class BomBuilder
	{
		private const string RuleEngineFullName = "ILOG.Rules.RuleEngine";
		private const string RuleInstanceFullName = "ILOG.Rules.RuleInstance";

		private static TraceSwitch _traceSwitch;
		private ErrorMessageLog _messageLog;

		static BomBuilder()
		{
			_traceSwitch = new TraceSwitch("BomBuilderTraceSwitch", "BomBuilderTraceSwitch");
			// The level is copied from BomModel.TraceSwitch once, when the type is first used, so
			// later changes to the model switch are not seen here.
			_traceSwitch.Level = BomModel.TraceSwitch.Level;
		}

		/// <summary>
		/// Create the BOM builder of the specified model
		/// </summary>
		/// <param name="model">Model this builder is used on</param>
		public BomBuilder(BomModel model)
		{
			_model = model;
		}

		/// <summary>
		/// The model this builder is associated to
		/// </summary>
		/// <value>The model used by this BOM builder</value>
		public BomModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Utility function to get the class Trace Switch
		/// </summary>
		protected static TraceSwitch TraceSwitch
		{
			get { return _traceSwitch; }
		}

		/// <summary>
		/// Get or set the error message log.
		/// </summary>
		/// <remarks>
		/// If no error message log is set, error messages are ignored
		/// </remarks>
		public ErrorMessageLog MessageLog
		{
			get { return _messageLog; }
			set { _messageLog = value; }
		}

		#region Extender management

		/// <summary>
		/// Add the extended methods/properties of all type extenders
		/// </summary>
		protected void UpdateExtendedTypes()
		{
			foreach (BomTypeExtender extender in Model.TypeExtenders)
			{
				if (TraceSwitch.TraceVerbose)
				{
					Debug.WriteLine("Processing type extender " + extender.FullName);
				}

				// Both the extended type and its root must resolve; members are built against the
				// root type's TypeRef, so the first parameter of each extender method has to match
				// the root type, not the extended one.
				BomType extendedType = extender.ExtendedType;
				BomType extendedRootType = extender.GetRootExtendedType();
				if (extendedType != null && extendedRootType != null)
				{
					// type extended is known
					AddExtendedMembers(extender, extendedType, extendedRootType.TypeRef);
				}
				else if (_messageLog != null)
				{
					// type extended is not known: error
					string msg = ShellResources.GetString("BomError.CannotFindExtenderTarget", extender.FullName, extender.ExtendedTypeName);
					// Logged as a warning only; the extender is skipped and the remaining
					// extenders are still processed.
					_messageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, string.Empty, msg, extender.FullName));
				}
			}
		}

		/// <remarks>
		/// Called when extender are added after type extension resolution
		/// </remarks>
		internal void AddExtendedMembers(BomType type)
		{
			BomTypeExtender extender = type.Extender;

			if (extender != null)
			{
				AddExtendedMembers(extender, type, type.TypeRef);
			}
		}

		/// <summary>
		/// Update the extended member collection of the specified type with the
		/// members defined in the specified extender
		/// </summary>
		/// <param name="extender">Extender definition</param>
		/// <param name="extendedType">Type to extend</param>
		/// <param name="argTypeRef">Verbalization of the extended type</param>
		internal void AddExtendedMembers(BomTypeExtender extender, BomType extendedType, BomTypeRef argTypeRef)
		{
			BomRuntimeMemberCollection extMethods = CreateExtendedMethods(extender, extendedType, argTypeRef);
			extMethods.AddRange(CreateExtendedProperties(extender, extendedType, argTypeRef));

			// An empty member collection is replaced outright; otherwise the extended members are
			// appended, so running this twice on the same type adds the members twice.
			if (extendedType.RuntimeMembers.Count == 0)
			{
				extendedType.SetRuntimeMembers(extMethods);
			}
			else
			{
				// case when updating extenders of a non-user type !!!
				extendedType.RuntimeMembers.AddRange(extMethods);
			}
		}

		/// <summary>
		/// Create and return the collection of extended methods for the specified extender and type
		/// </summary>
		/// <param name="extender">Extender containing the method to extend</param>
		/// <param name="extendedType">The type for which members are extended</param>
		/// <param name="argTypeRef">Verbalization of the extended type</param>
		private BomRuntimeMemberCollection CreateExtendedMethods(BomTypeExtender extender, BomType extendedType, BomTypeRef argTypeRef)
		{
			BomRuntimeMemberCollection extMethods = new BomRuntimeMemberCollection();

			foreach (ILOG.Rules.BusinessObjectModel.ExtenderMethodAttribute exMethAttr in extender.MethodAttributes)
			{
				// Restricted to static methods (instance methods now handled ixbelix project)
				ILOG.Rules.BusinessObjectModel.MethodAttribute extenderMethodAttribute = exMethAttr as ILOG.Rules.BusinessObjectModel.MethodAttribute;

				if (extenderMethodAttribute != null)
				{
					BomMethod method = extender.RuntimeMembers[extenderMethodAttribute.MethodName] as BomMethod;
					string errorMessage = null;

					// check that the method associated to the attribute was found in the extender class
					if (method != null)
					{
						// check that the method is static
						if (method.IsStatic)
						{
							// check that it has the expected number of parameters 
							BomParameterCollection parameters = method.Parameters;
							bool okParams = true;

							// check for rule context flag
							if (extenderMethodAttribute.UseRuleContext)
							{
								// With a rule context, the signature must start with (RuleEngine,
								// RuleInstance, extended type), compared by full name for the
								// first two and by TypeRef identity for the third.
								okParams = (parameters.Count > 2 &&
									parameters[0].TypeRef.FullName.Equals(RuleEngineFullName) &&
									parameters[1].TypeRef.FullName.Equals(RuleInstanceFullName) &&
									parameters[2].TypeRef == argTypeRef);
							}
							else
							{
								// Without a rule context, the first parameter must be the extended
								// type itself, compared by TypeRef identity.
								okParams = (parameters.Count > 0 &&
									parameters[0].TypeRef == argTypeRef);
							}

							if (okParams)
							{
								extMethods.Add(new BomExtendedMethod(extendedType, method, extenderMethodAttribute.UseRuleContext));
							}
							else
							{
								errorMessage = ShellResources.GetString("BomError.ExtMethodParamMismatch");
							}
						}
						else
						{
							errorMessage = ShellResources.GetString("BomError.ExtenderMethodMustBeStatic", method.UniqueName);
						}
					}
					else
					{
						errorMessage = ShellResources.GetString("BomError.CannotFindExtenderMethod");
					}

					if (errorMessage != null && _messageLog != null)
					{
						// The resource strings are used as format patterns whose {0} receives the
						// display name of the method.
						errorMessage = string.Format(CultureInfo.InvariantCulture, errorMessage, BomMessage.GetDisplayName(extenderMethodAttribute.MethodName));
						_messageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, string.Empty, errorMessage, extenderMethodAttribute.MethodName));
					}
				}
			}

			return extMethods;
		}

		/// <summary>
		/// Create and return the collection of extended properties for the specified extender and type
		/// </summary>
		/// <param name="extender">Extender containing the method to extend</param>
		/// <param name="extendedType">The type for which members are extended</param>
		/// <param name="argTypeRef">Verbalization of the extended type</param>
		private BomRuntimeMemberCollection CreateExtendedProperties(BomTypeExtender extender, BomType extendedType, BomTypeRef argTypeRef)
		{
			BomRuntimeMemberCollection extProperties = new BomRuntimeMemberCollection();

			foreach (ILOG.Rules.BusinessObjectModel.ExtenderMethodAttribute exMethAttr in extender.MethodAttributes)
			{
				ILOG.Rules.BusinessObjectModel.PropertyAttribute extenderMethodAttribute = exMethAttr as ILOG.Rules.BusinessObjectModel.PropertyAttribute;

				if (extenderMethodAttribute != null)
				{
					string errorMessage = null;
					BomMethod method = extender.RuntimeMembers[extenderMethodAttribute.MethodName] as BomMethod;

					// check that the method associated to the attribute was found in the extender class
					if (method != null)
					{
						// check if the method is get or set
						if (method.Name.StartsWith("Set") || method.Name.StartsWith("Get"))
						{
							bool isGetMethod = method.Name.StartsWith("Get");
							string propertyName = method.Name.Substring(3);
							BomTypeRef propertyType;

							BomParameterCollection parameters = null;
							if (isGetMethod)
							{
								BomParameterCollection paramsOrig = method.Parameters;
								if (extenderMethodAttribute.UseRuleContext)
								{
									if (paramsOrig.Count > 2 &&
										paramsOrig[0].TypeRef.FullName.Equals(RuleEngineFullName) &&
										paramsOrig[1].TypeRef.FullName.Equals(RuleInstanceFullName) &&
										paramsOrig[2].TypeRef == argTypeRef)
									{
										// The leading context and target parameters are stripped;
										// whatever is left becomes the indexer parameters, e.g. 5
										// parameters with a rule context leave 2.
										if (paramsOrig.Count == 3)
										{
											parameters = BomParameterCollection.EmptyParameters;
										}
										else
										{
											parameters = new BomParameterCollection();
											parameters.AddRange(paramsOrig, 3, paramsOrig.Count - 3);
										}
									}
								}
								else if (paramsOrig.Count > 0 && paramsOrig[0].TypeRef == argTypeRef)
								{
									if (paramsOrig.Count == 1)
									{
										parameters = BomParameterCollection.EmptyParameters;
									}
									else
									{
										parameters = new BomParameterCollection();
										parameters.AddRange(paramsOrig, 1, paramsOrig.Count - 1);
									}
								}

								propertyType = method.DeclaredType;
							}
							else // set method
							{
								BomParameterCollection paramsOrig = method.Parameters;
								if (extenderMethodAttribute.UseRuleContext)
								{
									// A setter needs one more parameter than a getter, because the
									// last parameter carries the value.
									if (paramsOrig.Count > 3 &&
										paramsOrig[0].TypeRef.FullName.Equals(RuleEngineFullName) &&
										paramsOrig[1].TypeRef.FullName.Equals(RuleInstanceFullName) &&
										paramsOrig[2].TypeRef == argTypeRef)
									{
										if (paramsOrig.Count == 4)
										{
											parameters = BomParameterCollection.EmptyParameters;
										}
										else
										{
											parameters = new BomParameterCollection();
											// Skips the three leading parameters and the trailing
											// value, e.g. 6 parameters give indexer parameters 3
											// and 4 (count 6 - 4 = 2).
											parameters.AddRange(paramsOrig, 3, paramsOrig.Count - 4);
										}
									}
								}
								else if (paramsOrig.Count > 1 && paramsOrig[0].TypeRef == argTypeRef)
								{
									if (paramsOrig.Count == 2)
									{
										parameters = BomParameterCollection.EmptyParameters;
									}
									else
									{
										parameters = new BomParameterCollection();
										// Skips the target and the trailing value, e.g. 4
										// parameters give indexer parameters 1 and 2 (count 4 - 2
										// = 2).
										parameters.AddRange(paramsOrig, 1, paramsOrig.Count - 2);
									}
								}

								// The value type comes from the last parameter; this runs even
								// when the parameter check failed, so it is read before parameters
								// is known to be non-null.
								propertyType = paramsOrig[paramsOrig.Count - 1].TypeRef;
							}

							if (parameters != null)
							{
								// The key includes the indexer signature, e.g.
								// "Ns.Customer.Rate[...]", so overloads with different parameters
								// become separate properties.
								string propertyFullName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}{2}",
									extendedType.FullName,
									propertyName,
									parameters.Count == 0 ?
										string.Empty :
										string.Format("[{0}]", BomUtilities.GetParametersString(parameters, true)));

								BomProperty extProperty = extProperties[propertyFullName] as BomProperty;

								if (extProperty != null)
								{
									// property exists, check that the declared type is the same and merge
									if (extProperty.DeclaredType == propertyType && extProperty.CanRead != isGetMethod)
									{
										BomMethod extMethod = new BomExtendedMethod(extendedType, method, extenderMethodAttribute.UseRuleContext);

										if (isGetMethod)
										{
											extMethod.Name = "get_" + propertyName;
											extProperty.SetGetMethod(extMethod);
										}
										else
										{
											if (!extMethod.IsStatic)
											{
												// Non-static setters are flagged as updating object
												// state.
												BomMemberProperties.SetUpdateObjectState(extMethod, true);
											}
											extMethod.Name = "set_" + propertyName;
											extProperty.SetSetMethod(extMethod);
										}
									}
									else
									{
										// On a mismatch the whole property is dropped, including
										// the accessor that was registered earlier.
										extProperties.Remove(extProperty);
										errorMessage = ShellResources.GetString("BomError.ExtPropertyTypeMismatch");
									}
								}
								else
								{
									BomMethod extMethod = new BomExtendedMethod(extendedType, method, extenderMethodAttribute.UseRuleContext);

									if (isGetMethod)
									{
										extMethod.Name = "get_" + propertyName;
									}
									else
									{
										if (!extMethod.IsStatic)
										{
											BomMemberProperties.SetUpdateObjectState(extMethod, true);
										}
										extMethod.Name = "set_" + propertyName;
									}

									extProperties.Add(new BomExtendedProperty(
										extendedType,
										propertyName,
										isGetMethod ? extMethod : null,
										isGetMethod ? null : extMethod,
										propertyType,
										parameters));
								}
							}
							else
							{
								errorMessage = ShellResources.GetString("BomError.ExtMethodParamMismatch");
							}
						}
						else
						{
							errorMessage = ShellResources.GetString("BomError.BadExtendedPropertyGetSet");
						}
					}
					else
					{
						errorMessage = ShellResources.GetString("BomError.CannotFindExtenderMethod");
					}

					if (errorMessage != null && _messageLog != null)
					{
						errorMessage = string.Format(CultureInfo.InvariantCulture, errorMessage, BomMessage.GetDisplayName(extenderMethodAttribute.MethodName));
						_messageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, string.Empty, errorMessage, extenderMethodAttribute.MethodName));
					}
				}
			}

			return extProperties;
		}

		#endregion

		#region Member Creation

		/// <summary>
		/// Create a get method for the specified property
		/// </summary>
		/// <param name="property">Property for which get method must be created</param>
		protected BomMethod CreatePropertyGetter(BomProperty property)
		{
			BomMethod method = new BomMethod(property.DeclaringType, "get_" + property.Name, property.DeclaredType);
			method.IsStatic = property.IsStatic;

			BomParameterCollection parameters = new BomParameterCollection();
			// The indexer parameters are copied into a new collection so that the accessor does
			// not share its list with the property.
			if (property.Parameters.Count > 0)
			{
				parameters.AddRange(property.Parameters, 0, property.Parameters.Count);
			}
			method.SetParameters(parameters);
			return method;
		}

		/// <summary>
		/// Create a get method for the specified property
		/// </summary>
		/// <param name="declaringType">Type for which method must be created</param>
		/// <param name="propertyName">Property name</param>
		/// <param name="declaredType">Type of the property value</param>
		/// <param name="isStatic">True if the method is static</param>
		/// <param name="parameters">Parameters of the property</param>
		protected BomMethod CreatePropertyGetter(BomType declaringType, string propertyName, BomTypeRef declaredType, bool isStatic, BomParameterCollection parameters)
		{
			BomMethod method = new BomMethod(declaringType, "get_" + propertyName, declaredType);
			method.IsStatic = isStatic;

			BomParameterCollection newParams = new BomParameterCollection();
			if (parameters.Count > 0)
			{
				newParams.AddRange(parameters, 0, parameters.Count);
			}
			method.SetParameters(newParams);
			return method;
		}

		/// <summary>
		/// Create a set method for the specified property
		/// </summary>
		/// <param name="property">Property for which set method must be created</param>
		protected BomMethod CreatePropertySetter(BomProperty property)
		{
			BomMethod method = new BomMethod(property.DeclaringType, "set_" + property.Name, _model.GetTypeRef("System.Void"));
			method.IsStatic = property.IsStatic;

			BomParameterCollection parameters = new BomParameterCollection();
			if (property.Parameters.Count > 0)
			{
				parameters.AddRange(property.Parameters, 0, property.Parameters.Count);
			}
			// The value parameter always comes last, after any indexer parameters, matching the
			// setter layout expected by CreateExtendedProperties.
			parameters.Add(new BomParameter("value", property.DeclaredType));

			method.SetParameters(parameters);

			return method;
		}

		/// <summary>
		/// Create a set method for the specified property
		/// </summary>
		/// <param name="declaringType">Type for which method must be created</param>
		/// <param name="propertyName">Property name</param>
		/// <param name="declaredType">Type of the property value</param>
		/// <param name="isStatic">True if the method is static</param>
		/// <param name="parameters">Parameters of the property</param>
		protected BomMethod CreatePropertySetter(BomType declaringType, string propertyName, BomTypeRef declaredType, bool isStatic, BomParameterCollection parameters)
		{
			BomMethod method = new BomMethod(declaringType, "set_" + propertyName, _model.GetTypeRef("System.Void"));
			method.IsStatic = isStatic;

			BomParameterCollection newParams = new BomParameterCollection();
			if (parameters.Count > 0)
			{
				newParams.AddRange(parameters, 0, parameters.Count);
			}
			newParams.Add(new BomParameter("value", declaredType));

			method.SetParameters(newParams);

			return method;
		}

		/// <summary>
		/// Get the type 'bool'
		/// </summary>
		private BomTypeRef GetBoolTypeRef()
		{
			// If System.Boolean is not yet in the model, it is imported through reflection so that
			// comparison results always have a type.
			BomTypeRef boolTypeRef = _model.TypeRefs["System.Boolean"];
			if (boolTypeRef == null)
			{
				// make sure the 'System.Boolean' type is present
				BomReflectionBuilder reflectionBuilder = new BomReflectionBuilder(_model);
				reflectionBuilder.ImportType(typeof(System.Boolean));
				boolTypeRef = _model.TypeRefs["System.Boolean"];
			}
			return boolTypeRef;
		}

		/// <summary>
		/// Create a comparison operator method for the specified type
		/// </summary>
		/// <param name="type">parent type of the comparison method</param>
		/// <param name="name">name of the method</param>
		/// <param name="translation">translation of the method</param>
		/// <param name="text">Text of the method output</param>
		/// <param name="parametersText">optional short formatter for method parameters</param>
		/// <returns>a comparison operator method for the specified type</returns>
		public BomMethod CreateComparisonOperator(BomType type, String name, String translation, String text, String parametersText)
		{
			BomTypeRef boolTypeRef = GetBoolTypeRef();

			// create the method
			BomMethod result = new BomMethod(type, name, boolTypeRef,
				new BomParameter[] { new BomParameter("rhs", type.TypeRef) });

			// set main attributes
			BomMemberProperties.SetTranslation(result, translation);
			BomMemberProperties.SetDisplayText(result, text);
			if (parametersText != null)
				BomMemberProperties.SetShortFormatter(result, parametersText);
			BomMemberProperties.SetVisible(result, true);
			return result;
		}

		/// <summary>
		/// Create an arithmetic operator method for the specified type
		/// </summary>
		/// <param name="type">parent type of the comparison method</param>
		/// <param name="name">name of the method</param>
		/// <param name="translation">translation of the method</param>
		/// <param name="text">Text of the method output</param>
		/// <returns>an arithmetic operator method for the specified type</returns>
		private BomMethod CreateArithmeticOperator(BomType type, String name, String translation, String text)
		{
			// create the method
			BomMethod result = new BomMethod(type, name, type.TypeRef,
				new BomParameter[] { new BomParameter("operand", type.TypeRef) });
			BomMemberProperties.SetTranslation(result, translation);
			BomMemberProperties.SetDisplayText(result, text);
			BomMemberProperties.SetVisible(result, true);
			return result;
		}

		/// <summary>
		/// Set all the operators for the specified numeric type
		/// </summary>
		/// <param name="type">Numeric type for which operators must be added</param>
		/// <param name="members">Current methods of this type, null means no methods are defined.
		/// This argument can be null</param>
		/// <returns>Complete collection of methods for the specified type</returns>
		protected BomRuntimeMemberCollection AddNumericOperators(BomType type, BomRuntimeMemberCollection members)
		{
			// The shared empty collection is replaced before adding, so the shared instance is
			// never modified; a null argument is replaced by a new collection as well.
			if (members == null || members == BomRuntimeMemberCollection.EmptyRuntimeMembers)
			{
				members = new BomRuntimeMemberCollection();
			}

			members.Add(CreateComparisonOperator(type, "Equals", "({this} == {0})",
				"{this} equals {0}", "= {0}"));

			members.Add(CreateComparisonOperator(type, "DoesNotEqual", "({this} != {0})",
				"{this} does not equal {0}", "≠ {0}")); // &#x2260;

			members.Add(CreateComparisonOperator(type, "IsLessThan", "({this} < {0})",
				"{this} is less than {0}", "< {0}"));

			members.Add(CreateComparisonOperator(type, "IsLessThanOrEquals", "({this} <= {0})",
				"{this} is at most {0}", "≤ {0}"));

			members.Add(CreateComparisonOperator(type, "IsGreaterThan", "({this} > {0})",
				"{this} is more than {0}", "> {0}"));

			members.Add(CreateComparisonOperator(type, "IsGreaterThanOrEquals", "({this} >= {0})",
				"{this} is at least {0}", "≥ {0}"));

			members.Add(CreateArithmeticOperator(type, "Add", "({this} + {0})", "{this} + {0}"));

			members.Add(CreateArithmeticOperator(type, "Subtract", "({this} - {0})", "{this} - {0}"));

			members.Add(CreateArithmeticOperator(type, "Multiply", "({this} * {0})", "{this} * {0}"));

			members.Add(CreateArithmeticOperator(type, "Divide", "({this} / {0})", "{this} / {0}"));

			BomTypeRef boolTypeRef = GetBoolTypeRef();

			// extension method <type>:IsBetween(<type> min, <type> max)
			BomMethod method = new BomMethod(type, "IsBetween", boolTypeRef,
				new BomParameter[] { new BomParameter("min", type.TypeRef), new BomParameter("max", type.TypeRef) });
			// The translation uses {this} for the receiver and {0} and {1} for min and max; e.g. 5
			// IsBetween(1, 5) becomes ((5 >= 1) && (5 <= 5)), which is true.
			BomMemberProperties.SetTranslation(method, "(({this} >= {0}) && ({this} <= {1}))");
			// The bracket style marks the bounds: "[" and "]" facing inward include a bound, and
			// when they face outward the bound is excluded, as in the variants below.
			BomMemberProperties.SetShortFormatter(method, "[{0},{1}]");
			BomMemberProperties.SetDisplayText(method, "{this} is between {0} and {1}");
			BomMemberProperties.SetVisible(method, true);
			members.Add(method);

			// extension method <type>:IsBetweenEE(<type> min, <type> max)
			method = new BomMethod(type, "IsBetweenEE", boolTypeRef,
				new BomParameter[] { new BomParameter("min", type.TypeRef), new BomParameter("max", type.TypeRef) });
			BomMemberProperties.SetTranslation(method, "(({this} > {0}) && ({this} < {1}))");
			BomMemberProperties.SetShortFormatter(method, "]{0},{1}[");
			BomMemberProperties.SetDisplayText(method, "{this} is strictly between {0} and {1}");
			BomMemberProperties.SetVisible(method, true);
			members.Add(method);

			// extension method <type>:IsBetweenEI(<type> min, <type> max)
			method = new BomMethod(type, "IsBetweenEI", boolTypeRef,
				new BomParameter[] { new BomParameter("min", type.TypeRef), new BomParameter("max", type.TypeRef) });
			BomMemberProperties.SetTranslation(method, "(({this} > {0}) && ({this} <= {1}))");
			BomMemberProperties.SetShortFormatter(method, "]{0},{1}]");
			BomMemberProperties.SetDisplayText(method, "{this} is more than {0} and at most {1}");
			BomMemberProperties.SetVisible(method, true);
			members.Add(method);

			// extension method <type>:IsBetweenIE(<type> min, <type> max)
			method = new BomMethod(type, "IsBetweenIE", boolTypeRef,
				new BomParameter[] { new BomParameter("min", type.TypeRef), new BomParameter("max", type.TypeRef) });
			BomMemberProperties.SetTranslation(method, "(({this} >= {0}) && ({this} < {1}))");
			BomMemberProperties.SetShortFormatter(method, "[{0},{1}[");
			BomMemberProperties.SetDisplayText(method, "{this} is at least {0} and less than {1}");
			BomMemberProperties.SetVisible(method, true);
			members.Add(method);

			return members;
		}

		#endregion

		private BomModel _model;
	}
}
