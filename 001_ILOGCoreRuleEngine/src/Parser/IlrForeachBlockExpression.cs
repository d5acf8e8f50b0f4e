/*
 * Checks and declares the loop variable of a foreach block during exploration. Explore resolves
 * the declared type and, when a collection expression was set, evaluates it and classifies its
 * type as collection, array or neither. If the type or the collection is unusable it reports an
 * error and stops. On success it binds the variable with the type's initial value. The method
 * always returns null, and its results are read back through the getters.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using System;
	using ILOG.J2CsMapping.Text;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Util;
	using ILOG.CoreRuleEngine.Data;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrForeachBlockExpression:IlrActionExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression collection;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTypeExpression type;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token variable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Boolean asArray;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue defaultValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.String name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue coll;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass rClass;
		/// <summary>
		/// Result codes of GetCollectionType; only ARRAY sets asArray.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static int NONE = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static int COLLECTION = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static int ARRAY = 2;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrForeachBlockExpression(IlrTypeExpression type_0, Token variable_1):base()
		{
			asArray = false;
			type = type_0;
			variable = variable_1;
			beginToken = type_0.GetBeginToken();
		}
		
		/// <summary>
		/// Also moves the end token to the expression's end, so the block's source range runs from
		/// the type to the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetCollectionExpression(IlrExpression expression)
		{
			collection = expression;
			endToken = expression.GetEndToken();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrErrorReporter reporter = parser.reporter;
			IlrSourceSupport support = parser.support;
			name = variable.image;
			rClass = type.GetClass(parser);
			
			// Unknown type: the error covers the type's tokens and no variable is bound.
			if (rClass == null)
			{
				IlrSourceZone zone1 = null;
				System.String message = null;
				message = IlrMessages.GetMessage("messages.Names.51", new System.Object[]{type.GetName()});
				zone1 = parser.MakeSourceZone(type.GetBeginToken(), type.GetEndToken());
				IlrParserError error1 = new IlrParserError(zone1, message, support, parser.currentDefinition);
				error1.errorPlace = parser.currentParsedSection;
				reporter.InsertError(error1);
				return null;
			}
			
			if (collection != null)
			{
				coll = collection.GetValue(explorer);
				// A collection that cannot be evaluated reports its own errors instead of a
				// foreach error.
				if (coll == null)
				{
					collection.InsertErrors(parser);
					return null;
				}
				int collectionType = GetCollectionType(rClass, coll.GetReflectType());
				if (collectionType == NONE)
				{
					System.String message = null;
					// The message names the variable when the collection value is a variable;
					// otherwise a generic message is used.
					if (coll is IlrVariable)
					{
						message = IlrMessages.Format("messages.Lang.50", new System.Object[]{((IlrVariable) coll).GetName()});
					}
					else
					{
						message = IlrMessages.GetMessage("messages.Lang.51");
					}
					IlrSourceZone zone = parser.MakeSourceZone(collection.GetBeginToken(), collection.GetEndToken());
					IlrParserError error = new IlrParserError(zone, message, support, parser.currentDefinition);
					error.errorPlace = parser.currentParsedSection;
					reporter.InsertError(error);
					return null;
				}
				// Without a collection expression these checks are skipped and asArray stays
				// false.
				asArray = (collectionType == ARRAY);
			}
			
			// The variable starts with the type's initial value and is declared to the parser over
			// the span from the begin token to the variable token.
			defaultValue = IlrRulesetFactory.ComputeInitialValue(rClass);
			IlrVariable var = new IlrVariable(name, defaultValue);
			explorer.AddBinding(var);
			parser.DeclareBinding(var, beginToken, variable);
			return null;
		}
		
		/// <summary>
		/// The collection class is tested first, so a type assignable to it counts as COLLECTION
		/// even if it is an array. For an array, a component type that is a subtype or a supertype
		/// of the declared type gives ARRAY, and an unrelated one gives NONE.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetCollectionType(IlrReflectClass type_0, IlrReflectClass enumType)
		{
			IlrReflect reflect = enumType.GetReflect();
			IlrReflectClass c_collection = null;
			c_collection = reflect.CollectionClass();
			if (c_collection.IsAssignableFrom(enumType))
				return COLLECTION;
			if (enumType.IsArray())
			{
				IlrReflectClass c_array_type = enumType.GetComponentClass();
				if (type_0.IsAssignableFrom(c_array_type) || c_array_type.IsAssignableFrom(type_0))
					return ARRAY;
				return NONE;
			}
			return NONE;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void BuildBlock(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
			support.IncrementLevel();
			support.DecrementLevel();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetName()
		{
			return name;
		}
		
		/// <summary>
		/// Hides Object.GetType, so through this class it returns the resolved reflect class, null
		/// before Explore, while through an object reference the runtime type is still returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetType()
		{
			return rClass;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetDefaultValue()
		{
			return defaultValue;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetCollection()
		{
			return coll;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Boolean AsArray()
		{
			return asArray;
		}
	}
}
