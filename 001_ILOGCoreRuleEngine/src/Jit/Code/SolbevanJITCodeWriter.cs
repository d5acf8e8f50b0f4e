/*
 * Renders linked chains of SolbevanJITCode instructions as text by double dispatch: each
 * instruction's Accept calls back into one Visit overload here, and that overload writes a
 * mnemonic and bracketed operands to the writer field. PrintSequence drives a listing in two
 * passes. The first walks the chain and records the PC of every SolbevanJITTarget in targetMap.
 * The second walks it again and writes margin, padded PC and instruction on each line, so backward
 * and forward jumps both print as numbers. The writer, margin and PC fields are set by the Print
 * entry points before dispatch and read by every Visit method, so Visit output only works while
 * one of those calls is running.
 */
using System.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Prints chains of SolbevanJITCode as a numbered listing, one instruction per line, with jump and
	/// handler operands shown as the PC of the target they refer to. Instances hold per-call state
	/// (writer, margin, PC, target map), so one instance must not print two listings at once.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITCodeWriter : SolbevanJITCustomCodeWriter, SolbevanJITCodeVisitor
	{
		/// <summary>
		/// Default number of spaces per margin level; the constructor copies it into marginWidth.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int MARGIN_WIDTH = 2;
		/// <summary>
		/// Maps each SolbevanJITTarget object to the boxed int PC it got in the first pass of
		/// PrintSequence; it is empty at construction and cleared when each sequence ends.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.Collections.Hashtable targetMap;
		/// <summary>
		/// Destination for all Visit output; null until a Print or PrintSequence call assigns it,
		/// and those calls put the caller's previous writer back afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.IO.TextWriter writer;
		/// <summary>
		/// Indent level, not a character count: PrintMargin writes margin times marginWidth spaces.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int margin;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int marginWidth;
		/// <summary>
		/// Number shown for the instruction being printed; PrintSequence advances it by one per
		/// instruction, while Visit methods only read it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int PC;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCodeWriter()
		{
			targetMap = new System.Collections.Hashtable();
			writer = null;
			margin = 0;
			PC = 0;
			marginWidth = MARGIN_WIDTH;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetMargin()
		{
			return margin;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMargin(int margin)
		{
			this.margin = margin;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetMarginWidth()
		{
			return marginWidth;
		}
		/// <summary>
		/// A width of zero or less makes PrintMargin write no spaces at any margin.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetMarginWidth(int width)
		{
			marginWidth = width;
		}
		/// <summary>
		/// Writes to the writer passed in, not to the field; the private Print(SolbevanJITType)
		/// routes through here with the field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Print(SolbevanJITType type, System.IO.TextWriter writer)
		{
			System.String name = SolbevanJITTypeName.ToString(type);
			writer.Write(name);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Print(SolbevanJITLocal local, System.IO.TextWriter writer)
		{
			System.String name = local.ToString();
			writer.Write(name);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PrintModifiers(int modifiers, System.IO.TextWriter writer)
		{
			System.String prefix = SolbevanJITModifier.ToString(modifiers);
			writer.Write(prefix);
		}
		/// <summary>
		/// Prints one instruction without margin, PC column or line break, yet margin and PC still
		/// matter because Switch and TableSwitch print their case lines with them. Both values stay
		/// in the fields after return and only the writer is restored. Jump operands resolve only
		/// through targetMap, which is empty unless a PrintSequence on this instance is running, so
		/// here they normally print as ?.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Print(SolbevanJITCode code, int margin, int PC, System.IO.TextWriter writer)
		{
			System.IO.TextWriter oldWriter = this.writer;
			this.writer = writer;
			this.margin = margin;
			this.PC = PC;
			try
			{
				Print(code);
			}
			finally
			{
				// Restoring in finally keeps the caller's writer even when a Visit throws on an
				// unknown operator code.
				this.writer = oldWriter;
			}
		}
		/// <summary>
		/// Reuses whatever margin the last call or SetMargin left in the field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Print(SolbevanJITCode code, int PC, System.IO.TextWriter writer)
		{
			Print(code, this.margin, PC, writer);
		}
		/// <summary>
		/// Prints the chain starting at code, one line per instruction, numbering from PC; a null
		/// chain prints nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PrintSequence(SolbevanJITCode code, int margin, int PC, System.IO.TextWriter writer)
		{
			System.IO.TextWriter oldWriter = this.writer;
			this.writer = writer;
			this.margin = margin;
			try
			{
				// First pass numbers every instruction, targets included, and stores each target's
				// PC so jumps can refer forward. For a chain Goto, Nop, Target starting at PC 10,
				// the target is stored as 12 and the second pass prints Goto 12.
				SolbevanJITCode current = code;
				this.PC = PC;
				while (current != null)
				{
					if (current is SolbevanJITTarget)
					{
						SolbevanJITTarget target = (SolbevanJITTarget)current;
						AddTargetPC(target, this.PC);
					}
					this.PC += 1;
					current = current.GetNext();
				}
				current = code;
				// Numbering restarts at the same PC so the printed numbers match those stored in
				// targetMap.
				this.PC = PC;
				while (current != null)
				{
					PrintMargin();
					PrintPC();
					// Switch and TableSwitch write extra lines from inside this call, all under
					// the same PC, and end with their own line break, so the WriteLine below
					// leaves an empty line after them.
					Print(current);
					this.PC += 1;
					current = current.GetNext();
					this.writer.WriteLine();
				}
			}
			finally
			{
				// Clearing the map keeps target PCs out of the next listing; margin and PC are
				// left as they ended.
				this.targetMap.Clear();
				this.writer = oldWriter;
			}
		}
		/// <summary>
		/// Entry point for custom code printing; the argument must be an SolbevanJITCode or the cast
		/// throws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void PrintCustomCode(System.Object code, int margin, int PC, System.IO.TextWriter writer)
		{
			SolbevanJITCode code_0 = (SolbevanJITCode)code;
			PrintSequence(code_0, margin, PC, writer);
		}
		/// <summary>
		/// Same as the four-argument overload but keeps the current margin field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PrintSequence(SolbevanJITCode code, int PC, System.IO.TextWriter writer)
		{
			PrintSequence(code, this.margin, PC, writer);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintMargin()
		{
			// Example: margin 3 with the default width 2 writes 6 spaces; a margin of 0 or less
			// writes none.
			for (int i = 0; i < margin; i++)
			{
				for (int j = 0; j < marginWidth; j++)
				{
					writer.Write(" ");
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetTargetPC(SolbevanJITTarget target)
		{
			// Hashtable indexing gives null for an absent key instead of throwing, and that is
			// turned into the -1 sentinel; otherwise the boxed int is unboxed.
			System.Object value_ren = targetMap[target];
			if (value_ren == null)
			{
				return -1;
			}
			int code = (int)value_ren;
			return code;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddTargetPC(SolbevanJITTarget target, int PC)
		{
			// The PC is boxed so that it can be stored in the non-generic Hashtable through the
			// Collections.Put helper.
			int pc = PC;
			System.Object value_ren = pc;
			{
				System.Object tmp_1 = value_ren;
				ILOG.J2CsMapping.Collections.Collections.Put((IDictionary)targetMap, target, tmp_1);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintTargetPC(int PC)
		{
			// -1 is the sentinel GetTargetPC returns for a target not numbered in this listing.
			if (PC == (-1))
			{
				writer.Write("?");
			}
			else
			{
				writer.Write(PC);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintPC()
		{
			// Left-aligns the number in a six-column field followed by ': ', so PC 42 prints as
			// 42, four spaces and ': '. Numbers of six or more digits get no padding and push the
			// column right.
			System.String text = System.Convert.ToString(PC);
			int actual = text.Length;
			writer.Write(text);
			for (int i = actual; i < 6; i++)
			{
				writer.Write(" ");
			}
			writer.Write(": ");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITCode code)
		{
			// The instruction's Accept picks the matching Visit overload below.
			code.Accept(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITType type)
		{
			Print(type, this.writer);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITLocal local)
		{
			Print(local, writer);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintModifiers(int modifiers)
		{
			PrintModifiers(modifiers, this.writer);
		}
		/// <summary>
		/// Layout: field type, a space, then declaring type and field name joined by a dot.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITField field)
		{
			SolbevanJITType owner = field.GetDeclaringType();
			System.String name = field.GetName();
			SolbevanJITType type = field.GetType();
			Print(type);
			writer.Write(" ");
			Print(owner);
			writer.Write(".");
			writer.Write(name);
		}
		/// <summary>
		/// Parameter types are separated by commas with no spaces, the comma is skipped after the
		/// last one, and zero parameters give ().
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintSignature(SolbevanJITFunction function)
		{
			int parameterCount = function.GetParameterCount();
			writer.Write("(");
			for (int i = 0; i < parameterCount; i++)
			{
				SolbevanJITType parameterType = function.GetParameterTypeAt(i);
				Print(parameterType);
				if (i != (parameterCount - 1))
				{
					writer.Write(",");
				}
			}
			writer.Write(")");
		}
		/// <summary>
		/// Constructors show only the declaring type and signature, with no name or return type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITConstructor constructor)
		{
			SolbevanJITType owner = constructor.GetDeclaringType();
			Print(owner);
			PrintSignature(constructor);
		}
		/// <summary>
		/// Layout: return type, a space, declaring type, a dot, the name, then the signature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Print(SolbevanJITMethod method)
		{
			SolbevanJITType owner = method.GetDeclaringType();
			System.String name = method.GetName();
			SolbevanJITType returnType = method.GetReturnType();
			Print(returnType);
			writer.Write(" ");
			Print(owner);
			writer.Write(".");
			writer.Write(name);
			PrintSignature(method);
		}
		/// <summary>
		/// Character literals escape only the single quote.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintContent(char value_ren)
		{
			PrintContent(value_ren, '\'');
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintContent(char value_ren, char quote)
		{
			if (value_ren == quote)
			{
				writer.Write("\\");
				writer.Write(quote);
			}
			else
			{
				if (System.Char.IsControl(value_ren))
				{
					System.String text = ILOG.J2CsMapping.Util.IlNumber.ToString((int)value_ren, 16);
					int actual = text.Length;
					writer.Write("\\u");
					for (int i = actual; i < 4; i++)
					{
						writer.Write("0");
					}
					writer.Write(text);
				}
				else
				{
					writer.Write(value_ren);
				}
			}
		}
		/// <summary>
		/// Escapes each character against the double quote, so single quotes inside strings print
		/// unescaped; a null string throws on Length.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void PrintContent(System.String value_ren)
		{
			int length = value_ren.Length;
			for (int i = 0; i < length; i++)
			{
				char ch = value_ren[i];
				PrintContent(ch, '"');
			}
		}
		/// <summary>
		/// The array instructions print only their array type in brackets.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITArrayLength code)
		{
			SolbevanJITType arrayType = code.GetArrayType();
			writer.Write("ArrayLength [");
			Print(arrayType);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITArrayLoad code)
		{
			SolbevanJITType arrayType = code.GetArrayType();
			writer.Write("ArrayLoad [");
			Print(arrayType);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITArrayStore code)
		{
			SolbevanJITType arrayType = code.GetArrayType();
			writer.Write("ArrayStore [");
			Print(arrayType);
			writer.Write("]");
		}
		/// <summary>
		/// Writes Binary [type,symbol] with operator codes 0 to 16 mapped to symbols; for example
		/// code 3 gives Binary [T,/] for a type named T. Any other code throws RuntimeException
		/// after 'Binary [', the type and the comma have already been written.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITBinary code)
		{
			SolbevanJITType type = code.GetType();
			int operator_ren = code.GetOperator();
			writer.Write("Binary [");
			Print(type);
			writer.Write(",");
			switch (operator_ren)
			{
				case 0:
				{
					{
						writer.Write("+");
						break;
					}
				}
				
				case 1:
				{
					{
						writer.Write("-");
						break;
					}
				}
				
				case 2:
				{
					{
						writer.Write("*");
						break;
					}
				}
				
				case 3:
				{
					{
						writer.Write("/");
						break;
					}
				}
				
				case 4:
				{
					{
						writer.Write("%");
						break;
					}
				}
				
				case 5:
				{
					{
						writer.Write("<<");
						break;
					}
				}
				
				case 6:
				{
					{
						writer.Write(">>>");
						break;
					}
				}
				
				case 7:
				{
					{
						writer.Write(">>");
						break;
					}
				}
				
				case 8:
				{
					{
						writer.Write("&");
						break;
					}
				}
				
				case 9:
				{
					{
						writer.Write("|");
						break;
					}
				}
				
				case 10:
				{
					{
						writer.Write("^");
						break;
					}
				}
				
				case 11:
				{
					{
						writer.Write("==");
						break;
					}
				}
				
				case 12:
				{
					{
						writer.Write("!=");
						break;
					}
				}
				
				case 13:
				{
					{
						writer.Write("<");
						break;
					}
				}
				
				case 14:
				{
					{
						writer.Write("<=");
						break;
					}
				}
				
				case 15:
				{
					{
						writer.Write(">");
						break;
					}
				}
				
				case 16:
				{
					{
						writer.Write(">=");
						break;
					}
				}
				
				default:
				{
					throw new ILOG.J2CsMapping.RuntimeException();
				}
				
			}
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITCast code)
		{
			SolbevanJITType fromType = code.GetFromType();
			SolbevanJITType toType = code.GetToType();
			writer.Write("Cast [From:");
			Print(fromType);
			writer.Write(",To:");
			Print(toType);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITCheckCast code)
		{
			SolbevanJITType type = code.GetType();
			writer.Write("CheckCast [");
			Print(type);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITConstruct code)
		{
			SolbevanJITConstructor constructor = code.GetConstructor();
			writer.Write("Construct [");
			Print(constructor);
			writer.Write("]");
		}
		/// <summary>
		/// Writes the size kept by SolbevanJITStackCode, e.g. Dup [2]; a node built with the
		/// parameterless constructor shows Dup [0].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITDup code)
		{
			int size = code.GetSize();
			writer.Write("Dup [");
			writer.Write(size);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITDupAt code)
		{
			int size = code.GetSize();
			int index = code.GetIndex();
			writer.Write("DupAt [Size:");
			writer.Write(size);
			writer.Write(",Index:");
			writer.Write(index);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITGet code)
		{
			SolbevanJITField field = code.GetField();
			writer.Write("Get [");
			Print(field);
			writer.Write("]");
		}
		/// <summary>
		/// The target PC follows the mnemonic without brackets; a target not found in this listing
		/// prints as Goto ?.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITGoto code)
		{
			SolbevanJITTarget target = code.GetTarget();
			int targetPC = GetTargetPC(target);
			writer.Write("Goto ");
			PrintTargetPC(targetPC);
		}
		/// <summary>
		/// Resolves the start, end and entry targets to PCs. A null exception local is shown as
		/// Any, and each unresolved target is shown as ?.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITHandler code)
		{
			SolbevanJITLocal exception = code.GetException();
			SolbevanJITTarget start = code.GetStart();
			SolbevanJITTarget end = code.GetEnd();
			SolbevanJITTarget entry = code.GetEntry();
			int startPC = GetTargetPC(start);
			int endPC = GetTargetPC(end);
			int entryPC = GetTargetPC(entry);
			writer.Write("Handler [Exception:");
			if (exception == null)
			{
				writer.Write("Any");
			}
			else
			{
				Print(exception);
			}
			writer.Write(",Start:");
			PrintTargetPC(startPC);
			writer.Write(",End:");
			PrintTargetPC(endPC);
			writer.Write(",Entry:");
			PrintTargetPC(entryPC);
			writer.Write("]");
		}
		/// <summary>
		/// Operator codes 0 to 5 are the six comparisons, with output like IfTest [T,&lt;,Goto:12];
		/// any other code throws after the prefix and type are written.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITIfTest code)
		{
			int operator_ren = code.GetOperator();
			SolbevanJITType type = code.GetType();
			SolbevanJITTarget target = code.GetTarget();
			int targetPC = GetTargetPC(target);
			writer.Write("IfTest [");
			Print(type);
			writer.Write(",");
			switch (operator_ren)
			{
				case 0:
				{
					{
						writer.Write("==");
						break;
					}
				}
				
				case 1:
				{
					{
						writer.Write("!=");
						break;
					}
				}
				
				case 2:
				{
					{
						writer.Write("<");
						break;
					}
				}
				
				case 3:
				{
					{
						writer.Write("<=");
						break;
					}
				}
				
				case 4:
				{
					{
						writer.Write(">");
						break;
					}
				}
				
				case 5:
				{
					{
						writer.Write(">=");
						break;
					}
				}
				
				default:
				{
					throw new ILOG.J2CsMapping.RuntimeException();
				}
				
			}
			writer.Write(",Goto:");
			PrintTargetPC(targetPC);
			writer.Write("]");
		}
		/// <summary>
		/// Codes 0 to 5 compare one value with zero and codes 6 and 7 compare it with null, so no
		/// type is printed; other codes throw after the prefix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITIfValue code)
		{
			int operator_ren = code.GetOperator();
			SolbevanJITTarget target = code.GetTarget();
			int targetPC = GetTargetPC(target);
			writer.Write("IfValue [");
			switch (operator_ren)
			{
				case 0:
				{
					{
						writer.Write("== 0");
						break;
					}
				}
				
				case 1:
				{
					{
						writer.Write("!= 0");
						break;
					}
				}
				
				case 2:
				{
					{
						writer.Write("< 0");
						break;
					}
				}
				
				case 3:
				{
					{
						writer.Write("<= 0");
						break;
					}
				}
				
				case 4:
				{
					{
						writer.Write("> 0");
						break;
					}
				}
				
				case 5:
				{
					{
						writer.Write(">= 0");
						break;
					}
				}
				
				case 6:
				{
					{
						writer.Write("== null");
						break;
					}
				}
				
				case 7:
				{
					{
						writer.Write("!= null");
						break;
					}
				}
				
				default:
				{
					throw new ILOG.J2CsMapping.RuntimeException();
				}
				
			}
			writer.Write(",Goto:");
			PrintTargetPC(targetPC);
			writer.Write("]");
		}
		/// <summary>
		/// Prints the local by GetName and the signed step, e.g. Incr [Local:name,Value:-1].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITIncr code)
		{
			SolbevanJITLocal local = code.GetLocal();
			System.String name = local.GetName();
			int value_ren = code.GetValue();
			writer.Write("Incr [Local:");
			writer.Write(name);
			writer.Write(",Value:");
			writer.Write(value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITInstanceOf code)
		{
			SolbevanJITType type = code.GetType();
			writer.Write("InstanceOf [");
			Print(type);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITInvoke code)
		{
			SolbevanJITMethod method = code.GetMethod();
			writer.Write("Invoke [");
			Print(method);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITJsr code)
		{
			SolbevanJITTarget target = code.GetTarget();
			int targetPC = GetTargetPC(target);
			writer.Write("Jsr ");
			PrintTargetPC(targetPC);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITLoad code)
		{
			SolbevanJITLocal local = code.GetLocal();
			System.String name = local.GetName();
			writer.Write("Load [");
			writer.Write(name);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITNew code)
		{
			SolbevanJITType type = code.GetType();
			writer.Write("New [");
			Print(type);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITNewArray code)
		{
			SolbevanJITType arrayType = code.GetArrayType();
			writer.Write("NewArray [");
			Print(arrayType);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITNop code)
		{
			writer.Write("Nop");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPop code)
		{
			int size = code.GetSize();
			writer.Write("Pop [");
			writer.Write(size);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPopLocal code)
		{
			writer.Write("PopLocal");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPopScope code)
		{
			writer.Write("PopScope");
		}
		/// <summary>
		/// TextWriter.Write(bool) writes True or False.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushBoolean code)
		{
			bool value_ren = code.GetBoolean();
			writer.Write("PushBoolean [");
			writer.Write(value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushByte code)
		{
			byte value_ren = code.GetByte();
			writer.Write("PushByte [");
			writer.Write((int)value_ren);
			writer.Write("]");
		}
		/// <summary>
		/// Wraps the escaped char in single quotes, so a quote char prints as '\''.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushChar code)
		{
			char value_ren = code.GetChar();
			writer.Write("PushChar [");
			writer.Write("'");
			PrintContent(value_ren);
			writer.Write("'");
			writer.Write("]");
		}
		/// <summary>
		/// TextWriter.Write(double) formats with the writer's FormatProvider, so the text can
		/// differ between cultures.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushDouble code)
		{
			double value_ren = code.GetDouble();
			writer.Write("PushDouble [");
			writer.Write(value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushFloat code)
		{
			float value_ren = code.GetFloat();
			writer.Write("PushFloat [");
			writer.Write(value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushInt code)
		{
			int value_ren = code.GetInt();
			writer.Write("PushInt [");
			writer.Write(value_ren);
			writer.Write("]");
		}
		/// <summary>
		/// Unlike Load, Store, Incr, Ret and StartLocal, which write GetName, this goes through
		/// Print(local) and so writes the local's ToString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushLocal code)
		{
			SolbevanJITLocal local = code.GetLocal();
			writer.Write("PushLocal [");
			Print(local);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushLong code)
		{
			long value_ren = code.GetLong();
			writer.Write("PushLong [");
			writer.Write(value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushNull code)
		{
			writer.Write("PushNull");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushScope code)
		{
			writer.Write("PushScope");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushShort code)
		{
			short value_ren = code.GetShort();
			writer.Write("PushShort [");
			writer.Write((int)value_ren);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushString code)
		{
			System.String value_ren = code.GetString();
			writer.Write("PushString [");
			writer.Write("\"");
			PrintContent(value_ren);
			writer.Write("\"");
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPushThis code)
		{
			writer.Write("PushThis");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITPut code)
		{
			SolbevanJITField field = code.GetField();
			writer.Write("Put [");
			Print(field);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITRet code)
		{
			SolbevanJITLocal local = code.GetLocal();
			System.String name = local.GetName();
			writer.Write("Ret [");
			writer.Write(name);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITReturn code)
		{
			SolbevanJITType type = code.GetType();
			writer.Write("Return [");
			Print(type);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITStartLocal code)
		{
			SolbevanJITLocal local = code.GetLocal();
			System.String name = local.GetName();
			writer.Write("StartLocal [");
			writer.Write(name);
			writer.Write("]");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITStore code)
		{
			SolbevanJITLocal local = code.GetLocal();
			System.String name = local.GetName();
			writer.Write("Store [");
			writer.Write(name);
			writer.Write("]");
		}
		/// <summary>
		/// Prints a multi-line block: a header, one Case line per case in GetCaseAt order, an
		/// optional Default line and a closing brace. Each later line carries the margin and the
		/// same PC as the switch itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITSwitch code)
		{
			int caseCount = code.GetCaseCount();
			SolbevanJITTarget defaultTarget = code.GetDefaultTarget();
			writer.Write("Switch {");
			writer.WriteLine();
			for (int i = 0; i < caseCount; i++)
			{
				SolbevanJITSwitch.Case caseTarget = code.GetCaseAt(i);
				int value_ren = caseTarget.GetValue();
				SolbevanJITTarget target = caseTarget.GetTarget();
				int targetPC = GetTargetPC(target);
				PrintMargin();
				PrintPC();
				writer.Write("Case [Value:");
				writer.Write(value_ren);
				writer.Write(",Goto:");
				PrintTargetPC(targetPC);
				writer.Write("]");
				writer.WriteLine();
			}
			// The Default line is left out when there is no default target.
			if (defaultTarget != null)
			{
				int targetPC = GetTargetPC(defaultTarget);
				PrintMargin();
				PrintPC();
				writer.Write("Default ");
				PrintTargetPC(targetPC);
				writer.WriteLine();
			}
			PrintMargin();
			PrintPC();
			writer.Write("}");
			writer.WriteLine();
		}
		/// <summary>
		/// Laid out like Switch, but the offset is written straight after the brace, so offset 5
		/// gives TableSwitch {5. Case values shown are the target indices 0, 1, 2 and so on,
		/// without the offset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITTableSwitch code)
		{
			int offset = code.GetOffset();
			int targetCount = code.GetTargetCount();
			SolbevanJITTarget defaultTarget = code.GetDefaultTarget();
			writer.Write("TableSwitch {");
			writer.Write(offset);
			writer.WriteLine();
			for (int i = 0; i < targetCount; i++)
			{
				SolbevanJITTarget target = code.GetTargetAt(i);
				int targetPC = GetTargetPC(target);
				PrintMargin();
				PrintPC();
				writer.Write("Case [Value:");
				writer.Write(i);
				writer.Write(",Goto:");
				PrintTargetPC(targetPC);
				writer.Write("]");
				writer.WriteLine();
			}
			if (defaultTarget != null)
			{
				int targetPC = GetTargetPC(defaultTarget);
				PrintMargin();
				PrintPC();
				writer.Write("Default ");
				PrintTargetPC(targetPC);
				writer.WriteLine();
			}
			PrintMargin();
			PrintPC();
			writer.Write("}");
			writer.WriteLine();
		}
		/// <summary>
		/// Marks a jump destination; the PC on this line is the number that jumps to it print.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITTarget code)
		{
			writer.Write("Target");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITThrow code)
		{
			SolbevanJITType type = code.GetType();
			writer.Write("Throw [");
			Print(type);
			writer.Write("]");
		}
		/// <summary>
		/// Codes 0 to 2 give +, - and !; any other code throws after the prefix and type are
		/// written.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Visit(SolbevanJITUnary code)
		{
			SolbevanJITType type = code.GetType();
			int operator_ren = code.GetOperator();
			writer.Write("Unary [");
			Print(type);
			writer.Write(",");
			switch (operator_ren)
			{
				case 0:
				{
					{
						writer.Write("+");
						break;
					}
				}
				
				case 1:
				{
					{
						writer.Write("-");
						break;
					}
				}
				
				case 2:
				{
					{
						writer.Write("!");
						break;
					}
				}
				
				default:
				{
					throw new ILOG.J2CsMapping.RuntimeException();
				}
				
			}
			writer.Write("]");
		}
	}
}
