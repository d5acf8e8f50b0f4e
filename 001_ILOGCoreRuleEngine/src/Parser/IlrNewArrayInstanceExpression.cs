/*
 * Builds the typed value for an array creation expression, either from explicit dimension sizes or
 * from a brace initializer. GetValue picks the initializer path whenever init values were parsed,
 * and the size path otherwise. The initializer path evaluates the nested brace lists recursively
 * and infers the dimension count and the per-level lengths. It then either converts every leaf to
 * a declared or binding-derived component type, or infers a common component type from the leaves
 * themselves. The size path evaluates the sizes inside a class scope of the component type,
 * requires them to be int-assignable and pads missing trailing sizes with -1.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
	
	using Factory = ILOG.CoreRuleEngine.Factory;
	using Bom = ILOG.CoreRuleEngine.Bom;
	using System.ComponentModel;
	
	using System.Collections;
	using Collections = ILOG.J2CsMapping.Collections.Collections;
	
	using System;
	using Util = ILOG.CoreRuleEngine.Util;
	
	/// <summary>
	/// Syntax node for array creation; the tokens kept here let it report its own source span, and
	/// GetValue turns it into a Factory.IlrNewArrayInstanceValue.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrNewArrayInstanceExpression:IlrNaryExpression
	{
		// 'new' token
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token newToken;
		
		// '{' token
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token initValueOpen;
		
		// '}' token
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token initValueClose;
		
		// component type
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrSimpleTypeExpression type;
		
		// init values
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList initValues;
		
		// true => a new array instance is created
		// false => keep the dimension but no instance is created. 
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool realArray = true;
		
		/// <summary>
		/// Form with sizes only: initValues stays null, so GetValue takes the size path, and the
		/// dims are handed to the base class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		// constructor given arguments
		internal IlrNewArrayInstanceExpression(Token newToken_0, IlrSimpleTypeExpression type_1, IlrArgumentList dims):base(dims)
		{
			this.newToken = newToken_0;
			this.type = type_1;
		}
		
		/// <summary>
		/// Bare brace initializer with no 'new' and no type; the base gets null, so CheckEmpty
		/// succeeds, and the component type must come from the binding type or from the values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		// constructor given initial values
		internal IlrNewArrayInstanceExpression(Token begin, Token end, ArrayList initValues_0):base(null)
		{
			this.initValueOpen = begin;
			this.initValueClose = end;
			this.initValues = initValues_0;
		}
		
		
		/// <summary>
		/// limits must hold at least two tokens: index 0 is '{' and index 1 is '}'.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		// given type and initial values
		internal IlrNewArrayInstanceExpression(Token newToken_0, IlrSimpleTypeExpression type_1, IlrArgumentList dims, Token[] limits, ArrayList initValues_2):base(dims)
		{
			this.newToken = newToken_0;
			this.initValueOpen = limits[0];
			this.initValueClose = limits[1];
			this.type = type_1;
			this.initValues = initValues_2;
		}
		
		
		
		/// <summary>
		/// The span starts at 'new' when present, then at the type, and for a bare initializer at
		/// '{'.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
		{
			if (newToken != null)
			{
				return newToken;
			}
			else if (type != null)
			{
				return type.GetBeginToken();
			}
			else
			{
				return initValueOpen;
			}
		}
		
		
		/// <summary>
		/// With an initializer the span ends at '}'; otherwise it ends at the closing token of the
		/// size list, falling back to the end of the type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
		{
			if (initValues != null)
			{
				return initValueClose;
			}
			else
			{
				if (argumentList != null)
				{
					return argumentList.close;
				}
				else
				{
					return type.GetEndToken();
				}
			}
		}
		
		/// <summary>
		/// Pads the evaluated sizes up to dim entries with constant -1 for unspecified dimensions;
		/// for example sizes [3] with dim 2 become [3, -1]. When there are already dim or more
		/// sizes, the same array is returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrValue[] CompleteArguments(Factory.IlrReflect reflect, Factory.IlrValue[] args, int dim)
		{
			Factory.IlrValue[] larg = args;
			
			int n = args.Length;
			if (n < dim)
			{
				larg = new Factory.IlrValue[dim];
				Array.Copy(args, 0, larg, 0, n);
				for (int i = n; i < dim; i++)
				{
					larg[i] = new Factory.IlrConstantValue(reflect, - 1);
				}
			}
			return larg;
		}
		
		/// <summary>
		/// Each size must be assignable to the int type; the first that is not records one error
		/// and stops the check, and an empty array passes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckArguments(IlrRulesetParser parser_0, Factory.IlrValue[] args)
		{
			Factory.IlrReflect reflect = parser_0.reflect;
			int n = args.Length;
			for (int i = 0; i < n; i++)
			{
				Factory.IlrValue arg = args[i];
				Factory.IlrReflectClass argType = arg.GetReflectType();
				if (!reflect.IntType().IsAssignableFrom(argType))
				{
					string message = Util.Prefs.IlrMessages.GetMessage("messages.Lang.33");
					MakeError(parser_0, message);
					return false;
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// Initializer path: validates that no sizes were given, evaluates the values, settles the
		/// component type, infers dimensions and lengths, then converts or infers types before
		/// building the value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrValue GetValueWhenInitialValues(IlrRuleExplorer explorer)
		{
			// An initializer cannot be combined with explicit sizes, so a non-empty size list is
			// an error here.
			bool isEmpty = CheckEmpty(argumentList);
			if (!isEmpty)
			{
				string message = Util.Prefs.IlrMessages.GetMessage("messages.Lang.32");
				MakeError(explorer.parser, message);
				return null;
			}
			
			IlrRulesetParser parser = explorer.parser;
			// The result mirrors the brace nesting, with sublists for inner braces; null means
			// some element failed and its errors are already recorded.
			ArrayList lvalues = ComputeInitValues(explorer, initValues);
			if (lvalues == null)
			{
				return null;
			}
			
			Factory.IlrReflectClass componentType = null;
			if (type != null)
			{
				componentType = type.GetClass(parser);
				if (componentType == null)
				{
					AddError(type.error);
					return null;
				}
			}
			else
			{
				// Without a declared type, the binding type's innermost component is used, so a
				// binding of type int[][] gives int; if there is no binding type, componentType
				// stays null and is inferred below.
				if (explorer.currentBindingType != null)
				{
					componentType = InferComponentType(explorer.currentBindingType);
				}
			}
			
			// dim is a one-element array used as an out parameter; lengths receives the nested
			// length structure built by InferDimensions.
			ArrayList lengths = new ArrayList();
			int[] dim = new int[1];
			bool isOk = InferDimensions(parser, dim, lvalues, lengths);
			if (!isOk)
			{
				string message = Util.Prefs.IlrMessages.GetMessage("messages.Names.100");
				MakeError(explorer.parser, message);
				return null;
			}
			
			// d is the total number of array levels. ConvertValues starts at d - 1 because
			// top-level leaves must themselves be arrays of d - 1 levels; with {{1,2},{3}}, d is 2
			// and the innermost leaves must be the plain component type.
			int d = dim[0];
			if (componentType != null)
			{
				lvalues = ConvertValues(explorer.parser, componentType, lvalues, d - 1);
				if (lvalues == null)
				{
					return null;
				}
			}
			else
			{
				// componentType is null in this branch, so leaves with no type reduce to the
				// Object class. InferType returns the array class of the common type, and
				// InferComponentType strips every array level again.
				Factory.IlrReflectClass clazz = InferType(parser, componentType, lvalues, new ArrayList());
				if (clazz == null)
				{
					return null;
				}
				componentType = InferComponentType(clazz);
			}
			
			// When realArray is false, non-primitive component types are widened to the Object
			// class, while primitives keep their own type.
			if (!realArray && !componentType.IsPrimitive())
			{
				componentType = parser.GetReflect().ObjectClass();
			}
			
			Factory.IlrNewArrayInstanceValue value_ = new Factory.IlrNewArrayInstanceValue(componentType, d, lengths, lvalues);
			value_.SetRealArray(realArray);
			// The value's array type is taken from the reflect type the new value computes for
			// itself.
			value_.SetArrayType(value_.GetReflectType());
			return value_;
		}
		
		
		/// <summary>
		/// Size path: resolves the component type, evaluates and validates the sizes, then builds
		/// the value from the sizes and the dimension count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrValue GetValueWithoutInitialValues(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			
			Factory.IlrReflectClass componentType = null;
			if (type != null)
			{
				componentType = type.GetClass(parser);
				if (componentType == null)
				{
					AddError(type.error);
					return null;
				}
			}
			else
			{
				if (explorer.currentBindingType != null)
				{
					// With neither a declared type nor a binding type, componentType stays null
					// here.
					componentType = InferComponentType(explorer.currentBindingType);
				}
			}
			
			
			if (!realArray && !componentType.IsPrimitive())
			{
				componentType = parser.GetReflect().ObjectClass();
			}
			
			// With no size list, args stays null and dim stays 0 in the built value.
			Factory.IlrValue[] args = null;
			int dim = 0;
			if (argumentList != null)
			{
				// Size expressions are evaluated inside a class scope of the component type. The
				// early return on bad sizes closes the scope first.
				explorer.BeginClassScope(componentType);
				args = GetArgumentValues(explorer);
				// A null args means evaluating a size expression failed; in both failure cases the
				// scope is closed before returning.
				bool isOk = (args != null && CheckArguments(parser, args));
				if (!isOk)
				{
					explorer.EndClassScope();
					return null;
				}
				// The number of bracket levels comes from argumentList.dimension, which can exceed
				// the number of sizes given.
				args = CompleteArguments(parser.GetReflect(), args, argumentList.dimension);
				dim = args.Length;
				explorer.EndClassScope();
			}
			
			Factory.IlrNewArrayInstanceValue value_ = new Factory.IlrNewArrayInstanceValue(componentType, args, dim);
			value_.SetRealArray(realArray);
			value_.SetArrayType(value_.GetReflectType());
			return value_;
		}
		
		/// <summary>
		/// Dispatches on whether an initializer was parsed; a bare initializer always has
		/// initValues, so it never reaches the size path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Factory.IlrValue GetValue(IlrRuleExplorer explorer)
		{
			// whether asking for initial values
			if (initValues != null)
			{
				return GetValueWhenInitialValues(explorer);
			}
			else
			{
				return GetValueWithoutInitialValues(explorer);
			}
		}
		
		
		/// <summary>
		/// Returns a converted copy of values, with the same nesting, so the caller's list is not
		/// modified. A leaf at nesting depth k must match componentType wrapped in (dimension - k)
		/// array levels. Any failing leaf records an error and makes the whole call return null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList ConvertValues(IlrRulesetParser parser, Factory.IlrReflectClass componentType, ArrayList values, int dimension)
		{
			ArrayList result = new ArrayList(values);
			int n = values.Count;
			for (int i = 0; i < n; i++)
			{
				object value_Renamed = result[i];
				// A nested list is converted recursively with one array level fewer.
				if (value_Renamed is IList)
				{
					ArrayList converted = ConvertValues(parser, componentType, (ArrayList)value_Renamed, dimension - 1);
					if (converted == null)
					{
						return null;
					}
					result[i] = converted;
				}
				else
				{
					Factory.IlrValue lvalue = (Factory.IlrValue)value_Renamed;
					Factory.IlrReflectClass type = lvalue.GetReflectType();
					
					// Builds the expected leaf type; with int as componentType and dimension 1
					// this is int[].
					Factory.IlrReflectClass cType = componentType;
					for (int j = 0; j < dimension; j++)
					{
						cType = cType.GetReflectArrayClass();
					}
					
					if (type != cType)
					{
						// cases t = null, t.isPrimitive()
						if (type == null)
						{
							// A leaf with no reflect type is rejected only when the component type
							// is primitive; otherwise it is kept unchanged.
							if (componentType.IsPrimitive())
							{
								string message = Util.Prefs.IlrMessages.GetMessage("messages.Assign.6");
								MakeError(parser, message);
								return null;
							}
							continue;
						}
						
						// case t != null and !t.isAssignableTo(cType)
						if (!cType.IsAssignableFrom(type))
						{
							// When the types are not directly assignable, a primitive target may
							// still accept the value. With autoboxing, a reference target is
							// reduced to its unboxed primitive, and the result is boxed back to
							// cType.
							Factory.IlrReflectClass primTargetClass = null;
							bool mustBox = false;
							// t should may be assigned to cType, 
							// see if this is because of primitive types
							if (cType.IsPrimitive())
							{
								primTargetClass = cType;
							}
							else
							{
								if (parser.reflect.IsAutoboxing())
								{
									primTargetClass = (Factory.IlrReflectClass) Factory.IlrValue.UnboxType(cType);
									mustBox = true;
								}
							}
							
							if (primTargetClass != null)
							{
								// The leaf is already the needed primitive, so it only needs
								// boxing when the target is a reference type.
								if (primTargetClass == lvalue.GetReflectType())
								{
									if (mustBox)
									{
										result[i] = lvalue.Box(cType);
									}
									continue;
								}
								
								if (lvalue.IsConstant())
								{
									Factory.IlrConstantValue cst = (Factory.IlrConstantValue)lvalue;
									
									// test if assignment is allowed
									if (cst.GetValue() != null && primTargetClass.IsAssignableFrom(cst.GetReflectType(), cst.GetValue()))
									{
										Factory.IlrValue converted = ConvertConstant(primTargetClass, cst.GetValue());
										if (mustBox)
										{
											result[i] = converted.Box(cType);
										}
										else
										{
											result[i] = converted;
										}
										continue;
									}
								}
								
							}
							
							
							// Every other mismatch records an error naming the leaf type and the
							// expected type.
							string message2 = Util.Prefs.IlrMessages.Format("messages.Assign.7", new object[]{lvalue.GetReflectType().GetFullyQualifiedName(), cType.GetFullyQualifiedName()});
							MakeError(parser, message2);
							return null;
						}
						
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Re-creates a constant with the target primitive type by comparing it against long, int,
		/// short, byte, char and float in turn. Any other target gets a double. Char is produced
		/// through a 32-bit integer conversion followed by a cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrValue ConvertConstant(Factory.IlrReflectClass targetClass, object value_Renamed)
		{
			Factory.IlrReflect reflect = targetClass.GetReflect();
			if (reflect.GetLongType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, System.Convert.ToInt64(value_Renamed));
			}
			if (reflect.GetIntType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, System.Convert.ToInt32(value_Renamed));
			}
			if (reflect.GetShortType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, System.Convert.ToInt16(value_Renamed));
			}
			if (reflect.GetByteType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, System.Convert.ToByte(value_Renamed));
			}
			if (reflect.GetCharType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, (char) System.Convert.ToInt32(value_Renamed));
			}
			if (reflect.GetFloatType() == targetClass)
			{
				return new Factory.IlrConstantValue(reflect, System.Convert.ToSingle(value_Renamed));
			}
			return new Factory.IlrConstantValue(reflect, System.Convert.ToDouble(value_Renamed));
		}
		
		/// <summary>
		/// Folds a list of classes into one common class, or returns null after recording an error;
		/// a null or empty list returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrReflectClass CheckTypeCoherence(IlrRulesetParser parser, IList classes)
		{
			if (classes == null)
			{
				return null;
			}
			
			// With no entries, the loop never runs and result stays null.
			int n = classes.Count;
			
			Factory.IlrReflectClass clazz;
			Factory.IlrReflectClass result = null;
			Factory.IlrReflect reflect = parser.GetReflect();
			string message = null;
			for (int i = 0; i < n; i++)
			{
				clazz = (Factory.IlrReflectClass) classes[i];
				// A null entry becomes the Object class when it comes first, but it is an error
				// once a primitive class has been chosen.
				if (clazz == null)
				{
					if (result == null)
					{
						result = reflect.ObjectClass();
					}
					else if (result.IsPrimitive())
					{
						message = Util.Prefs.IlrMessages.GetMessage("messages.Names.100");
						MakeError(parser, message);
						return null;
					}
					continue;
				}
				
				// case where classes[i] != null
				if (result == null)
				{
					result = clazz;
					continue;
				}
				
				// Once the result is primitive, every later class must be primitive too. The later
				// class replaces the result when clazz.IsApplicable(result) holds.
				if (result.IsPrimitive())
				{
					if (!clazz.IsPrimitive())
					{
						message = Util.Prefs.IlrMessages.GetMessage("messages.Names.100");
						MakeError(parser, message);
						return null;
					}
					if (clazz.IsApplicable(result))
					{
						result = clazz;
					}
					continue;
				}
				
				// On the .NET platform, a primitive class cannot join a non-primitive result.
				if (parser.reflect.GetPlatform() == Bom.IlrObjectModel_Constants.Platform.DOTNET)
				{
					if (clazz.IsPrimitive())
					{
						message = Util.Prefs.IlrMessages.GetMessage("messages.Names.100");
						MakeError(parser, message);
						return null;
					}
				}
				
				// For reference types, the wider of the two classes wins, and unrelated classes
				// fall back to the Object class; for example, a subclass followed by its base
				// class gives the base class.
				if (clazz.IsAssignableFrom(result))
				{
					result = clazz;
				}
				else if (!result.IsAssignableFrom(clazz))
				{
					result = reflect.ObjectClass();
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds in classes a tree parallel to values: leaves become their reflect types and
		/// sublists become nested lists. It reduces that tree to a common class and returns the
		/// array class of it. For {{1,2},{3}}, the tree [[int,int],[int]] gives int[] per row, so
		/// the result is int[][]. The recursive call's own return value is not used; only the list
		/// it fills matters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrReflectClass InferType(IlrRulesetParser parser, Factory.IlrReflectClass compType, IList values, IList classes)
		{
			if (values == null)
			{
				return null;
			}
			
			int n = values.Count;
			for (int i = 0; i < n; i++)
			{
				object value_Renamed = values[i];
				if (value_Renamed is IList)
				{
					IList list = (IList) value_Renamed;
					IList types = new ArrayList();
					InferType(parser, compType, list, types);
					Collections.Add(classes, types);
				}
				else
				{
					Factory.IlrValue leaf = (Factory.IlrValue) value_Renamed;
					Factory.IlrReflectClass type = leaf.GetReflectType();
					Collections.Add(classes, type);
				}
			}
			IList newClasses = new ArrayList(classes.Count);
			Factory.IlrReflectClass result = Reduce(parser, compType, classes, newClasses);
			
			if (result != null)
			{
				return result.GetReflectArrayClass();
			}
			return null;
		}
		
		/// <summary>
		/// Replaces null entries with compType, or with the Object class when compType is null.
		/// Each nested list is reduced to its common class wrapped in one array level. If a nested
		/// list fails, null is returned at once; otherwise the flat result goes through
		/// CheckTypeCoherence.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrReflectClass Reduce(IlrRulesetParser parser, Factory.IlrReflectClass compType, IList classes, IList newClasses)
		{
			int n = classes.Count;
			for (int i = 0; i < n; i++)
			{
				object clazz = classes[i];
				if (clazz == null)
				{
					if (compType == null)
					{
						Collections.Add(newClasses, parser.GetReflect().ObjectClass());
					}
					else
					{
						Collections.Add(newClasses, compType);
					}
				}
				else if (clazz is Factory.IlrReflectClass)
				{
					Factory.IlrReflectClass cl = (Factory.IlrReflectClass) clazz;
					Collections.Add(newClasses, cl);
				}
				else
				{
					IList list = new ArrayList();
					Factory.IlrReflectClass result_Renamed = Reduce(parser, compType, (IList) clazz, list);
					if (result_Renamed != null)
					{
						Collections.Add(newClasses, result_Renamed.GetReflectArrayClass());
					}
					else
					{
						return null;
					}
				}
			}
			
			return CheckTypeCoherence(parser, newClasses);
		}
		
		
		/// <summary>
		/// Strips every array level, so int[][] gives int, while a non-array class is returned as
		/// is.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Factory.IlrReflectClass InferComponentType(Factory.IlrReflectClass clazz)
		{
			Factory.IlrReflectClass type = clazz;
			while (type.IsArray())
			{
				type = type.GetComponentClass();
			}
			return type;
		}
		
		
		/// <summary>
		/// Counts array levels of a value's type, so int[][] gives 2; a value with no type or a
		/// non-array type gives -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int InferDimension(Factory.IlrValue value_Renamed)
		{
			Factory.IlrReflectClass type = value_Renamed.GetReflectType();
			if (type == null || !type.IsArray())
			{
				return - 1;
			}
			
			int result = 0;
			for (Factory.IlrReflectClass t = type; t.IsArray(); t = t.GetComponentClass())
			{
				result++;
			}
			return result;
		}
		
		/// <summary>
		/// True when every entry is a plain value whose type is not an array, with untyped values
		/// counting as scalars. A sublist or an array-typed value gives false, and an empty list
		/// gives true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckOneDimension(IList values)
		{
			int n = values.Count;
			for (int i = 0; i < n; i++)
			{
				object o = values[i];
				if (!(o is Factory.IlrValue))
				{
					return false;
				}
				Factory.IlrValue lvalue = (Factory.IlrValue) o;
				Factory.IlrReflectClass type = lvalue.GetReflectType();
				if (type != null)
				{
					if (type.IsArray())
					{
						return false;
					}
				}
			}
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckEmpty(IlrArgumentList argumentList_0)
		{
			return argumentList_0 == null || argumentList_0.arguments == null || argumentList_0.arguments.Count == 0;
		}
		
		/// <summary>
		/// Evaluates the initializer tree recursively, keeping the nesting. A failing leaf records
		/// its errors and the loop continues, so every failing leaf in this list is reported before
		/// null is returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList ComputeInitValues(IlrRuleExplorer explorer, ArrayList initValues_0)
		{
			Factory.IlrValue lvalue = null;
			int n = initValues_0.Count;
			IlrExpression expression = null;
			object entry = null;
			// The result list is created up front, so an empty initializer yields an empty list
			// rather than null.
			ArrayList res = new ArrayList();
			bool errorsHappened = false;
			for (int i = 0; i < n; i++)
			{
				entry = initValues_0[i];
				if (entry is ArrayList)
				{
					ArrayList l = ComputeInitValues(explorer, (ArrayList) entry);
					if (l != null)
					{
						res.Add(l);
					}
				}
				else
				{
					expression = (IlrExpression) entry;
					lvalue = expression.GetValue(explorer);
					if (lvalue != null)
					{
						res.Add(lvalue);
					}
					else
					{
						AddErrors(expression);
						errorsHappened = true;
					}
				}
			}
			if (errorsHappened)
			{
				return null;
			}
			return res;
		}
		
		/// <summary>
		/// Writes the number of array levels into dim[0] and fills lengths. A flat list adds a
		/// single constant holding its count. Otherwise there is one entry per element: the nested
		/// lengths of a sublist, or null for an array-valued leaf. All elements must have the same
		/// depth. For {{1,2},{3}}, lengths becomes [[2],[1]] and dim[0] is 2.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool InferDimensions(IlrRulesetParser parser, int[] dim, ArrayList values, ArrayList lengths)
		{
			Factory.IlrReflect reflect = parser.reflect;
			int n = values.Count;
			
			bool oneDimension = CheckOneDimension(values);
			Factory.IlrConstantValue ctok = null;
			
			bool ok = true;
			if (oneDimension)
			{
				dim[0] = 1;
				ctok = new Factory.IlrConstantValue(reflect, values.Count);
				lengths.Add(ctok);
				return true;
			}
			
			// One single-slot array per element receives that element's depth from the recursive
			// call or from InferDimension.
			int[][] d = new int[n][];
			object entry = null;
			for (int i = 0; i < n; i++)
			{
				d[i] = new int[1];
				entry = values[i];
				if (entry is ArrayList)
				{
					ArrayList l = new ArrayList();
					ok = InferDimensions(parser, d[i], (ArrayList) entry, l);
					if (!ok)
					{
						return false;
					}
					lengths.Add(l);
				}
				else
				{
					d[i][0] = InferDimension((Factory.IlrValue) entry);
					// A scalar leaf mixed with sublists has depth -1, so it fails here; the caller
					// records the error.
					if (d[i][0] <= 0)
					{
						return false;
					}
					lengths.Add(null);
				}
			}
			
			int p = 0;
			
			// The first element's depth is the reference, and any other depth records a typing
			// error. The list is never empty here, because an empty list counts as one-dimensional
			// above.
			for (int i = 0; i < n; i++)
			{
				if (i == 0)
				{
					p = d[i][0];
				}
				if (p != d[i][0])
				{
					string message = Util.Prefs.IlrMessages.GetMessage("messages.Typing.60");
					MakeError(parser, message);
					return false;
				}
			}
			
			// The result is one level more than the shared depth of the elements; two int[] leaves
			// give 2.
			dim[0] = p + 1;
			return true;
		}
	}
}
#pragma warning restore 1591
