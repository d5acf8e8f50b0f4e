using System;
using System.Collections;
using System.Text;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// Identifiers of the vocabulary elements that verbalize an object model, and tests on its
	/// types.
	/// </summary>
	public static class IlrBOMVocabularyHelper
	{
		private static readonly string[] FloatTypes = { "float", "double", "decimal", "System.Single", "System.Double", "System.Decimal" };
		private static readonly string[] IntegerTypes = { "byte", "sbyte", "short", "ushort", "int", "uint", "long", "ulong",
			"System.Byte", "System.SByte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64" };

		/// <summary>
		/// The signature of a method: the declaring class, the name and the parameter types, all
		/// fully qualified, with no spaces: "ilog.rules.brl.Number.minus(ilog.rules.brl.Number)".
		/// </summary>
		public static string GetMethodSignature(IlrMethod method)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(method.GetDeclaringClass().GetFullyQualifiedName()).Append('.').Append(method.GetName()).Append('(');
			IList parameters = method.GetParameters();
			for (int i = 0; i < parameters.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(GetConceptIdentifier(((IlrParameter)parameters[i]).GetParameterType()));
			}
			return sb.Append(')').ToString();
		}

		/// <summary>The identifier of the concept of a type: its fully qualified name.</summary>
		public static string GetConceptIdentifier(IlrType type)
		{
			return type.GetFullyQualifiedName();
		}

		/// <summary>
		/// The identifier of the fact type of a member: the declaring class, '/', the member name
		/// and, for a method, its parameter types: "ilog.rules.brl.Number/isLessThan(ilog.rules.brl.Number)".
		/// </summary>
		public static string GetFactTypeIdentifier(IlrMember member)
		{
			string id = member.GetDeclaringClass().GetFullyQualifiedName() + "/" + member.GetName();
			if (member is IlrMethod)
			{
				string signature = GetMethodSignature((IlrMethod)member);
				id += signature.Substring(signature.IndexOf('('));
			}
			return id;
		}

		/// <summary>
		/// The concept of a type, else the concept that stands for it (System.Int32: number), as
		/// for a member of that type; an array type gives the concept of its elements.
		/// </summary>
		public static IlrConcept GetConcept(IlrVocabulary vocabulary, IlrType type)
		{
			while (type != null && type.IsArray())
				type = type.GetComponentType();
			if (type == null)
				return null;
			IlrConcept concept = vocabulary.GetConcept(GetConceptIdentifier(type));
			string mapped = concept == null ? IlrBOMVocabularyMapping.GetMapping(type).GetMappedConceptIdentifier(GetConceptIdentifier(type)) : null;
			return mapped == null ? concept : vocabulary.GetConcept(mapped);
		}

		/// <summary>
		/// True for arrays, the collection concept and classes that stand for .NET collections.
		/// </summary>
		public static bool IsCollection(IlrObjectModel objectModel, IlrType type)
		{
			if (type.IsArray())
				return true;
			string name = type.GetFullyQualifiedName();
			if (name == "ilog.rules.brl.Object[]" || name == "System.Collections.ICollection")
				return true;
			Type native = type.GetNativeClass();
			return native != null && typeof(ICollection).IsAssignableFrom(native);
		}

		public static bool IsFloat(IlrType type)
		{
			return Array.IndexOf(FloatTypes, NativeName(type)) >= 0;
		}

		public static bool IsInteger(IlrType type)
		{
			return Array.IndexOf(IntegerTypes, NativeName(type)) >= 0;
		}

		/// <summary>
		/// The name of the .NET type a class stands for (kept in its "original_type" property),
		/// else its own name.
		/// </summary>
		private static string NativeName(IlrType type)
		{
			return (type.GetPropertyValue("original_type") as string) ?? type.GetFullyQualifiedName();
		}
	}
}
