/*
 * Declares the native-value services used by the JIT. These are a reflection entry point, an
 * expression reduction step, and a default value for each of fourteen kinds: bool, the eight sized
 * integers, float, double, char, decimal and DateTime. A grid of IsX and GetX overloads relates
 * those kinds, excluding bool, and is keyed by source parameter type. The overload that runs is
 * therefore fixed at compile time by the argument's static type. Within a source type, each GetX
 * has an IsX with the same parameter, apart from GetDate(char). Typed GetX(FieldInfo) methods, one
 * per kind, end the contract.
 */
using System;
using System.Reflection;

using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit
{



	public interface SolbevanJITNativeInterpreter
	{



		SolbevanJITReflect GetReflect();



		/// <summary>
		/// Takes an expression and returns an expression. The result may be a different object, so
		/// callers should keep the returned value rather than assume the argument was changed in
		/// place.
		/// </summary>
		SolbevanJITExpr Reduce(SolbevanJITExpr expression);



		/// <summary>
		/// There is one default per kind, matching the kinds of GetX(FieldInfo) and the literal
		/// expression nodes. The contract fixes only the return type, not the value, so callers
		/// should not hard-code zero or false.
		/// </summary>
		bool GetDefaultBoolean();



		byte GetDefaultByte();



		short GetDefaultShort();



		int GetDefaultInt();



		long GetDefaultLong();



		float GetDefaultFloat();



		double GetDefaultDouble();



		char GetDefaultChar();



		sbyte GetDefaultSByte();



		ushort GetDefaultUShort();



		uint GetDefaultUInt();



		ulong GetDefaultULong();



		decimal GetDefaultDecimal();



		DateTime GetDefaultDate();



		/// <summary>
		/// These checks take a byte source and cover twelve targets, every kind except bool and
		/// byte. With no IsByte(byte), a byte argument to IsByte binds through implicit widening to
		/// IsByte(short).
		/// </summary>
		bool IsShort(byte value_ren);



		bool IsInt(byte value_ren);



		bool IsLong(byte value_ren);



		bool IsFloat(byte value_ren);

 

		bool IsDouble(byte value_ren);



		bool IsChar(byte value_ren);



		bool IsSByte(byte value_ren);



		bool IsUShort(byte value_ren);



		bool IsUInt(byte value_ren);



		bool IsULong(byte value_ren);



		bool IsDecimal(byte value_ren);



		bool IsDate(byte value_ren);



		/// <summary>
		/// The sbyte-source checks have the same shape: twelve targets, omitting bool and sbyte
		/// itself.
		/// </summary>
		bool IsByte(sbyte value_ren);



		bool IsShort(sbyte value_ren);



		bool IsInt(sbyte value_ren);



		bool IsLong(sbyte value_ren);



		bool IsFloat(sbyte value_ren);



		bool IsDouble(sbyte value_ren);



		bool IsChar(sbyte value_ren);



		bool IsUShort(sbyte value_ren);



		bool IsUInt(sbyte value_ren);



		bool IsULong(sbyte value_ren);



		bool IsDecimal(sbyte value_ren);



		bool IsDate(sbyte value_ren);



		/// <summary>
		/// The short-source checks cover twelve targets, with no IsShort(short).
		/// </summary>
		bool IsByte(short value_ren);



		bool IsInt(short value_ren);



		bool IsLong(short value_ren);



		bool IsFloat(short value_ren);



		bool IsDouble(short value_ren);



		bool IsChar(short value_ren);



		bool IsSByte(short value_ren);



		bool IsUShort(short value_ren);



		bool IsUInt(short value_ren);



		bool IsULong(short value_ren);

 

		bool IsDecimal(short value_ren);



		bool IsDate(short value_ren);



		/// <summary>
		/// The ushort-source checks omit IsUShort(ushort); a ushort argument there widens to
		/// IsUShort(int).
		/// </summary>
		bool IsByte(ushort value_ren);



		bool IsShort(ushort value_ren);



		bool IsInt(ushort value_ren);



		bool IsLong(ushort value_ren);



		bool IsFloat(ushort value_ren);



		bool IsDouble(ushort value_ren);



		bool IsChar(ushort value_ren);



		bool IsSByte(ushort value_ren);



		bool IsUInt(ushort value_ren);



		bool IsULong(ushort value_ren);



		bool IsDecimal(ushort value_ren);



		bool IsDate(ushort value_ren);



		/// <summary>
		/// The int-source checks have no IsInt(int). An int variable passed to IsInt binds to
		/// IsInt(long), since long widens to float, double and decimal and so is the better match.
		/// </summary>
		bool IsByte(int value_ren);



		bool IsShort(int value_ren);



		bool IsLong(int value_ren);



		bool IsFloat(int value_ren);



		bool IsDouble(int value_ren);



		bool IsChar(int value_ren);



		bool IsSByte(int value_ren);



		bool IsUShort(int value_ren);



		bool IsUInt(int value_ren);



		bool IsULong(int value_ren);



		bool IsDecimal(int value_ren);



		bool IsDate(int value_ren);



		/// <summary>
		/// The uint-source checks cover twelve targets, omitting bool and uint.
		/// </summary>
		bool IsByte(uint value_ren);



		bool IsShort(uint value_ren);



		bool IsInt(uint value_ren);



		bool IsLong(uint value_ren);



		bool IsFloat(uint value_ren);



		bool IsDouble(uint value_ren);



		bool IsChar(uint value_ren);



		bool IsSByte(uint value_ren);



		bool IsUShort(uint value_ren);



		bool IsULong(uint value_ren);

 

		bool IsDecimal(uint value_ren);



		bool IsDate(uint value_ren);



		/// <summary>
		/// The long-source checks cover twelve targets, omitting bool and long.
		/// </summary>
		bool IsByte(long value_ren);



		bool IsShort(long value_ren);



		bool IsInt(long value_ren);



		bool IsFloat(long value_ren);



		bool IsDouble(long value_ren);



		bool IsChar(long value_ren);



		bool IsSByte(long value_ren);



		bool IsUShort(long value_ren);



		bool IsUInt(long value_ren);



		bool IsULong(long value_ren);



		bool IsDecimal(long value_ren);



		bool IsDate(long value_ren);



		/// <summary>
		/// The ulong-source checks cover twelve targets, omitting bool and ulong.
		/// </summary>
		bool IsByte(ulong value_ren);



		bool IsShort(ulong value_ren);



		bool IsInt(ulong value_ren);



		bool IsLong(ulong value_ren);



		bool IsFloat(ulong value_ren);



		bool IsDouble(ulong value_ren);



		bool IsChar(ulong value_ren);



		bool IsSByte(ulong value_ren);



		bool IsUShort(ulong value_ren);



		bool IsUInt(ulong value_ren);



		bool IsDecimal(ulong value_ren);



		bool IsDate(ulong value_ren);



		/// <summary>
		/// The float-source checks have no IsFloat(float); a float argument binds to
		/// IsFloat(double), float's only implicit widening among these parameters.
		/// </summary>
		bool IsByte(float value_ren);



		bool IsShort(float value_ren);



		bool IsInt(float value_ren);



		bool IsLong(float value_ren);



		bool IsDouble(float value_ren);



		bool IsChar(float value_ren);



		bool IsSByte(float value_ren);



		bool IsUShort(float value_ren);



		bool IsUInt(float value_ren);



		bool IsULong(float value_ren);



		bool IsDecimal(float value_ren);



		bool IsDate(float value_ren);



		/// <summary>
		/// double converts implicitly to none of the other parameter types here, so IsDouble with a
		/// double argument does not compile.
		/// </summary>
		bool IsByte(double value_ren);



		bool IsShort(double value_ren);



		bool IsInt(double value_ren);



		bool IsLong(double value_ren);



		bool IsFloat(double value_ren);



		bool IsChar(double value_ren);



		bool IsSByte(double value_ren);



		bool IsUShort(double value_ren);



		bool IsUInt(double value_ren);

 

		bool IsULong(double value_ren);



		bool IsDecimal(double value_ren);



		bool IsDate(double value_ren);



		/// <summary>
		/// decimal has no implicit conversion to the other parameter types, so IsDecimal with a
		/// decimal argument does not compile.
		/// </summary>
		bool IsByte(decimal value_ren);



		bool IsShort(decimal value_ren);



		bool IsInt(decimal value_ren);



		bool IsLong(decimal value_ren);



		bool IsFloat(decimal value_ren);



		bool IsDouble(decimal value_ren);



		bool IsChar(decimal value_ren);



		bool IsSByte(decimal value_ren);



		bool IsUShort(decimal value_ren);



		bool IsUInt(decimal value_ren);



		bool IsULong(decimal value_ren);



		bool IsDate(decimal value_ren);



		/// <summary>
		/// DateTime converts implicitly to no other type listed. IsDate has no DateTime overload,
		/// so calling it with a DateTime does not compile.
		/// </summary>
		bool IsByte(DateTime value_ren);



		bool IsShort(DateTime value_ren);



		bool IsInt(DateTime value_ren);



		bool IsLong(DateTime value_ren);



		bool IsFloat(DateTime value_ren);



		bool IsDouble(DateTime value_ren);



		bool IsChar(DateTime value_ren);



		bool IsSByte(DateTime value_ren);



		bool IsUShort(DateTime value_ren);



		bool IsUInt(DateTime value_ren);



		bool IsULong(DateTime value_ren);



		bool IsDecimal(DateTime value_ren);



		/// <summary>
		/// There is no IsDate(char) here, while GetDate(char) exists below. char widens implicitly,
		/// so IsDate with a char argument binds to IsDate(ushort).
		/// </summary>
		bool IsByte(char value_ren);



		bool IsShort(char value_ren);



		bool IsInt(char value_ren);



		bool IsLong(char value_ren);



		bool IsFloat(char value_ren);



		bool IsDouble(char value_ren);



		bool IsSByte(char value_ren);



		bool IsUShort(char value_ren);



		bool IsUInt(char value_ren);



		bool IsULong(char value_ren);



		bool IsDecimal(char value_ren);



		/// <summary>
		/// These conversions take a byte source, with the same targets as IsX(byte), so each one
		/// pairs with the check of matching signature.
		/// </summary>
		short GetShort(byte value_ren);



		int GetInt(byte value_ren);



		long GetLong(byte value_ren);



		float GetFloat(byte value_ren);



		double GetDouble(byte value_ren);



		char GetChar(byte value_ren);

 

		sbyte GetSByte(byte value_ren);



		ushort GetUShort(byte value_ren);



		uint GetUInt(byte value_ren);



		ulong GetULong(byte value_ren);



		decimal GetDecimal(byte value_ren);



		DateTime GetDate(byte value_ren);



		/// <summary>
		/// The short-source conversions cover twelve targets, matching IsX(short).
		/// </summary>
		byte GetByte(short value_ren);



		int GetInt(short value_ren);



		long GetLong(short value_ren);



		float GetFloat(short value_ren);



		double GetDouble(short value_ren);



		char GetChar(short value_ren);



		sbyte GetSByte(short value_ren);



		ushort GetUShort(short value_ren);



		uint GetUInt(short value_ren);



		ulong GetULong(short value_ren);



		decimal GetDecimal(short value_ren);



		DateTime GetDate(short value_ren);



		/// <summary>
		/// There is no GetInt(int); an int variable passed to GetInt widens to GetInt(long). Cast
		/// the argument to the intended source type when its static type has no exact overload.
		/// </summary>
		byte GetByte(int value_ren);



		short GetShort(int value_ren);



		long GetLong(int value_ren);



		float GetFloat(int value_ren);



		double GetDouble(int value_ren);



		char GetChar(int value_ren);



		sbyte GetSByte(int value_ren);



		ushort GetUShort(int value_ren);



		uint GetUInt(int value_ren);



		ulong GetULong(int value_ren);



		decimal GetDecimal(int value_ren);



		DateTime GetDate(int value_ren);



		/// <summary>
		/// The long-source conversions cover twelve targets, omitting bool and long.
		/// </summary>
		byte GetByte(long value_ren);



		short GetShort(long value_ren);



		int GetInt(long value_ren);



		float GetFloat(long value_ren);



		double GetDouble(long value_ren);



		char GetChar(long value_ren);



		sbyte GetSByte(long value_ren);



		ushort GetUShort(long value_ren);



		uint GetUInt(long value_ren);



		ulong GetULong(long value_ren);



		decimal GetDecimal(long value_ren);



		DateTime GetDate(long value_ren);



		/// <summary>
		/// There is no GetFloat(float); a float argument binds to GetFloat(double), its only
		/// implicit widening here.
		/// </summary>
		byte GetByte(float value_ren);



		short GetShort(float value_ren);



		int GetInt(float value_ren);



		long GetLong(float value_ren);



		double GetDouble(float value_ren);



		char GetChar(float value_ren);



		sbyte GetSByte(float value_ren);



		ushort GetUShort(float value_ren);



		uint GetUInt(float value_ren);



		ulong GetULong(float value_ren);



		decimal GetDecimal(float value_ren);

 

		DateTime GetDate(float value_ren);



		/// <summary>
		/// The double-source conversions have no GetDouble(double), and double widens to none of
		/// the other parameter types.
		/// </summary>
		byte GetByte(double value_ren);



		short GetShort(double value_ren);



		int GetInt(double value_ren);



		long GetLong(double value_ren);



		float GetFloat(double value_ren);



		char GetChar(double value_ren);



		sbyte GetSByte(double value_ren);



		ushort GetUShort(double value_ren);



		uint GetUInt(double value_ren);



		ulong GetULong(double value_ren);



		decimal GetDecimal(double value_ren);



		DateTime GetDate(double value_ren);



		/// <summary>
		/// This char-source group includes a Date target, GetDate(char), which has no IsDate(char)
		/// counterpart.
		/// </summary>
		byte GetByte(char value_ren);



		short GetShort(char value_ren);



		int GetInt(char value_ren);



		long GetLong(char value_ren);



		float GetFloat(char value_ren);



		double GetDouble(char value_ren);



		sbyte GetSByte(char value_ren);



		ushort GetUShort(char value_ren);



		uint GetUInt(char value_ren);



		ulong GetULong(char value_ren);



		decimal GetDecimal(char value_ren);



		DateTime GetDate(char value_ren);



		/// <summary>
		/// The sbyte-source conversions cover twelve targets, matching IsX(sbyte).
		/// </summary>
		byte GetByte(sbyte value_ren);



		short GetShort(sbyte value_ren);

 

		int GetInt(sbyte value_ren);



		long GetLong(sbyte value_ren);



		float GetFloat(sbyte value_ren);



		double GetDouble(sbyte value_ren);



		char GetChar(sbyte value_ren);



		ushort GetUShort(sbyte value_ren);



		uint GetUInt(sbyte value_ren);



		ulong GetULong(sbyte value_ren);



		decimal GetDecimal(sbyte value_ren);



		DateTime GetDate(sbyte value_ren);



		/// <summary>
		/// The ushort-source conversions cover twelve targets, matching IsX(ushort).
		/// </summary>
		byte GetByte(ushort value_ren);



		short GetShort(ushort value_ren);



		int GetInt(ushort value_ren);



		long GetLong(ushort value_ren);



		float GetFloat(ushort value_ren);



		double GetDouble(ushort value_ren);



		char GetChar(ushort value_ren);



		sbyte GetSByte(ushort value_ren);



		uint GetUInt(ushort value_ren);



		ulong GetULong(ushort value_ren);



		decimal GetDecimal(ushort value_ren);



		DateTime GetDate(ushort value_ren);



		/// <summary>
		/// The uint-source conversions cover twelve targets, omitting bool and uint.
		/// </summary>
		byte GetByte(uint value_ren);

 

		short GetShort(uint value_ren);



		int GetInt(uint value_ren);



		long GetLong(uint value_ren);



		float GetFloat(uint value_ren);



		double GetDouble(uint value_ren);



		char GetChar(uint value_ren);



		sbyte GetSByte(uint value_ren);



		ushort GetUShort(uint value_ren);



		ulong GetULong(uint value_ren);



		decimal GetDecimal(uint value_ren);



		DateTime GetDate(uint value_ren);



		/// <summary>
		/// The ulong-source conversions cover twelve targets, omitting bool and ulong.
		/// </summary>
		byte GetByte(ulong value_ren);



		short GetShort(ulong value_ren);



		int GetInt(ulong value_ren);



		long GetLong(ulong value_ren);



		float GetFloat(ulong value_ren);



		double GetDouble(ulong value_ren);



		char GetChar(ulong value_ren);



		sbyte GetSByte(ulong value_ren);



		ushort GetUShort(ulong value_ren);



		uint GetUInt(ulong value_ren);



		decimal GetDecimal(ulong value_ren);



		DateTime GetDate(ulong value_ren);



		/// <summary>
		/// GetDecimal has no decimal overload, and decimal has no implicit conversion to the
		/// others, so GetDecimal with a decimal argument does not compile.
		/// </summary>
		byte GetByte(decimal value_ren);



		short GetShort(decimal value_ren);



		int GetInt(decimal value_ren);



		long GetLong(decimal value_ren);



		float GetFloat(decimal value_ren);

 

		double GetDouble(decimal value_ren);



		char GetChar(decimal value_ren);



		sbyte GetSByte(decimal value_ren);



		ushort GetUShort(decimal value_ren);



		uint GetUInt(decimal value_ren);



		ulong GetULong(decimal value_ren);



		DateTime GetDate(decimal value_ren);



		/// <summary>
		/// The DateTime-source conversions have the same targets as IsX(DateTime); only an exact
		/// DateTime argument reaches them.
		/// </summary>
		byte GetByte(DateTime value_ren);



		short GetShort(DateTime value_ren);



		int GetInt(DateTime value_ren);



		long GetLong(DateTime value_ren);



		float GetFloat(DateTime value_ren);



		double GetDouble(DateTime value_ren);



		char GetChar(DateTime value_ren);



		sbyte GetSByte(DateTime value_ren);



		ushort GetUShort(DateTime value_ren);



		uint GetUInt(DateTime value_ren);



		ulong GetULong(DateTime value_ren);



		decimal GetDecimal(DateTime value_ren);



		/// <summary>
		/// These are typed readers taking only a FieldInfo, one per kind, with no object instance
		/// passed. GetBoolean(FieldInfo) and GetDefaultBoolean are the only bool accessors on this
		/// interface.
		/// </summary>
		bool GetBoolean(FieldInfo field);



		byte GetByte(FieldInfo field);



		short GetShort(FieldInfo field);



		int GetInt(FieldInfo field);



		long GetLong(FieldInfo field);



		float GetFloat(FieldInfo field);



		double GetDouble(FieldInfo field);



		char GetChar(FieldInfo field);

 

		sbyte GetSByte(FieldInfo field);



		ushort GetUShort(FieldInfo field);



		uint GetUInt(FieldInfo field);



		ulong GetULong(FieldInfo field);



		decimal GetDecimal(FieldInfo field);



		DateTime GetDate(FieldInfo field);
	}
}
