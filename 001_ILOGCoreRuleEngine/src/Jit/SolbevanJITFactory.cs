/*
 * Declares the code generator's factory contracts: factories that accept a visitor with one Visit
 * overload per factory kind, adapters that prepare and complete class, annotation or enum
 * factories, a numeric conversion contract, and a writer hook for custom code.
 */
using System;
using System.IO;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit
{
	/// <summary>
	/// Root of the code generator factories; Accept dispatches to the matching SolbevanJITFactoryVisitor
	/// overload.
	/// </summary>
	public interface SolbevanJITFactory
	{
		void Clear();
		void Accept(SolbevanJITFactoryVisitor visitor);
	}

	public interface SolbevanJITClassFactoryAdapter
	{
		SolbevanJITClassFactory GetClassFactory();
		SolbevanJITExpr GetGetClassExpr(SolbevanJITType type);
		SolbevanJITExpr GetGetTypeExpr(SolbevanJITType type);
		void PrepareClassFactory();
		void CompleteClassFactory();
	}

	public interface SolbevanJITCSharpNumber
	{
		byte ToByte();
		short ToShort();
		int ToInt();
		long ToLong();
		float ToFloat();
		double ToDouble();
		sbyte ToSByte();
		UInt16 ToUShort();
		uint ToUInt();
		ulong ToULong();
		decimal ToDecimal();
		/// <summary>
		/// Besides the numeric conversions, a number can also be read as a DateTime.
		/// </summary>
		DateTime ToDate();
	}

	/// <summary>
	/// Adding a factory kind needs a new Visit overload here, and every visitor implementation must
	/// then provide it.
	/// </summary>
	public interface SolbevanJITFactoryVisitor
	{
		void Visit(SolbevanJITClassFactory factory);
		void Visit(SolbevanJITFieldFactory factory);
		void Visit(SolbevanJITConstructorFactory factory);
		void Visit(SolbevanJITMethodFactory factory);
		void Visit(SolbevanJITPropertyFactory factory);
	}

	public interface SolbevanJITAnnotationFactoryAdapter : SolbevanJITClassFactoryAdapter
	{
		void PrepareAnnotationFactory();
		void CompleteAnnotationFactory();
	}

	public interface SolbevanJITEnumFactoryAdapter : SolbevanJITClassFactoryAdapter
	{
		SolbevanJITConstructorFactory AddEnumConstructor(SolbevanJITLocal[] userParameters, SolbevanJITStat userBody);
		void PrepareEnumFactory();
		void CompleteEnumFactory();
	}

	public interface SolbevanJITCustomCodeWriter
	{
		/// <summary>
		/// Receives the code object untyped, together with a margin and a PC value, and writes its
		/// text to the given TextWriter.
		/// </summary>
		void PrintCustomCode(Object code, int margin, int PC, TextWriter writer);
	}
}
