/*
 * Groups helper types and constants for the object model: an adapter from the Selector interface
 * to IlrSelector, a serializable Kind with three predefined instances, a Platform enum, Selector
 * and Visitor callback interfaces, and two string constants. Only Kind holds state: a static array
 * of its instances, which ReadResolve searches by name.
 */
namespace ILOG.CoreRuleEngine.Bom
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using ILOG.CoreRuleEngine.Util;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrObjectModel_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class SelectorWrapper : IlrSelector
		{
			/// <summary>
			/// Wrapped selector. It is set once by the constructor, which throws on null, so the
			/// Accepts methods call through without checks.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			Selector oldSelector;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public SelectorWrapper(Selector oldSelector_0)
			{
				if (oldSelector_0 == null)
				{
					throw new System.NullReferenceException();
				}
				oldSelector = oldSelector_0;
			}
			/// <summary>
			/// Each Accepts overload forwards to the Selector method for the same element type. The
			/// overload is chosen by the argument's compile-time type, so an IlrClass argument
			/// reaches AcceptsClass.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Accepts(IlrEnum enumeration)
			{
				return oldSelector.AcceptsEnum(enumeration);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Accepts(IlrClass clazz)
			{
				return oldSelector.AcceptsClass(clazz);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Accepts(IlrMethod method)
			{
				return oldSelector.AcceptsMethod(method);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public bool Accepts(IlrAttribute attribute)
			{
				return oldSelector.AcceptsAttribute(attribute);
			}
		}

		// The kind of a BOM element.
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Kind
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private const int COUNT = 3; // Number of values

			[EditorBrowsable(EditorBrowsableState.Never)]
			private readonly string name;

			/// <summary>
			/// Declared above the three instances because static initializers run in textual order.
			/// Each instance stores itself here as it is created, so moving this array below them
			/// would leave it null and make type initialization fail.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			private static Kind[] VALUES = new Kind[COUNT];

			/// <summary>
			/// Slots 0 to 2 hold these instances, and COUNT must equal their number for
			/// ReadResolve's search to cover them all.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Kind NONNATIVE = VALUES[0] = new Kind("non native");

			[EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Kind NATIVE = VALUES[1] = new Kind("native");

			[EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Kind BUSINESS = VALUES[2] = new Kind("business");

			[EditorBrowsable(EditorBrowsableState.Never)]
			public Kind(string name_0)
			{
				name = name_0;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override string ToString()
			{
				return name;
			}

			/// <summary>This method supports deserialization and is not normally visible.</summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ReadResolve()
			{
				// Maps a deserialized Kind back to the shared instance with the same name, so
				// callers can compare Kinds by reference. For example, a copy named "native"
				// returns NATIVE, while a name matching none of the three throws IOException.
				for (int i = 0; i < COUNT; i++)
				{
					if (name.Equals(VALUES[i].name))
					{
						return VALUES[i];
					}
				}
				throw new System.IO.IOException("Cannot canonicalize " + "IlrObjectModel.Kind" + " " + this);
			}
		}

		// Java BOM or .Net BOM.
		public enum Platform { JAVA, DOTNET };

		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Selector
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool AcceptsEnum(IlrEnum enumeration);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool AcceptsClass(IlrClass aClass);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool AcceptsAttribute(IlrAttribute attribute);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool AcceptsMethod(IlrMethod method);
		}

		// Visitor for BOM elements.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Visitor
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool VisitPackage(IlrBomPackage pkg);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool VisitEnum(IlrEnum enumeration);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool VisitClass(IlrClass aClass);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool VisitAttribute(IlrAttribute attribute);
			[EditorBrowsable(EditorBrowsableState.Never)]
			bool VisitMethod(IlrMethod method);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string INCLUDED_PROPERTY = "includedFrom";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string FORMAT_PROPERTY = "ilog.rules.bom.format";
	}

}
