using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <summary>
    /// RSE-specific code to be executed on the Sequential Virtual Machine.
    /// </summary>
    
    /// <summary>
    /// Marker interface with no members; the values are held in IlrSEQRTCode_Constants.
    /// </summary>
    public interface IlrSEQRTCode
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTCode_Constants
    {
        /// <summary>
        /// SEQ: Size of an int in instruction.
        /// SEQ1: 4 bytes, ie size of an integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_INT = 1;
        /// <summary>
        /// SEQ: Size of a boolean in instruction.
        /// SEQ1: 4 bytes, ie size of an integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_BOOLEAN = 1;
        /// <summary>
        /// SEQ: Size of a long in instruction.
        /// SEQ1: 8 bytes, ie size of an long in one long of two integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LONG = 2;
        /// <summary>
        /// SEQ: Size of a float in instruction.
        /// SEQ1: 4 bytes, ie size of an integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FLOAT = 1;
        /// <summary>
        /// SEQ: Size of a double in instruction.
        /// SEQ1: 8 bytes, ie size of an long in one long of two integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DOUBLE = 2;
        /// <summary>
        /// SEQ: Size of an unsigned int in instruction.
        /// SEQ1: 4 bytes, ie size of an integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_UINT = 1;
        /// <summary>
        /// SEQ: Size of an unsigned long in instruction.
        /// SEQ1: 8 bytes, ie size of an integer in two integers in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ULONG = 2;
        /// <summary>
        /// SEQ: Size of a decimal in instruction.
        /// SEQ1: 16 bytes, ie size of an integer in four integers in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DECIMAL = 4;
        /// <summary>
        /// SEQ: Size of a date in instruction.
        /// SEQ1: 8 bytes, ie size of an long in one long of two integer in one instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DATE = 2;
        /// <summary>
        /// SEQ: Opcode ILLEGAL (this code should never be executed)
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ILLEGAL = 0;
        /// <summary>
        /// SEQ: Opcode NOP (no-operation)
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOP = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NOP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NOP = 1;
        /// <summary>
        /// SEQ: Opcode JUMP (relative jump to the specified address)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int JUMP = 2;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int JUMP_JUMP_ADDRESS = 0;
        /// <summary>
        /// SEQ: Size of the Opcode JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode JSR (relative jump to subroutine)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int JSR = 3;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the JSR instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int JSR_JUMP_ADDRESS = 0;
        /// <summary>
        /// SEQ: Size of the Opcode JSR.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_JSR = 2;
        /// <summary>
        /// SEQ: Opcode RET from subroutine
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int RET = 4;
        /// <summary>
        /// SEQ: Size of the Opcode RET.
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_RET = 1;
        /// <summary>
        /// SEQ: Opcode NULL_JUMP (jump if current literal is null)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NULL_JUMP = 5;
        /// <summary>
        /// SEQ: Offset of the tuple index parameter in the NULL_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NULL_JUMP_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the NULL_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NULL_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NULL_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NULL_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode NOT_NULL_JUMP (jump if current literal is not null)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_NULL_JUMP = 6;
        /// <summary>
        /// SEQ: Offset of the tuple index parameter in the NOT_NULL_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_NULL_JUMP_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the NOT_NULL_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_NULL_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NOT_NULL_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NOT_NULL_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode TYPE_JUMP (jump if current literal is not of the specified type)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TYPE_JUMP = 7;
        /// <summary>
        /// SEQ: Offset of the type parameter in the TYPE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TYPE_JUMP_TYPE = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the TYPE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TYPE_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode TYPE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_TYPE_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode NOT_TYPE_JUMP (jump if current literal is of the specified type)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TYPE_JUMP = 8;
        /// <summary>
        /// SEQ: Offset of the type parameter in the NOT_TYPE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TYPE_JUMP_TYPE = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the NOT_TYPE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TYPE_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NOT_TYPE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NOT_TYPE_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode TEST_JUMP (test the current literal, then jump to the specified address if the test fails)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TEST_JUMP = 9;
        /// <summary>
        /// SEQ: Offset of the test parameter in the TEST_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TEST_JUMP_TEST = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the TEST_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TEST_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode TEST_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_TEST_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode NOT_TEST_JUMP (test the current literal, then jump to the specified address if the test succeeds)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TEST_JUMP = 10;
        /// <summary>
        /// SEQ: Offset of the test parameter in the NOT_TEST_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TEST_JUMP_TEST = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the NOT_TEST_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_TEST_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NOT_TEST_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NOT_TEST_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode INT_TABLE_JUMP (indexed jump depending on the int value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT_TABLE_JUMP = 11;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the INT_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode INT_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_INT_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode LONG_TABLE_JUMP (indexed jump depending on the long value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG_TABLE_JUMP = 12;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the LONG_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode LONG_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LONG_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode FLOAT_TABLE_JUMP (indexed jump depending on the float value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT_TABLE_JUMP = 13;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the FLOAT_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode FLOAT_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FLOAT_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DOUBLE_TABLE_JUMP (indexed jump depending on the double value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE_TABLE_JUMP = 14;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DOUBLE_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DOUBLE_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DOUBLE_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode UINT_TABLE_JUMP (indexed jump depending on the unsigned int value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT_TABLE_JUMP = 15;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the UINT_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode UINT_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_UINT_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode ULONG_TABLE_JUMP (indexed jump depending on the unsigned long value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG_TABLE_JUMP = 16;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the ULONG_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode ULONG_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ULONG_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DECIMAL_TABLE_JUMP (indexed jump depending on the decimal value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL_TABLE_JUMP = 17;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DECIMAL_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DECIMAL_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DECIMAL_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DATE_TABLE_JUMP (indexed jump depending on the date value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE_TABLE_JUMP = 18;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DATE_TABLE_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE_TABLE_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DATE_TABLE_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DATE_TABLE_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode INT_BINARY_JUMP (indexed jump depending on the int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT_BINARY_JUMP = 19;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the INT_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode INT_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_INT_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode LONG_BINARY_JUMP (indexed jump depending on the long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG_BINARY_JUMP = 20;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the LONG_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode LONG_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LONG_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode FLOAT_BINARY_JUMP (indexed jump depending on the float value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT_BINARY_JUMP = 21;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the FLOAT_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode FLOAT_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FLOAT_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DOUBLE_BINARY_JUMP (indexed jump depending on the double value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE_BINARY_JUMP = 22;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DOUBLE_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DOUBLE_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DOUBLE_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode UINT_BINARY_JUMP (indexed jump depending on the unsigned int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT_BINARY_JUMP = 23;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the UINT_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode UINT_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_UINT_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode ULONG_BINARY_JUMP (indexed jump depending on the unsigned long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG_BINARY_JUMP = 24;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the ULONG_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode ULONG_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ULONG_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DECIMAL_BINARY_JUMP (indexed jump depending on the decimal value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL_BINARY_JUMP = 25;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DECIMAL_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DECIMAL_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DECIMAL_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DATE_BINARY_JUMP (indexed jump depending on the date value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE_BINARY_JUMP = 26;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DATE_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DATE_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DATE_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode INT2_BINARY_JUMP (indexed jump depending on the int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT2_BINARY_JUMP = 27;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the INT2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode INT2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_INT2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode LONG2_BINARY_JUMP (indexed jump depending on the long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG2_BINARY_JUMP = 28;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the LONG2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode LONG2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LONG2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode FLOAT2_BINARY_JUMP (indexed jump depending on the float value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT2_BINARY_JUMP = 29;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the FLOAT2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode FLOAT2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FLOAT2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DOUBLE2_BINARY_JUMP (indexed jump depending on the double value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE2_BINARY_JUMP = 30;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DOUBLE2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DOUBLE2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DOUBLE2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode UINT2_BINARY_JUMP (indexed jump depending on the unsigned int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT2_BINARY_JUMP = 31;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the UINT2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode UINT2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_UINT2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode ULONG2_BINARY_JUMP (indexed jump depending on the unsigned long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG2_BINARY_JUMP = 32;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the ULONG2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode ULONG2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ULONG2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DECIMAL2_BINARY_JUMP (indexed jump depending on the decimal value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL2_BINARY_JUMP = 33;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DECIMAL2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DECIMAL2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DECIMAL2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DATE2_BINARY_JUMP (indexed jump depending on the date value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE2_BINARY_JUMP = 34;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DATE2_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE2_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DATE2_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DATE2_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode INTN_BINARY_JUMP (indexed jump depending on the int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INTN_BINARY_JUMP = 35;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the INTN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INTN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode INTN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_INTN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode LONGN_BINARY_JUMP (indexed jump depending on the long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONGN_BINARY_JUMP = 36;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the LONGN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONGN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode LONGN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LONGN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode FLOATN_BINARY_JUMP (indexed jump depending on the float value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOATN_BINARY_JUMP = 37;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the FLOATN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOATN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode FLOATN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FLOATN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DOUBLEN_BINARY_JUMP (indexed jump depending on the double value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLEN_BINARY_JUMP = 38;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DOUBLEN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLEN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DOUBLEN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DOUBLEN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode UINTN_BINARY_JUMP (indexed jump depending on the unsigned int value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINTN_BINARY_JUMP = 39;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the UINTN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINTN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode UINTN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_UINTN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode ULONGN_BINARY_JUMP (indexed jump depending on the unsigned long value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONGN_BINARY_JUMP = 40;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the ULONGN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONGN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode ULONGN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ULONGN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DECIMALN_BINARY_JUMP (indexed jump depending on the decimal value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMALN_BINARY_JUMP = 41;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DECIMALN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMALN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DECIMALN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DECIMALN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode DATIMALN_BINARY_JUMP (indexed jump depending on the date value of the current literal, using a dichotomic search)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATIMALN_BINARY_JUMP = 42;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the DATIMALN_BINARY_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATIMALN_BINARY_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode DATIMALN_BINARY_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_DATIMALN_BINARY_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode OBJECT_HASH_JUMP (indexed jump depending on the object value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OBJECT_HASH_JUMP = 43;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the OBJECT_HASH_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OBJECT_HASH_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode OBJECT_HASH_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_OBJECT_HASH_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode CONSTANT_OBJECT_HASH_JUMP (indexed jump depending on the constant object value of the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int CONSTANT_OBJECT_HASH_JUMP = 44;
        /// <summary>
        /// SEQ: Offset of the table address parameter in the CONSTANT_OBJECT_HASH_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int CONSTANT_OBJECT_HASH_JUMP_TABLE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode CONSTANT_OBJECT_HASH_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_CONSTANT_OBJECT_HASH_JUMP = 2;
        /// <summary>
        /// SEQ: Opcode LOAD_ROOT (load the specified tuple variable from the active instantiation as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_ROOT = 45;
        /// <summary>
        /// SEQ: Offset of the value parameter in the LOAD_ROOT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_ROOT_VALUE = 0;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the LOAD_ROOT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_ROOT_INDEX = 1;
        /// <summary>
        /// SEQ: Size of the Opcode LOAD_ROOT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LOAD_ROOT = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_INT (push a int value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_INT = 46;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_INT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_INT_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_INT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_INT = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_LONG (push a long value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_LONG = 47;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_LONG instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_LONG_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_LONG.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_LONG = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_FLOAT (push a float value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_FLOAT = 48;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_FLOAT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_FLOAT_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_FLOAT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_FLOAT = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_DOUBLE (push a double value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DOUBLE = 49;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_DOUBLE instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DOUBLE_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_DOUBLE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_DOUBLE = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_UINT (push an unsigned int value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_UINT = 50;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_UINT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_UINT_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_UINT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_UINT = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_ULONG (push an unsigned long value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_ULONG = 51;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_ULONG instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_ULONG_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_ULONG.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_ULONG = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_DECIMAL (push a decimal value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DECIMAL = 52;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_DECIMAL instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DECIMAL_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_DECIMAL.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_DECIMAL = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_DATE (push a date value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DATE = 53;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_DATE instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_DATE_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_DATE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_DATE = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_OBJECT (push an object value as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_OBJECT = 54;
        /// <summary>
        /// SEQ: Offset of the value parameter in the PUSH_OBJECT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_OBJECT_VALUE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_OBJECT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_OBJECT = 2;
        /// <summary>
        /// SEQ: Opcode PUSH_STORE (push the store (optionally of type) as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_STORE = 55;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the PUSH_STORE instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_STORE_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the type name parameter in the PUSH_STORE instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_STORE_TYPE_NAME = 1;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_STORE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_STORE = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_MEMORY (push the memory as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MEMORY = 56;
        /// <summary>
        /// SEQ: Offset of the memory index parameter in the PUSH_MEMORY instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MEMORY_MEMORY_INDEX = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_MEMORY.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_MEMORY = 2;
        /// <summary>
        /// SEQ: Opcode POP_INT
        /// (pop a int value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_INT = 57;
        /// <summary>
        /// SEQ: Size of the Opcode POP_INT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_INT = 1;
        /// <summary>
        /// SEQ: Opcode POP_LONG
        /// (pop a long value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_LONG = 58;
        /// <summary>
        /// SEQ: Size of the Opcode POP_LONG.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_LONG = 1;
        /// <summary>
        /// SEQ: Opcode POP_FLOAT
        /// (pop a float value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_FLOAT = 59;
        /// <summary>
        /// SEQ: Size of the Opcode POP_FLOAT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_FLOAT = 1;
        /// <summary>
        /// SEQ: Opcode POP_DOUBLE
        /// (pop a double value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_DOUBLE = 60;
        /// <summary>
        /// SEQ: Size of the Opcode POP_DOUBLE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_DOUBLE = 1;
        /// <summary>
        /// SEQ: Opcode POP_UINT
        /// (pop a unsigned int value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_UINT = 61;
        /// <summary>
        /// SEQ: Size of the Opcode POP_UINT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_UINT = 1;
        /// <summary>
        /// SEQ: Opcode POP_ULONG
        /// (pop a unsigned long value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_ULONG = 62;
        /// <summary>
        /// SEQ: Size of the Opcode POP_ULONG.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_ULONG = 1;
        /// <summary>
        /// SEQ: Opcode POP_DECIMAL
        /// (pop a decimal value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_DECIMAL = 63;
        /// <summary>
        /// SEQ: Size of the Opcode POP_DECIMAL.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_DECIMAL = 1;
        /// <summary>
        /// SEQ: Opcode POP_DATE
        /// (pop a date value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_DATE = 64;
        /// <summary>
        /// SEQ: Size of the Opcode POP_DATE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_DATE = 1;
        /// <summary>
        /// SEQ: Opcode POP_OBJECT
        /// (pop a object value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_OBJECT = 65;
        /// <summary>
        /// SEQ: Size of the Opcode POP_OBJECT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_OBJECT = 1;
        /// <summary>
        /// SEQ: Opcode POP_STORE
        /// (pop a store value from the current literal and perform an explicit cast)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_STORE = 66;
        /// <summary>
        /// SEQ: Size of the Opcode POP_STORE.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_STORE = 1;
        /// <summary>
        /// SEQ: Opcode END
        /// (end the execution of the instructions )
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int END = 67;
        /// <summary>
        /// SEQ: Size of the Opcode END.
        /// SEQ1: No argument.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_END = 1;
        /// <summary>
        /// SEQ: Opcode ACTION
        /// perform the action of a rule, either during the normal execution, or during a delayed execution if the Rete
        /// network is in continuous execution.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ACTION = 68;
        /// <summary>
        /// SEQ: Offset of the action parameter in the ACTION instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ACTION_ACTION = 0;
        /// <summary>
        /// SEQ: Offset of the delayed parameter in the ACTION instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ACTION_DELAYED = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ACTION.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ACTION = 3;
        /// <summary>
        /// SEQ: Opcode ARRAY_FOREACH
        /// (saves the current iterator index, current element and array, set the iterator index to 0
        /// and get the first element of the array as a current element. If array size and iterator index
        /// are the same, jump to the exit address because there is no more element in the array)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOREACH = 69;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ARRAY_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOREACH_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the exit address parameter in the ARRAY_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOREACH_EXIT_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAY_FOREACH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAY_FOREACH = 3;
        /// <summary>
        /// SEQ: Opcode ARRAYLIST_FOREACH
        /// (saves the current iterator index, current element and array, set the iterator index to 0
        /// and get the first element of the array as a current element. If array size and iterator index
        /// are the same, jump to the exit address because there is no more element in the array)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOREACH = 70;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ARRAYLIST_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOREACH_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the exit address parameter in the ARRAYLIST_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOREACH_EXIT_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAYLIST_FOREACH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAYLIST_FOREACH = 3;
        /// <summary>
        /// SEQ: Opcode COLLECTION_FOREACH
        /// (saves the current iterator and enumerator, create a new enumerator and get the first element
        /// of the collection as a current element. If there is no more element in the collection, jump
        /// to the exit address)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOREACH = 71;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the COLLECTION_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOREACH_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the exit address parameter in the COLLECTION_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOREACH_EXIT_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode COLLECTION_FOREACH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_COLLECTION_FOREACH = 3;
        /// <summary>
        /// SEQ: Opcode ITERATOR_FOREACH
        /// (saves the current iterator and enumerator, create a new enumerator and get the first element
        /// of the collection as a current element. If there is no more element in the collection, jump
        /// to the exit address)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOREACH = 72;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ITERATOR_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOREACH_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the exit address parameter in the ITERATOR_FOREACH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOREACH_EXIT_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ITERATOR_FOREACH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ITERATOR_FOREACH = 3;
        /// <summary>
        /// SEQ: Opcode ARRAY_NEXT
        /// (retrieves the array and the index, increments the index, and if index and array size are the same,
        /// then returns the saved iterator index, element and array, else get the next element as a current
        /// element and jump to the beginning of the loop)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_NEXT = 73;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ARRAY_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_NEXT_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the loop address parameter in the ARRAY_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_NEXT_LOOP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAY_NEXT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAY_NEXT = 3;
        /// <summary>
        /// SEQ: Opcode ARRAYLIST_NEXT
        /// (retrieves the iterator and the enumerator, and if there is no more element in the enumerator,
        /// then returns the saved iterator, enumerator and current element, else get the next element as a current
        /// element and jump to the beginning of the loop)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_NEXT = 74;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ARRAYLIST_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_NEXT_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the loop address parameter in the ARRAYLIST_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_NEXT_LOOP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAYLIST_NEXT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAYLIST_NEXT = 3;
        /// <summary>
        /// SEQ: Opcode COLLECTION_NEXT
        /// (retrieves the iterator and enumerator, and if there is no more element in the enumerator,
        /// then returns the saved iterator, enumerator and current element, else get the next element as a current
        /// element and jump to the beginning of the loop)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_NEXT = 75;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the COLLECTION_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_NEXT_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the loop address parameter in the COLLECTION_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_NEXT_LOOP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode COLLECTION_NEXT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_COLLECTION_NEXT = 3;
        /// <summary>
        /// SEQ: Opcode ITERATOR_NEXT
        /// (retrieves the iterator and enumerator, and if there is no more element in the enumerator,
        /// then returns the saved iterator, enumerator and current element, else get the next element as a current
        /// element and jump to the beginning of the loop)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_NEXT = 76;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the ITERATOR_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_NEXT_TUPLE_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the loop address parameter in the ITERATOR_NEXT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_NEXT_LOOP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ITERATOR_NEXT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ITERATOR_NEXT = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_SEARCH
        /// (a search operation begins; the engine pushes the position of the search context on the stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_SEARCH = 77;
        /// <summary>
        /// SEQ: Offset of the size parameter in the PUSH_SEARCH instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_SEARCH_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_SEARCH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_SEARCH = 2;
        /// <summary>
        /// SEQ: Opcode POP_SEARCH
        /// (a search operation has ended; the engine pops the position of the search context from the stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_SEARCH = 78;
        /// <summary>
        /// SEQ: Size of the Opcode POP_SEARCH.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_SEARCH = 1;
        /// <summary>
        /// SEQ: Opcode ARRAY_FOUND
        /// (in the search loop, check the current element and break if it agrees with the specified value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOUND = 79;
        /// <summary>
        /// SEQ: Offset of the register parameter in the ARRAY_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOUND_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the break address parameter in the ARRAY_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_FOUND_BREAK_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAY_FOUND.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAY_FOUND = 3;
        /// <summary>
        /// SEQ: Opcode ARRAYLIST_FOUND
        /// (in the search loop, check the current element and break if it agrees with the specified value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOUND = 80;
        /// <summary>
        /// SEQ: Offset of the register parameter in the ARRAYLIST_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOUND_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the break address parameter in the ARRAYLIST_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_FOUND_BREAK_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ARRAYLIST_FOUND.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ARRAYLIST_FOUND = 3;
        /// <summary>
        /// SEQ: Opcode COLLECTION_FOUND
        /// (in the search loop, check the current element and break if it agrees with the specified value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOUND = 81;
        /// <summary>
        /// SEQ: Offset of the register parameter in the COLLECTION_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOUND_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the break address parameter in the COLLECTION_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_FOUND_BREAK_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode COLLECTION_FOUND.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_COLLECTION_FOUND = 3;
        /// <summary>
        /// SEQ: Opcode ITERATOR_FOUND
        /// (in the search loop, check the current element and break if it agrees with the specified value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOUND = 82;
        /// <summary>
        /// SEQ: Offset of the register parameter in the ITERATOR_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOUND_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the break address parameter in the ITERATOR_FOUND instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_FOUND_BREAK_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode ITERATOR_FOUND.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_ITERATOR_FOUND = 3;
        /// <summary>
        /// SEQ: Opcode FOUND_JUMP
        /// (jump to the specified address if the current literal agrees with the specified boolean value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FOUND_JUMP = 83;
        /// <summary>
        /// SEQ: Offset of the register parameter in the FOUND_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FOUND_JUMP_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the FOUND_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FOUND_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode FOUND_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_FOUND_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode NOT_FOUND_JUMP
        /// (jump to the specified address if the current literal agrees with the opposite of the specified
        /// boolean value)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_FOUND_JUMP = 84;
        /// <summary>
        /// SEQ: Offset of the register parameter in the NOT_FOUND_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_FOUND_JUMP_REGISTER = 0;
        /// <summary>
        /// SEQ: Offset of the jump address parameter in the NOT_FOUND_JUMP instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NOT_FOUND_JUMP_JUMP_ADDRESS = 1;
        /// <summary>
        /// SEQ: Size of the Opcode NOT_FOUND_JUMP.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_NOT_FOUND_JUMP = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_LOCAL_OBJECTS
        /// (start a new table of local variables, push the previous one on a stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_LOCAL_OBJECTS = 85;
        /// <summary>
        /// SEQ: Offset of the size parameter in the PUSH_LOCAL_OBJECTS instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_LOCAL_OBJECTS_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_LOCAL_OBJECTS.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_LOCAL_OBJECTS = 2;
        /// <summary>
        /// SEQ: Opcode POP_LOCAL_OBJECTS
        /// (discards the current table of local object variables and restore the previous one from the stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_LOCAL_OBJECTS = 86;
        /// <summary>
        /// SEQ: Offset of the size parameter in the POP_LOCAL_OBJECTS instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_LOCAL_OBJECTS_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode POP_LOCAL_OBJECTS.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_LOCAL_OBJECTS = 2;
        /// <summary>
        /// SEQ: Opcode SET_LOCAL_OBJECT
        /// (set the current local all table to a new local all table with one additional object local variable
        /// bound to the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SET_LOCAL_OBJECT = 87;
        /// <summary>
        /// SEQ: Offset of the index parameter in the SET_LOCAL_OBJECT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SET_LOCAL_OBJECT_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the value parameter in the SET_LOCAL_OBJECT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SET_LOCAL_OBJECT_VALUE = 1;
        /// <summary>
        /// SEQ: Size of the Opcode SET_LOCAL_OBJECT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_SET_LOCAL_OBJECT = 3;
        /// <summary>
        /// SEQ: Opcode LOAD_LOCAL_OBJECT
        /// (load the value of the local object variable as the current literal)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_LOCAL_OBJECT = 88;
        /// <summary>
        /// SEQ: Offset of the index parameter in the LOAD_LOCAL_OBJECT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_LOCAL_OBJECT_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the LOAD_LOCAL_OBJECT instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOAD_LOCAL_OBJECT_TUPLE_INDEX = 1;
        /// <summary>
        /// SEQ: Size of the Opcode LOAD_LOCAL_OBJECT.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_LOAD_LOCAL_OBJECT = 3;
        /// <summary>
        /// SEQ: Opcode COLLECTOR_ADD
        /// (add the element of the current literal to the collection of the local variable)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTOR_ADD = 89;
        /// <summary>
        /// SEQ: Offset of the local index parameter in the COLLECTOR_ADD instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTOR_ADD_LOCAL_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the COLLECTOR_ADD instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTOR_ADD_TUPLE_INDEX = 1;
        /// <summary>
        /// SEQ: Size of the Opcode COLLECTOR_ADD.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_COLLECTOR_ADD = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_MEMORIES
        /// (start a new table of active memories, push the previous one on a stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MEMORIES = 90;
        /// <summary>
        /// SEQ: Offset of the size parameter in the PUSH_MEMORIES instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MEMORIES_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_MEMORIES.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_MEMORIES = 2;
        /// <summary>
        /// SEQ: Opcode POP_MEMORIES
        /// (discards the current table of active memories and restore the previous one from the stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_MEMORIES = 91;
        /// <summary>
        /// SEQ: Offset of the size parameter in the POP_MEMORIES instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_MEMORIES_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode POP_MEMORIES.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_MEMORIES = 2;
        /// <summary>
        /// SEQ: Opcode MEMORY_ADD
        /// (add the active memory to the collection of the associated tuple variable)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int MEMORY_ADD = 92;
        /// <summary>
        /// SEQ: Offset of the memory index parameter in the MEMORY_ADD instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int MEMORY_ADD_MEMORY_INDEX = 0;
        /// <summary>
        /// SEQ: Offset of the tuple variable index parameter in the MEMORY_ADD instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int MEMORY_ADD_TUPLE_INDEX = 1;
        /// <summary>
        /// SEQ: Size of the Opcode MEMORY_ADD.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_MEMORY_ADD = 3;
        /// <summary>
        /// SEQ: Opcode PUSH_MAPPING
        /// (push the specified mapping memory as the active mapping)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MAPPING = 93;
        /// <summary>
        /// SEQ: Offset of the mapping index parameter in the PUSH_MAPPING instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUSH_MAPPING_MAPPING_INDEX = 0;
        /// <summary>
        /// SEQ: Size of the Opcode PUSH_MAPPING.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_PUSH_MAPPING = 2;
        /// <summary>
        /// SEQ: Opcode POP_MAPPING
        /// (discards the current active mapping and restore the previous one from the stack)
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_MAPPING = 94;
        /// <summary>
        /// SEQ: Offset of the size parameter in the POP_MAPPING instruction.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int POP_MAPPING_SIZE = 0;
        /// <summary>
        /// SEQ: Size of the Opcode POP_MAPPING.
        /// </summary>
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SIZEOF_POP_MAPPING = 2;
    }
}
