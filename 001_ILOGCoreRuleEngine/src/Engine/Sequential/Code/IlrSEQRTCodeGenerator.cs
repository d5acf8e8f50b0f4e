/*
 * Translates a chain of sequential code nodes into a flat stream of integers on a program factory,
 * acting as a visitor whose Visit overloads each append one leading value followed by its
 * operands. Generate walks the chain through GetNextCode and binds the target factory to the
 * program field for the length of the walk, and every Visit method writes through that field. Jump
 * targets become positions taken from the code indexer. Tests, types, values and actions are
 * registered in the driver pool, while jump tables, constants, type names and tuple mappings go
 * into the factory's data pool, and the stream refers to each of them by slot or table index. The
 * test indexer turns index objects and intervals into typed keys, the type computer picks the
 * branch for each value or collection type, and kinds that no branch handles raise
 * RuntimeException.
 */
using System;
using System.ComponentModel;
using ILOG.J2CsMapping;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Sequential.Tree;
using ILOG.CoreRuleEngine.Engine.Sequential.Coding;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	/// <summary>
	/// Serves both as the visitor over IlrSEQ code nodes and as an IlrSEQRTCode. The constructor
	/// sets every field except program, which holds a value only while Generate is running.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRTCodeGenerator : IlrSEQCodeVisitor, IlrSEQRTCode
	{
		/// <summary>
		/// Converts index objects and intervals into typed keys. It is built from the reflect
		/// argument and is used only by the private Get* helpers below.
		/// </summary>
		private IlrSEQTestIndexer testIndexer;
		/// <summary>
		/// Supplies the integer position of any code node used as a jump target. The caller passes
		/// it in and shares it, and Clear empties it.
		/// </summary>
		private IlrSEQRTCodeIndexer codeIndexer;
		/// <summary>
		/// Maps a reflect class to the small integer that every type switch below branches on. It
		/// is taken from the code indexer rather than passed to the constructor.
		/// </summary>
		private IlrSEQRTTypeComputer typeComputer;
		/// <summary>
		/// Receives tests, types, values and actions and hands back integer slots, which are
		/// written to the stream as operands.
		/// </summary>
		private IlrSEQRTDriverPool driverPool;
		/// <summary>
		/// Factory that the current Generate call writes into. The public constructor never assigns
		/// it, so any Visit method called outside Generate dereferences null.
		/// </summary>
		private IlrSEQRTProgramFactory program;
		/// <summary>
		/// Sets every field to null, leaving an instance on which Generate and any Visit method
		/// that touches the indexers or pools would fail.
		/// </summary>
		private IlrSEQRTCodeGenerator()
		{
			testIndexer = null;
			codeIndexer = null;
			typeComputer = null;
			driverPool = null;
		}

		/// <summary>
		/// The code indexer argument provides both the code positions and the type computer, so it
		/// must already be able to return a type computer when this constructor runs.
		/// </summary>
		public IlrSEQRTCodeGenerator(IlrReflect reflect, IlrSEQRTCodeIndexer codeIndexer_0, IlrSEQRTDriverPool driverPool_1)
		{
			testIndexer = new IlrSEQTestIndexer(reflect);
			codeIndexer = codeIndexer_0;
			typeComputer = codeIndexer_0.GetTypeComputer();
			driverPool = driverPool_1;
		}

		/// <summary>
		/// Resets only the code indexer. The test indexer, the driver pool and anything already
		/// written to a factory are left as they are.
		/// </summary>
		public void Clear()
		{
			codeIndexer.Clear();
		}

		/// <summary>
		/// Emits every node from code onward, in chain order, into program_0. A null code writes
		/// nothing.
		/// </summary>
		public void Generate(IlrSEQCode code, IlrSEQRTProgramFactory program_0)
		{
			// Saves the previously bound factory so that a nested Generate call, made for example
			// from inside a Visit, hands the outer factory back when it returns.
			IlrSEQRTProgramFactory program = this.program;
			this.program = program_0;
			try
			{
				while (code != null)
				{
					// Double dispatch: Accept calls back into the Visit overload that matches the
					// node's concrete type, and that overload appends to this.program.
					code.Accept(this);
					code = code.GetNextCode();
				}
			}
			finally
			{
				// Restores the outer factory even when a Visit throws, so an exception cannot
				// leave the generator bound to the wrong factory.
				this.program = program;
			}
		}

		/// <summary>
		/// Like the other private Get* helpers, this forwards to the test indexer. Each numeric
		/// type has three helpers: one converting a single key and two reading the low and high
		/// bounds of an interval.
		/// </summary>
		private int GetIntIndex(object index)
		{
			return testIndexer.GetIntIndex(index);
		}

		private int GetIntMin(IlrInterval index)
		{
			return testIndexer.GetIntMin(index);
		}

		private int GetIntMax(IlrInterval index)
		{
			return testIndexer.GetIntMax(index);
		}

		private long GetLongIndex(object index)
		{
			return testIndexer.GetLongIndex(index);
		}

		private long GetLongMin(IlrInterval index)
		{
			return testIndexer.GetLongMin(index);
		}

		private long GetLongMax(IlrInterval index)
		{
			return testIndexer.GetLongMax(index);
		}

		private float GetFloatIndex(object index)
		{
			return testIndexer.GetFloatIndex(index);
		}

		private float GetFloatMin(IlrInterval index)
		{
			return testIndexer.GetFloatMin(index);
		}

		private float GetFloatMax(IlrInterval index)
		{
			return testIndexer.GetFloatMax(index);
		}

		private double GetDoubleIndex(object index)
		{
			return testIndexer.GetDoubleIndex(index);
		}

		private double GetDoubleMin(IlrInterval index)
		{
			return testIndexer.GetDoubleMin(index);
		}

		private double GetDoubleMax(IlrInterval index)
		{
			return testIndexer.GetDoubleMax(index);
		}

		private ulong GetULongIndex(object index)
		{
			return testIndexer.GetULongIndex(index);
		}

		private ulong GetULongMin(IlrInterval index)
		{
			return testIndexer.GetULongMin(index);
		}

		private ulong GetULongMax(IlrInterval index)
		{
			return testIndexer.GetULongMax(index);
		}

		private decimal GetDecimalIndex(object index)
		{
			return testIndexer.GetDecimalIndex(index);
		}

		private decimal GetDecimalMin(IlrInterval index)
		{
			return testIndexer.GetDecimalMin(index);
		}

		private decimal GetDecimalMax(IlrInterval index)
		{
			return testIndexer.GetDecimalMax(index);
		}

		private DateTime GetDateIndex(object index)
		{
			return testIndexer.GetDateIndex(index);
		}

		private DateTime GetDateMin(IlrInterval index)
		{
			return testIndexer.GetDateMin(index);
		}

		private DateTime GetDateMax(IlrInterval index)
		{
			return testIndexer.GetDateMax(index);
		}

		/// <summary>
		/// Converts an index object into an interval for the min/max binary tables. Its open flags
		/// and bounds are read separately afterwards.
		/// </summary>
		private IlrInterval GetIntervalIndex(object index)
		{
			return testIndexer.GetIntervalIndex(index);
		}

		/// <summary>
		/// Returns the member values of an enumeration index. Each member is then converted with
		/// the typed key helper of the enclosing branch.
		/// </summary>
		private object[] GetEnumerationIndex(object index)
		{
			return testIndexer.GetEnumerationIndex(index);
		}

		/// <summary>
		/// Writes the value 1 and no operands, so this instruction takes exactly one slot of the
		/// stream.
		/// </summary>
		public void Visit(IlrSEQNop code)
		{
			program.AddInt(1);
		}

		/// <summary>
		/// Writes 67 with no operands. Nothing in this method stops the Generate loop from
		/// continuing to the node that follows.
		/// </summary>
		public void Visit(IlrSEQEnd code)
		{
			program.AddInt(67);
		}

		/// <summary>
		/// Writes two ints: 2, then the target's position from the code indexer. For a target at
		/// position 12 the stream gets 2, 12. The position comes from the indexer, not from
		/// anything this visitor has written so far.
		/// </summary>
		public void Visit(IlrSEQJump code)
		{
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			program.AddInt(2);
			program.AddInt(codeIndex);
		}

		/// <summary>
		/// Same layout as Jump, but with the leading value 3. For a target at position 40 the
		/// stream gets 3, 40.
		/// </summary>
		public void Visit(IlrSEQJsr code)
		{
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			program.AddInt(3);
			program.AddInt(codeIndex);
		}

		/// <summary>
		/// Writes 4 alone. The stream carries no return position, so the operand count differs from
		/// Jsr.
		/// </summary>
		public void Visit(IlrSEQRet code)
		{
			program.AddInt(4);
		}

		/// <summary>
		/// Picks the leading value by polarity: 5 when positive, 6 otherwise. It is followed by the
		/// node's index and the target position. A negative jump on index 3 to position 12 writes
		/// 6, 3, 12.
		/// </summary>
		public void Visit(IlrSEQNullJump code)
		{
			int index = code.GetIndex();
			bool positive = code.IsPositive();
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			if (positive)
			{
				program.AddInt(5);
			}
			else
			{
				program.AddInt(6);
			}
			program.AddInt(index);
			program.AddInt(codeIndex);
		}

		public void Visit(IlrSEQTypeJump code)
		{
			int index = code.GetIndex();
			IlrReflectClass type = code.GetType();
			// The driver pool is given both the index and the type and returns a slot, and that
			// slot is what the stream carries. The raw index itself is never written.
			int typeIndex = driverPool.PutTypeIndex(index, type);
			bool positive = code.IsPositive();
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			// Positive polarity writes 7 and negative writes 8. Both are followed by the type slot
			// and the target position, three ints in all.
			if (positive)
			{
				program.AddInt(7);
			}
			else
			{
				program.AddInt(8);
			}
			program.AddInt(typeIndex);
			program.AddInt(codeIndex);
		}

		/// <summary>
		/// Registers the runtime test in the driver pool and writes 9 or 10 depending on polarity,
		/// followed by the test slot and the target position.
		/// </summary>
		public void Visit(IlrSEQTestJump code)
		{
			IlrRtTest test = code.GetTest();
			int testIndex = driverPool.PutTestIndex(test);
			bool positive = code.IsPositive();
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			if (positive)
			{
				program.AddInt(9);
			}
			else
			{
				program.AddInt(10);
			}
			program.AddInt(testIndex);
			program.AddInt(codeIndex);
		}

		/// <summary>
		/// Builds a dense jump table in the data pool, keyed from an offset, with one target per
		/// jump code. The type computer's result picks which typed table and leading value (11 to
		/// 18) are used.
		/// </summary>
		public void Visit(IlrSEQTableJump code)
		{
			IlrReflectClass type = code.GetType();
			int rTType = typeComputer.GetRTType(type);
			switch (rTType)
			{
				case 0:
				{
					// The offset is converted to an int key and stored in the new table along with
					// the jump count, so that entry i sits at position i of the table.
					object offset = code.GetOffset();
					int intIndex = GetIntIndex(offset);
					int jumpCodeCount = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool = program.GetDataPool();
					int tableIndex = dataPool.AddIntJumpTable(intIndex, jumpCodeCount);
					IlrSEQRTIntJumpTable intJumpTable = dataPool.GetIntJumpTable(tableIndex);
					// Only the leading value and the table index go into the stream. The targets
					// live in the table and are filled in after these two ints have been written.
					program.AddInt(11);
					program.AddInt(tableIndex);
					// Entry i gets the position of jump code i. A count of 0 leaves an empty
					// table, but the two stream ints are still written.
					for (int i = 0; i < jumpCodeCount; i++)
					{
						IlrSEQCode jumpCode = code.GetJumpCode(i);
						int codeIndex = codeIndexer.GetCodeIndex(jumpCode);
						intJumpTable.Set(i, codeIndex);
					}
					break;
				}
				// Same steps as the first branch, with a long offset, a long table and leading
				// value 12.
				case 1:
				{
					object offset2 = code.GetOffset();
					long longIndex = GetLongIndex(offset2);
					int jumpCodeCount2 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool2 = program.GetDataPool();
					int tableIndex = dataPool2.AddLongJumpTable(longIndex, jumpCodeCount2);
					IlrSEQRTLongJumpTable longJumpTable = dataPool2.GetLongJumpTable(tableIndex);
					program.AddInt(12);
					program.AddInt(tableIndex);
					for (int j = 0; j < jumpCodeCount2; j++)
					{
						IlrSEQCode jumpCode2 = code.GetJumpCode(j);
						int codeIndex2 = codeIndexer.GetCodeIndex(jumpCode2);
						longJumpTable.Set(j, codeIndex2);
					}
					break;
				}
				// Same steps with a float offset and leading value 13.
				case 2:
				{
					object offset3 = code.GetOffset();
					float floatIndex = GetFloatIndex(offset3);
					int jumpCodeCount3 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool3 = program.GetDataPool();
					int tableIndex = dataPool3.AddFloatJumpTable(floatIndex, jumpCodeCount3);
					IlrSEQRTFloatJumpTable floatJumpTable = dataPool3.GetFloatJumpTable(tableIndex);
					program.AddInt(13);
					program.AddInt(tableIndex);
					for (int k = 0; k < jumpCodeCount3; k++)
					{
						IlrSEQCode jumpCode3 = code.GetJumpCode(k);
						int codeIndex3 = codeIndexer.GetCodeIndex(jumpCode3);
						floatJumpTable.Set(k, codeIndex3);
					}
					break;
				}
				// Same steps with a double offset and leading value 14.
				case 3:
				{
					object offset4 = code.GetOffset();
					double doubleIndex = GetDoubleIndex(offset4);
					int jumpCodeCount4 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool4 = program.GetDataPool();
					int tableIndex = dataPool4.AddDoubleJumpTable(doubleIndex, jumpCodeCount4);
					IlrSEQRTDoubleJumpTable doubleJumpTable = dataPool4.GetDoubleJumpTable(tableIndex);
					program.AddInt(14);
					program.AddInt(tableIndex);
					for (int l = 0; l < jumpCodeCount4; l++)
					{
						IlrSEQCode jumpCode4 = code.GetJumpCode(l);
						int codeIndex4 = codeIndexer.GetCodeIndex(jumpCode4);
						doubleJumpTable.Set(l, codeIndex4);
					}
					break;
				}
				// Same steps with a uint offset and leading value 15. The uint helpers are defined
				// at the end of the class.
				case 4:
				{
					object offset5 = code.GetOffset();
					uint uIntIndex = GetUIntIndex(offset5);
					int jumpCodeCount5 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool5 = program.GetDataPool();
					int tableIndex = dataPool5.AddUIntJumpTable(uIntIndex, jumpCodeCount5);
					IlrSEQRTUIntJumpTable uIntJumpTable = dataPool5.GetUIntJumpTable(tableIndex);
					program.AddInt(15);
					program.AddInt(tableIndex);
					for (int m = 0; m < jumpCodeCount5; m++)
					{
						IlrSEQCode jumpCode5 = code.GetJumpCode(m);
						int codeIndex5 = codeIndexer.GetCodeIndex(jumpCode5);
						uIntJumpTable.Set(m, codeIndex5);
					}
					break;
				}
				// Same steps with a ulong offset and leading value 16.
				case 5:
				{
					object offset6 = code.GetOffset();
					ulong uLongIndex = GetULongIndex(offset6);
					int jumpCodeCount6 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool6 = program.GetDataPool();
					int tableIndex = dataPool6.AddULongJumpTable(uLongIndex, jumpCodeCount6);
					IlrSEQRTULongJumpTable uLongJumpTable = dataPool6.GetULongJumpTable(tableIndex);
					program.AddInt(16);
					program.AddInt(tableIndex);
					for (int n = 0; n < jumpCodeCount6; n++)
					{
						IlrSEQCode jumpCode6 = code.GetJumpCode(n);
						int codeIndex6 = codeIndexer.GetCodeIndex(jumpCode6);
						uLongJumpTable.Set(n, codeIndex6);
					}
					break;
				}
				// Same steps with a decimal offset and leading value 17.
				case 6:
				{
					object offset7 = code.GetOffset();
					decimal decimalIndex = GetDecimalIndex(offset7);
					int jumpCodeCount7 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool7 = program.GetDataPool();
					int tableIndex = dataPool7.AddDecimalJumpTable(decimalIndex, jumpCodeCount7);
					IlrSEQRTDecimalJumpTable decimalJumpTable = dataPool7.GetDecimalJumpTable(tableIndex);
					program.AddInt(17);
					program.AddInt(tableIndex);
					for (int i = 0; i < jumpCodeCount7; i++)
					{
						IlrSEQCode jumpCode7 = code.GetJumpCode(i);
						int codeIndex7 = codeIndexer.GetCodeIndex(jumpCode7);
						decimalJumpTable.Set(i, codeIndex7);
					}
					break;
				}
				// Same steps with a DateTime offset and leading value 18.
				case 7:
				{
					object offset8 = code.GetOffset();
					DateTime dateIndex = GetDateIndex(offset8);
					int jumpCodeCount8 = code.GetJumpCodeCount();
					IlrSEQRTProgramDataPool dataPool8 = program.GetDataPool();
					int tableIndex = dataPool8.AddDateJumpTable(dateIndex, jumpCodeCount8);
					IlrSEQRTDateJumpTable dateJumpTable = dataPool8.GetDateJumpTable(tableIndex);
					program.AddInt(18);
					program.AddInt(tableIndex);
					for (int i = 0; i < jumpCodeCount8; i++)
					{
						IlrSEQCode jumpCode8 = code.GetJumpCode(i);
						int codeIndex8 = codeIndexer.GetCodeIndex(jumpCode8);
						dateJumpTable.Set(i, codeIndex8);
					}
					break;
				}
				// Any other type result, including the one the hash jump accepts, is rejected
				// before anything is written.
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Builds a search table in the data pool. The outer switch picks the key type, and the
		/// inner switch picks the index kind: 0 for single keys, 1 for intervals, 2 for
		/// enumerations. Kind 0 writes 19 to 26, kind 1 writes 27 to 34 and kind 2 writes 35 to 42,
		/// rising with the type branch. For example, type branch 3 with kind 1 writes 30.
		/// </summary>
		public void Visit(IlrSEQBinaryJump code)
		{
			IlrReflectClass type = code.GetType();
			int rTType = typeComputer.GetRTType(type);
			int indexKind = code.GetIndexKind();
			switch (rTType)
			{
				case 0:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool = program.GetDataPool();
							int tableIndex = dataPool.AddIntBinaryJumpTable(indexJumpCount);
							IlrSEQRTIntBinaryJumpTable intBinaryJumpTable = dataPool.GetIntBinaryJumpTable(tableIndex);
							program.AddInt(19);
							program.AddInt(tableIndex);
							// Entries are stored in the order the node lists them, each with its
							// converted key and target position. This method does not sort them.
							for (int i = 0; i < indexJumpCount; i++)
							{
								IlrSEQIndexJump indexJump = code.GetIndexJump(i);
								object index = indexJump.GetIndex();
								IlrSEQCode targetCode = indexJump.GetCode();
								int intIndex = GetIntIndex(index);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								intBinaryJumpTable.Set(i, intIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount2 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool2 = program.GetDataPool();
							int tableIndex = dataPool2.AddIntMinMaxBinaryJumpTable(indexJumpCount2);
							IlrSEQRTIntMinMaxBinaryJumpTable intMinMaxBinaryJumpTable = dataPool2.GetIntMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(27);
							program.AddInt(tableIndex);
							for (int j = 0; j < indexJumpCount2; j++)
							{
								IlrSEQIndexJump indexJump2 = code.GetIndexJump(j);
								object index2 = indexJump2.GetIndex();
								IlrSEQCode targetCode = indexJump2.GetCode();
								// The interval's open flags are copied unchanged. The bounds are
								// converted with the int min and max helpers, so a left-open
								// interval from 1 to 5 is stored as true, 1, 5 plus its right flag
								// and target.
								IlrInterval intervalIndex = GetIntervalIndex(index2);
								bool leftOpen = intervalIndex.GetLeftOpen();
								int intMin = GetIntMin(intervalIndex);
								int intMax = GetIntMax(intervalIndex);
								bool rightOpen = intervalIndex.GetRightOpen();
								int codeIndex2 = codeIndexer.GetCodeIndex(targetCode);
								intMinMaxBinaryJumpTable.Set(j, leftOpen, intMin, intMax, rightOpen, codeIndex2);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount3 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool3 = program.GetDataPool();
							int tableIndex = dataPool3.AddIntEnumBinaryJumpTable(indexJumpCount3);
							IlrSEQRTIntEnumBinaryJumpTable intEnumBinaryJumpTable = dataPool3.GetIntEnumBinaryJumpTable(tableIndex);
							program.AddInt(35);
							program.AddInt(tableIndex);
							for (int k = 0; k < indexJumpCount3; k++)
							{
								IlrSEQIndexJump indexJump3 = code.GetIndexJump(k);
								object index3 = indexJump3.GetIndex();
								IlrSEQCode targetCode = indexJump3.GetCode();
								// An enumeration entry is added with its value count and target
								// first. The element then receives each converted member in the
								// enumeration's order.
								object[] enumerationIndex = GetEnumerationIndex(index3);
								int valueCount = enumerationIndex.Length;
								int codeIndex3 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTIntEnumBinaryJumpTable.Element element = intEnumBinaryJumpTable.Add(valueCount, codeIndex3);
								// A count of 0 gives an element with no members that still holds
								// its target position.
								for (int l = 0; l < valueCount; l++)
								{
									object obj = enumerationIndex[l];
									int intIndex2 = GetIntIndex(obj);
									element.Add(intIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Long branch: the same three index kinds as the int branch, using long keys and
				// the values 20, 28 and 36.
				case 1:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount4 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool4 = program.GetDataPool();
							int tableIndex = dataPool4.AddLongBinaryJumpTable(indexJumpCount4);
							IlrSEQRTLongBinaryJumpTable longBinaryJumpTable = dataPool4.GetLongBinaryJumpTable(tableIndex);
							program.AddInt(20);
							program.AddInt(tableIndex);
							for (int m = 0; m < indexJumpCount4; m++)
							{
								IlrSEQIndexJump indexJump4 = code.GetIndexJump(m);
								object index4 = indexJump4.GetIndex();
								IlrSEQCode targetCode = indexJump4.GetCode();
								long longIndex = GetLongIndex(index4);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								longBinaryJumpTable.Set(m, longIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount5 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool5 = program.GetDataPool();
							int tableIndex = dataPool5.AddLongMinMaxBinaryJumpTable(indexJumpCount5);
							IlrSEQRTLongMinMaxBinaryJumpTable longMinMaxBinaryJumpTable = dataPool5.GetLongMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(28);
							program.AddInt(tableIndex);
							for (int n = 0; n < indexJumpCount5; n++)
							{
								IlrSEQIndexJump indexJump5 = code.GetIndexJump(n);
								object index5 = indexJump5.GetIndex();
								IlrSEQCode targetCode = indexJump5.GetCode();
								IlrInterval intervalIndex2 = GetIntervalIndex(index5);
								bool leftOpen2 = intervalIndex2.GetLeftOpen();
								long longMin = GetLongMin(intervalIndex2);
								long longMax = GetLongMax(intervalIndex2);
								bool rightOpen2 = intervalIndex2.GetRightOpen();
								int codeIndex4 = codeIndexer.GetCodeIndex(targetCode);
								longMinMaxBinaryJumpTable.Set(n, leftOpen2, longMin, longMax, rightOpen2, codeIndex4);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount6 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool6 = program.GetDataPool();
							int tableIndex = dataPool6.AddLongEnumBinaryJumpTable(indexJumpCount6);
							IlrSEQRTLongEnumBinaryJumpTable longEnumBinaryJumpTable = dataPool6.GetLongEnumBinaryJumpTable(tableIndex);
							program.AddInt(36);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount6; i++)
							{
								IlrSEQIndexJump indexJump6 = code.GetIndexJump(i);
								object index6 = indexJump6.GetIndex();
								IlrSEQCode targetCode = indexJump6.GetCode();
								object[] enumerationIndex2 = GetEnumerationIndex(index6);
								int valueCount = enumerationIndex2.Length;
								int codeIndex5 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTLongEnumBinaryJumpTable.Element element2 = longEnumBinaryJumpTable.Add(valueCount, codeIndex5);
								for (int j = 0; j < valueCount; j++)
								{
									object obj2 = enumerationIndex2[j];
									long longIndex2 = GetLongIndex(obj2);
									element2.Add(longIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Float branch: the same three index kinds with float keys and the values 21, 29
				// and 37.
				case 2:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount7 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool7 = program.GetDataPool();
							int tableIndex = dataPool7.AddFloatBinaryJumpTable(indexJumpCount7);
							IlrSEQRTFloatBinaryJumpTable floatBinaryJumpTable = dataPool7.GetFloatBinaryJumpTable(tableIndex);
							program.AddInt(21);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount7; i++)
							{
								IlrSEQIndexJump indexJump7 = code.GetIndexJump(i);
								object index7 = indexJump7.GetIndex();
								IlrSEQCode targetCode = indexJump7.GetCode();
								float floatIndex = GetFloatIndex(index7);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								floatBinaryJumpTable.Set(i, floatIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount8 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool8 = program.GetDataPool();
							int tableIndex = dataPool8.AddFloatMinMaxBinaryJumpTable(indexJumpCount8);
							IlrSEQRTFloatMinMaxBinaryJumpTable floatMinMaxBinaryJumpTable = dataPool8.GetFloatMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(29);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount8; i++)
							{
								IlrSEQIndexJump indexJump8 = code.GetIndexJump(i);
								object index8 = indexJump8.GetIndex();
								IlrSEQCode targetCode = indexJump8.GetCode();
								IlrInterval intervalIndex3 = GetIntervalIndex(index8);
								bool leftOpen3 = intervalIndex3.GetLeftOpen();
								float floatMin = GetFloatMin(intervalIndex3);
								float floatMax = GetFloatMax(intervalIndex3);
								bool rightOpen3 = intervalIndex3.GetRightOpen();
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								floatMinMaxBinaryJumpTable.Set(i, leftOpen3, floatMin, floatMax, rightOpen3, codeIndex);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount9 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool9 = program.GetDataPool();
							int tableIndex = dataPool9.AddFloatEnumBinaryJumpTable(indexJumpCount9);
							IlrSEQRTFloatEnumBinaryJumpTable floatEnumBinaryJumpTable = dataPool9.GetFloatEnumBinaryJumpTable(tableIndex);
							program.AddInt(37);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount9; i++)
							{
								IlrSEQIndexJump indexJump9 = code.GetIndexJump(i);
								object index9 = indexJump9.GetIndex();
								IlrSEQCode targetCode = indexJump9.GetCode();
								object[] enumerationIndex3 = GetEnumerationIndex(index9);
								int valueCount = enumerationIndex3.Length;
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTFloatEnumBinaryJumpTable.Element element3 = floatEnumBinaryJumpTable.Add(valueCount, codeIndex);
								for (int j = 0; j < valueCount; j++)
								{
									object value = enumerationIndex3[j];
									float floatIndex2 = GetFloatIndex(value);
									element3.Add(floatIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Double branch: the same three index kinds with double keys and the values 22, 30
				// and 38.
				case 3:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount10 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool10 = program.GetDataPool();
							int tableIndex = dataPool10.AddDoubleBinaryJumpTable(indexJumpCount10);
							IlrSEQRTDoubleBinaryJumpTable doubleBinaryJumpTable = dataPool10.GetDoubleBinaryJumpTable(tableIndex);
							program.AddInt(22);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount10; i++)
							{
								IlrSEQIndexJump indexJump10 = code.GetIndexJump(i);
								object index10 = indexJump10.GetIndex();
								IlrSEQCode targetCode = indexJump10.GetCode();
								double doubleIndex = GetDoubleIndex(index10);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								doubleBinaryJumpTable.Set(i, doubleIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount11 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool11 = program.GetDataPool();
							int tableIndex = dataPool11.AddDoubleMinMaxBinaryJumpTable(indexJumpCount11);
							IlrSEQRTDoubleMinMaxBinaryJumpTable doubleMinMaxBinaryJumpTable = dataPool11.GetDoubleMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(30);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount11; i++)
							{
								IlrSEQIndexJump indexJump11 = code.GetIndexJump(i);
								object index11 = indexJump11.GetIndex();
								IlrSEQCode targetCode = indexJump11.GetCode();
								IlrInterval intervalIndex4 = GetIntervalIndex(index11);
								bool leftOpen4 = intervalIndex4.GetLeftOpen();
								double doubleMin = GetDoubleMin(intervalIndex4);
								double doubleMax = GetDoubleMax(intervalIndex4);
								bool rightOpen4 = intervalIndex4.GetRightOpen();
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								doubleMinMaxBinaryJumpTable.Set(i, leftOpen4, doubleMin, doubleMax, rightOpen4, codeIndex);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount12 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool12 = program.GetDataPool();
							int tableIndex = dataPool12.AddDoubleEnumBinaryJumpTable(indexJumpCount12);
							IlrSEQRTDoubleEnumBinaryJumpTable doubleEnumBinaryJumpTable = dataPool12.GetDoubleEnumBinaryJumpTable(tableIndex);
							program.AddInt(38);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount12; i++)
							{
								IlrSEQIndexJump indexJump12 = code.GetIndexJump(i);
								object index12 = indexJump12.GetIndex();
								IlrSEQCode targetCode = indexJump12.GetCode();
								object[] enumerationIndex4 = GetEnumerationIndex(index12);
								int valueCount = enumerationIndex4.Length;
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTDoubleEnumBinaryJumpTable.Element element4 = doubleEnumBinaryJumpTable.Add(valueCount, codeIndex);
								for (int j = 0; j < valueCount; j++)
								{
									object value2 = enumerationIndex4[j];
									double doubleIndex2 = GetDoubleIndex(value2);
									element4.Add(doubleIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Uint branch: the same three index kinds with uint keys and the values 23, 31 and
				// 39.
				case 4:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount13 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool13 = program.GetDataPool();
							int tableIndex = dataPool13.AddUIntBinaryJumpTable(indexJumpCount13);
							IlrSEQRTUIntBinaryJumpTable uIntBinaryJumpTable = dataPool13.GetUIntBinaryJumpTable(tableIndex);
							program.AddInt(23);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount13; i++)
							{
								IlrSEQIndexJump indexJump13 = code.GetIndexJump(i);
								object index13 = indexJump13.GetIndex();
								IlrSEQCode targetCode = indexJump13.GetCode();
								uint uIntIndex = GetUIntIndex(index13);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								uIntBinaryJumpTable.Set(i, uIntIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount14 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool14 = program.GetDataPool();
							int tableIndex = dataPool14.AddUIntMinMaxBinaryJumpTable(indexJumpCount14);
							IlrSEQRTUIntMinMaxBinaryJumpTable uIntMinMaxBinaryJumpTable = dataPool14.GetUIntMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(31);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount14; i++)
							{
								IlrSEQIndexJump indexJump14 = code.GetIndexJump(i);
								object index14 = indexJump14.GetIndex();
								IlrSEQCode targetCode = indexJump14.GetCode();
								IlrInterval intervalIndex5 = GetIntervalIndex(index14);
								bool leftOpen5 = intervalIndex5.GetLeftOpen();
								uint uIntMin = GetUIntMin(intervalIndex5);
								uint uIntMax = GetUIntMax(intervalIndex5);
								bool rightOpen5 = intervalIndex5.GetRightOpen();
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								uIntMinMaxBinaryJumpTable.Set(i, leftOpen5, uIntMin, uIntMax, rightOpen5, codeIndex);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount15 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool15 = program.GetDataPool();
							int tableIndex = dataPool15.AddUIntEnumBinaryJumpTable(indexJumpCount15);
							IlrSEQRTUIntEnumBinaryJumpTable uIntEnumBinaryJumpTable = dataPool15.GetUIntEnumBinaryJumpTable(tableIndex);
							program.AddInt(39);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount15; i++)
							{
								IlrSEQIndexJump indexJump15 = code.GetIndexJump(i);
								object index15 = indexJump15.GetIndex();
								IlrSEQCode targetCode = indexJump15.GetCode();
								object[] enumerationIndex5 = GetEnumerationIndex(index15);
								int valueCount = enumerationIndex5.Length;
								int codeIndex6 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTUIntEnumBinaryJumpTable.Element element5 = uIntEnumBinaryJumpTable.Add(valueCount, codeIndex6);
								for (int j = 0; j < valueCount; j++)
								{
									object value3 = enumerationIndex5[j];
									uint uIntIndex2 = GetUIntIndex(value3);
									element5.Add(uIntIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Ulong branch: the same three index kinds with ulong keys and the values 24, 32
				// and 40.
				case 5:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount16 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool16 = program.GetDataPool();
							int tableIndex = dataPool16.AddULongBinaryJumpTable(indexJumpCount16);
							IlrSEQRTULongBinaryJumpTable uLongBinaryJumpTable = dataPool16.GetULongBinaryJumpTable(tableIndex);
							program.AddInt(24);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount16; i++)
							{
								IlrSEQIndexJump indexJump16 = code.GetIndexJump(i);
								object index16 = indexJump16.GetIndex();
								IlrSEQCode targetCode = indexJump16.GetCode();
								ulong uLongIndex = GetULongIndex(index16);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								uLongBinaryJumpTable.Set(i, uLongIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount17 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool17 = program.GetDataPool();
							int tableIndex = dataPool17.AddULongMinMaxBinaryJumpTable(indexJumpCount17);
							IlrSEQRTULongMinMaxBinaryJumpTable uLongMinMaxBinaryJumpTable = dataPool17.GetULongMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(32);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount17; i++)
							{
								IlrSEQIndexJump indexJump17 = code.GetIndexJump(i);
								object index17 = indexJump17.GetIndex();
								IlrSEQCode targetCode = indexJump17.GetCode();
								IlrInterval intervalIndex6 = GetIntervalIndex(index17);
								bool leftOpen6 = intervalIndex6.GetLeftOpen();
								ulong uLongMin = GetULongMin(intervalIndex6);
								ulong uLongMax = GetULongMax(intervalIndex6);
								bool rightOpen6 = intervalIndex6.GetRightOpen();
								int codeIndex7 = codeIndexer.GetCodeIndex(targetCode);
								uLongMinMaxBinaryJumpTable.Set(i, leftOpen6, uLongMin, uLongMax, rightOpen6, codeIndex7);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount18 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool18 = program.GetDataPool();
							int tableIndex = dataPool18.AddULongEnumBinaryJumpTable(indexJumpCount18);
							IlrSEQRTULongEnumBinaryJumpTable uLongEnumBinaryJumpTable = dataPool18.GetULongEnumBinaryJumpTable(tableIndex);
							program.AddInt(40);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount18; i++)
							{
								IlrSEQIndexJump indexJump18 = code.GetIndexJump(i);
								object index18 = indexJump18.GetIndex();
								IlrSEQCode targetCode = indexJump18.GetCode();
								object[] enumerationIndex6 = GetEnumerationIndex(index18);
								int valueCount = enumerationIndex6.Length;
								int codeIndex8 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTULongEnumBinaryJumpTable.Element element6 = uLongEnumBinaryJumpTable.Add(valueCount, codeIndex8);
								for (int j = 0; j < valueCount; j++)
								{
									object value4 = enumerationIndex6[j];
									ulong uLongIndex2 = GetULongIndex(value4);
									element6.Add(uLongIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// Decimal branch: the same three index kinds with decimal keys and the values 25,
				// 33 and 41.
				case 6:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount19 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool19 = program.GetDataPool();
							int tableIndex = dataPool19.AddDecimalBinaryJumpTable(indexJumpCount19);
							IlrSEQRTDecimalBinaryJumpTable decimalBinaryJumpTable = dataPool19.GetDecimalBinaryJumpTable(tableIndex);
							program.AddInt(25);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount19; i++)
							{
								IlrSEQIndexJump indexJump19 = code.GetIndexJump(i);
								object index19 = indexJump19.GetIndex();
								IlrSEQCode targetCode = indexJump19.GetCode();
								decimal decimalIndex = GetDecimalIndex(index19);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								decimalBinaryJumpTable.Set(i, decimalIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount20 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool20 = program.GetDataPool();
							int tableIndex = dataPool20.AddDecimalMinMaxBinaryJumpTable(indexJumpCount20);
							IlrSEQRTDecimalMinMaxBinaryJumpTable decimalMinMaxBinaryJumpTable = dataPool20.GetDecimalMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(33);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount20; i++)
							{
								IlrSEQIndexJump indexJump20 = code.GetIndexJump(i);
								object index20 = indexJump20.GetIndex();
								IlrSEQCode targetCode = indexJump20.GetCode();
								IlrInterval intervalIndex7 = GetIntervalIndex(index20);
								bool leftOpen7 = intervalIndex7.GetLeftOpen();
								decimal decimalMin = GetDecimalMin(intervalIndex7);
								decimal decimalMax = GetDecimalMax(intervalIndex7);
								bool rightOpen7 = intervalIndex7.GetRightOpen();
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								decimalMinMaxBinaryJumpTable.Set(i, leftOpen7, decimalMin, decimalMax, rightOpen7, codeIndex);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount21 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool21 = program.GetDataPool();
							int tableIndex = dataPool21.AddDecimalEnumBinaryJumpTable(indexJumpCount21);
							IlrSEQRTDecimalEnumBinaryJumpTable decimalEnumBinaryJumpTable = dataPool21.GetDecimalEnumBinaryJumpTable(tableIndex);
							program.AddInt(41);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount21; i++)
							{
								IlrSEQIndexJump indexJump21 = code.GetIndexJump(i);
								object index21 = indexJump21.GetIndex();
								IlrSEQCode targetCode = indexJump21.GetCode();
								object[] enumerationIndex7 = GetEnumerationIndex(index21);
								int valueCount = enumerationIndex7.Length;
								int codeIndex9 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTDecimalEnumBinaryJumpTable.Element element7 = decimalEnumBinaryJumpTable.Add(valueCount, codeIndex9);
								for (int j = 0; j < valueCount; j++)
								{
									object value5 = enumerationIndex7[j];
									decimal decimalIndex2 = GetDecimalIndex(value5);
									element7.Add(decimalIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// DateTime branch: the same three index kinds with DateTime keys and the values
				// 26, 34 and 42.
				case 7:
					switch (indexKind)
					{
						case 0:
						{
							int indexJumpCount22 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool22 = program.GetDataPool();
							int tableIndex = dataPool22.AddDateBinaryJumpTable(indexJumpCount22);
							IlrSEQRTDateBinaryJumpTable dateBinaryJumpTable = dataPool22.GetDateBinaryJumpTable(tableIndex);
							program.AddInt(26);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount22; i++)
							{
								IlrSEQIndexJump indexJump22 = code.GetIndexJump(i);
								object index22 = indexJump22.GetIndex();
								IlrSEQCode targetCode = indexJump22.GetCode();
								DateTime dateIndex = GetDateIndex(index22);
								int codeIndex = codeIndexer.GetCodeIndex(targetCode);
								dateBinaryJumpTable.Set(i, dateIndex, codeIndex);
							}
							break;
						}
						case 1:
						{
							int indexJumpCount23 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool23 = program.GetDataPool();
							int tableIndex = dataPool23.AddDateMinMaxBinaryJumpTable(indexJumpCount23);
							IlrSEQRTDateMinMaxBinaryJumpTable dateMinMaxBinaryJumpTable = dataPool23.GetDateMinMaxBinaryJumpTable(tableIndex);
							program.AddInt(34);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount23; i++)
							{
								IlrSEQIndexJump indexJump23 = code.GetIndexJump(i);
								object index23 = indexJump23.GetIndex();
								IlrSEQCode targetCode = indexJump23.GetCode();
								IlrInterval intervalIndex8 = GetIntervalIndex(index23);
								bool leftOpen8 = intervalIndex8.GetLeftOpen();
								DateTime dateMin = GetDateMin(intervalIndex8);
								DateTime dateMax = GetDateMax(intervalIndex8);
								bool rightOpen8 = intervalIndex8.GetRightOpen();
								int codeIndex10 = codeIndexer.GetCodeIndex(targetCode);
								dateMinMaxBinaryJumpTable.Set(i, leftOpen8, dateMin, dateMax, rightOpen8, codeIndex10);
							}
							break;
						}
						case 2:
						{
							int indexJumpCount24 = code.GetIndexJumpCount();
							IlrSEQRTProgramDataPool dataPool24 = program.GetDataPool();
							int tableIndex = dataPool24.AddDateEnumBinaryJumpTable(indexJumpCount24);
							IlrSEQRTDateEnumBinaryJumpTable dateEnumBinaryJumpTable = dataPool24.GetDateEnumBinaryJumpTable(tableIndex);
							program.AddInt(42);
							program.AddInt(tableIndex);
							for (int i = 0; i < indexJumpCount24; i++)
							{
								IlrSEQIndexJump indexJump24 = code.GetIndexJump(i);
								object index24 = indexJump24.GetIndex();
								IlrSEQCode targetCode = indexJump24.GetCode();
								object[] enumerationIndex8 = GetEnumerationIndex(index24);
								int valueCount = enumerationIndex8.Length;
								int codeIndex11 = codeIndexer.GetCodeIndex(targetCode);
								IlrSEQRTDateEnumBinaryJumpTable.Element element8 = dateEnumBinaryJumpTable.Add(valueCount, codeIndex11);
								for (int j = 0; j < valueCount; j++)
								{
									object value6 = enumerationIndex8[j];
									DateTime dateIndex2 = GetDateIndex(value6);
									element8.Add(dateIndex2);
								}
							}
							break;
						}
						default:
							throw new RuntimeException();
					}
					break;
				// The outer default rejects type results this method does not handle. The inner
				// defaults reject index kinds other than 0, 1 and 2.
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Accepts only type result 8, the only value that neither the table nor the binary jump
		/// handles. Any other result throws before anything is written.
		/// </summary>
		public void Visit(IlrSEQHashJump code)
		{
			IlrReflectClass type = code.GetType();
			int rTType = typeComputer.GetRTType(type);
			if (rTType == 8)
			{
				IlrSEQRTProgramDataPool dataPool = program.GetDataPool();
				int indexJumpCount = code.GetIndexJumpCount();
				// Chooses between two table forms. The constant form (44) stores raw values in the
				// data pool, and the general form (43) stores value slots from the driver pool.
				if (IsConstantObjectHashJump(code))
				{
					int tableIndex = dataPool.AddConstantObjectHashJumpTable(indexJumpCount);
					IlrSEQRTConstantObjectHashJumpTable constantObjectHashJumpTable = dataPool.GetConstantObjectHashJumpTable(tableIndex);
					program.AddInt(44);
					program.AddInt(tableIndex);
					for (int i = 0; i < indexJumpCount; i++)
					{
						IlrSEQIndexJump indexJump = code.GetIndexJump(i);
						// The cast holds because IsConstantObjectHashJump returned true, which it
						// does only when every index value is an IlrRtConstantValue with a
						// non-null payload.
						IlrRtConstantValue constantValue = (IlrRtConstantValue)indexJump.GetIndexValue();
						IlrSEQCode targetCode = indexJump.GetCode();
						object value = constantValue.GetValue();
						// The raw constant is put into the data pool, and the table entry records
						// that constant's index together with the target position.
						int constantIndex = dataPool.PutConstantObject(value);
						int codeIndex = codeIndexer.GetCodeIndex(targetCode);
						constantObjectHashJumpTable.Set(i, constantIndex, codeIndex);
					}
				}
				else
				{
					int tableIndex = dataPool.AddObjectHashJumpTable(indexJumpCount);
					IlrSEQRTObjectHashJumpTable objectHashJumpTable = dataPool.GetObjectHashJumpTable(tableIndex);
					program.AddInt(43);
					program.AddInt(tableIndex);
					for (int j = 0; j < indexJumpCount; j++)
					{
						IlrSEQIndexJump indexJump2 = code.GetIndexJump(j);
						IlrRtValue indexValue = indexJump2.GetIndexValue();
						IlrSEQCode targetCode = indexJump2.GetCode();
						// In the general form the whole runtime value, constant or not, is
						// registered in the driver pool, and its slot becomes the entry's key
						// reference.
						int index = driverPool.PutValueIndex(indexValue);
						int codeIndex2 = codeIndexer.GetCodeIndex(targetCode);
						objectHashJumpTable.Set(j, index, codeIndex2);
					}
				}
			}
			else
			{
				throw new RuntimeException();
			}
		}

		/// <summary>
		/// Returns true only if every entry is a constant with a non-null value. For entries
		/// (constant "a", non-constant, constant "b") it returns false at i = 1. A node with no
		/// entries returns true.
		/// </summary>
		private bool IsConstantObjectHashJump(IlrSEQHashJump code)
		{
			int indexJumpCount = code.GetIndexJumpCount();
			for (int i = 0; i < indexJumpCount; i++)
			{
				IlrSEQIndexJump indexJump = code.GetIndexJump(i);
				IlrRtValue indexValue = indexJump.GetIndexValue();
				if (!(indexValue is IlrRtConstantValue))
				{
					return false;
				}
				IlrRtConstantValue constantValue = (IlrRtConstantValue)indexValue;
				object value = constantValue.GetValue();
				if (value == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes 45, the value's driver-pool slot and the node's index, three ints in all.
		/// </summary>
		public void Visit(IlrSEQLoadValueCode code)
		{
			IlrRtValue value = code.GetValue();
			int valueIndex = driverPool.PutValueIndex(value);
			int index = code.GetIndex();
			program.AddInt(45);
			program.AddInt(valueIndex);
			program.AddInt(index);
		}

		/// <summary>
		/// Reads the type from the value itself, not from the node. Type results 0 to 8 write 46 to
		/// 54 followed by the value slot. The branches differ only in that leading value.
		/// </summary>
		public void Visit(IlrSEQPushValue code)
		{
			IlrRtValue value = code.GetValue();
			IlrReflectClass type = value.type;
			int rTType = typeComputer.GetRTType(type);
			switch (rTType)
			{
				case 0:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(46);
					program.AddInt(valueIndex);
					break;
				}
				case 1:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(47);
					program.AddInt(valueIndex);
					break;
				}
				case 2:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(48);
					program.AddInt(valueIndex);
					break;
				}
				case 3:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(49);
					program.AddInt(valueIndex);
					break;
				}
				case 4:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(50);
					program.AddInt(valueIndex);
					break;
				}
				case 5:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(51);
					program.AddInt(valueIndex);
					break;
				}
				case 6:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(52);
					program.AddInt(valueIndex);
					break;
				}
				case 7:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(53);
					program.AddInt(valueIndex);
					break;
				}
				case 8:
				{
					int valueIndex = driverPool.PutValueIndex(value);
					program.AddInt(54);
					program.AddInt(valueIndex);
					break;
				}
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Type results 0 to 8 write 57 to 65, each with no operand. The type comes from the node,
		/// not from any pushed value.
		/// </summary>
		public void Visit(IlrSEQPopValue code)
		{
			IlrReflectClass type = code.GetType();
			int rTType = typeComputer.GetRTType(type);
			switch (rTType)
			{
				case 0:
					program.AddInt(57);
					break;
				case 1:
					program.AddInt(58);
					break;
				case 2:
					program.AddInt(59);
					break;
				case 3:
					program.AddInt(60);
					break;
				case 4:
					program.AddInt(61);
					break;
				case 5:
					program.AddInt(62);
					break;
				case 6:
					program.AddInt(63);
					break;
				case 7:
					program.AddInt(64);
					break;
				case 8:
					program.AddInt(65);
					break;
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Registers the whole action node in the driver pool. It writes 68, the action slot, and 1
		/// or 0 for whether the statement needs the agenda.
		/// </summary>
		public void Visit(IlrSEQActionCode code)
		{
			IlrSEQStatement statement = code.GetStatement();
			bool agendaNeeded = statement.IsAgendaNeeded();
			int actionIndex = driverPool.PutActionIndex(code);
			int agendaFlag = (agendaNeeded ? 1 : 0);
			program.AddInt(68);
			program.AddInt(actionIndex);
			program.AddInt(agendaFlag);
		}

		/// <summary>
		/// Collection type results 0 to 3 write 69, 70, 72 and 71 in that order. The values
		/// therefore do not follow case order, and a change must keep the pairing case by case.
		/// Each branch adds the node's index and the exit code's position.
		/// </summary>
		public void Visit(IlrSEQValueForeachCode code)
		{
			int index = code.GetIndex();
			IlrReflectClass collectionType = code.GetCollectionType();
			IlrSEQCode exitCode = code.GetExitCode();
			int rTCollectionType = typeComputer.GetRTCollectionType(collectionType);
			int codeIndex = codeIndexer.GetCodeIndex(exitCode);
			switch (rTCollectionType)
			{
				case 0:
					program.AddInt(69);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 1:
					program.AddInt(70);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 2:
					program.AddInt(72);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 3:
					program.AddInt(71);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Mirrors the foreach layout, with the loop code as target. Results 0 to 3 write 73, 74,
		/// 76 and 75, followed by the index and the loop position.
		/// </summary>
		public void Visit(IlrSEQValueNextCode code)
		{
			int index = code.GetIndex();
			IlrReflectClass collectionType = code.GetCollectionType();
			IlrSEQCode loopCode = code.GetLoopCode();
			int rTCollectionType = typeComputer.GetRTCollectionType(collectionType);
			int codeIndex = codeIndexer.GetCodeIndex(loopCode);
			switch (rTCollectionType)
			{
				case 0:
					program.AddInt(73);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 1:
					program.AddInt(74);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 2:
					program.AddInt(76);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 3:
					program.AddInt(75);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Writes 77 and the size, which PopSearch does not repeat because it writes 78 alone.
		/// </summary>
		public void Visit(IlrSEQPushSearch code)
		{
			int size = code.GetSize();
			program.AddInt(77);
			program.AddInt(size);
		}

		/// <summary>
		/// Uses the break code as target. Collection results 0 to 3 write 79, 80, 82 and 81,
		/// followed by the index and the break position.
		/// </summary>
		public void Visit(IlrSEQFoundCode code)
		{
			int index = code.GetIndex();
			IlrReflectClass collectionType = code.GetCollectionType();
			IlrSEQCode breakCode = code.GetBreakCode();
			int rTCollectionType = typeComputer.GetRTCollectionType(collectionType);
			int codeIndex = codeIndexer.GetCodeIndex(breakCode);
			switch (rTCollectionType)
			{
				case 0:
					program.AddInt(79);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 1:
					program.AddInt(80);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 2:
					program.AddInt(82);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				case 3:
					program.AddInt(81);
					program.AddInt(index);
					program.AddInt(codeIndex);
					break;
				default:
					throw new RuntimeException();
			}
		}

		/// <summary>
		/// Positive polarity writes 83 and negative writes 84, followed by the node's index and the
		/// target position.
		/// </summary>
		public void Visit(IlrSEQFoundJump code)
		{
			int index = code.GetIndex();
			bool positive = code.IsPositive();
			IlrSEQCode targetCode = code.GetTargetCode();
			int codeIndex = codeIndexer.GetCodeIndex(targetCode);
			if (positive)
			{
				program.AddInt(83);
			}
			else
			{
				program.AddInt(84);
			}
			program.AddInt(index);
			program.AddInt(codeIndex);
		}

		/// <summary>
		/// Writes 78 with no operand. The size given to the matching PushSearch is not repeated
		/// here.
		/// </summary>
		public void Visit(IlrSEQPopSearch code)
		{
			program.AddInt(78);
		}

		/// <summary>
		/// This and the other local-handling overloads are virtual, so a subclass can change how
		/// locals are encoded. This one writes 85 and the number of locals declared.
		/// </summary>
		public virtual void Visit(IlrSEQPushLocals code)
		{
			int localCount = code.GetLocalCount();
			program.AddInt(85);
			program.AddInt(localCount);
		}

		/// <summary>
		/// A local is encoded by its position within its own push node, not by a global slot. Its
		/// initial value is registered in the driver pool.
		/// </summary>
		public virtual void Visit(IlrSEQLocal code)
		{
			int localIndex = GetLocalIndex(code);
			IlrRtValue value = code.GetValue();
			int valueIndex = driverPool.PutValueIndex(value);
			program.AddInt(87);
			program.AddInt(localIndex);
			program.AddInt(valueIndex);
		}

		/// <summary>
		/// Writes 88, the local's position within its push node, and the node's index.
		/// </summary>
		public virtual void Visit(IlrSEQLoadLocal code)
		{
			IlrSEQLocal local = code.GetLocal();
			int localIndex = GetLocalIndex(local);
			int index = code.GetIndex();
			program.AddInt(88);
			program.AddInt(localIndex);
			program.AddInt(index);
		}

		/// <summary>
		/// Takes the count from the matching push node rather than from this node, so the push and
		/// pop for one scope always carry the same number.
		/// </summary>
		public virtual void Visit(IlrSEQPopLocals code)
		{
			IlrSEQPushLocals pushCode = code.GetPushCode();
			int localCount = pushCode.GetLocalCount();
			program.AddInt(86);
			program.AddInt(localCount);
		}

		/// <summary>
		/// Same layout as LoadLocal but with the leading value 89: the local's position, then the
		/// node's index.
		/// </summary>
		public virtual void Visit(IlrSEQCollectorAddCode code)
		{
			IlrSEQLocal local = code.GetLocal();
			int localIndex = GetLocalIndex(local);
			int index = code.GetIndex();
			program.AddInt(89);
			program.AddInt(localIndex);
			program.AddInt(index);
		}

		/// <summary>
		/// Stores the type's name in the data pool and writes 55, the node's index and the slot of
		/// the name.
		/// </summary>
		public void Visit(IlrSEQPushStore code)
		{
			int index = code.GetIndex();
			IlrReflectClass type = code.GetType();
			IlrSEQRTProgramDataPool dataPool = program.GetDataPool();
			int typeNameIndex = dataPool.PutTypeName(type);
			program.AddInt(55);
			program.AddInt(index);
			program.AddInt(typeNameIndex);
		}

		/// <summary>
		/// Writes 66 alone. Nothing from the matching PushStore is repeated.
		/// </summary>
		public void Visit(IlrSEQPopStore code)
		{
			program.AddInt(66);
		}

		/// <summary>
		/// Linear search by reference through the locals of the local's own push node. A local that
		/// is third in its push node returns 2. A local not found returns -1, and that -1 is
		/// written to the stream as it is.
		/// </summary>
		private int GetLocalIndex(IlrSEQLocal local)
		{
			IlrSEQPushLocals pushCode = local.GetPushCode();
			int localCount = pushCode.GetLocalCount();
			for (int i = 0; i < localCount; i++)
			{
				IlrSEQLocal local2 = pushCode.GetLocal(i);
				if (local2 == local)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// A count of 0 writes nothing at all. PopMemories applies the same test to this node's
		/// count, so an empty push and its pop are omitted together.
		/// </summary>
		public void Visit(IlrSEQPushMemories code)
		{
			int memoryCount = code.GetMemoryCount();
			if (memoryCount != 0)
			{
				program.AddInt(90);
				program.AddInt(memoryCount);
			}
		}

		/// <summary>
		/// Writes nothing. Memories appear in the stream only through their position in the push
		/// node, via PushMemory and MemoryAddCode.
		/// </summary>
		public void Visit(IlrSEQCodeMemory code)
		{
		}

		/// <summary>
		/// Writes 56 and the memory's position within its push node.
		/// </summary>
		public void Visit(IlrSEQPushMemory code)
		{
			IlrSEQCodeMemory memory = code.GetMemory();
			int memoryIndex = GetMemoryIndex(memory);
			program.AddInt(56);
			program.AddInt(memoryIndex);
		}

		/// <summary>
		/// Writes 92, the memory's position within its push node and the node's index.
		/// </summary>
		public void Visit(IlrSEQMemoryAddCode code)
		{
			IlrSEQCodeMemory memory = code.GetMemory();
			int memoryIndex = GetMemoryIndex(memory);
			int index = code.GetIndex();
			program.AddInt(92);
			program.AddInt(memoryIndex);
			program.AddInt(index);
		}

		/// <summary>
		/// Writes 65 with no operand. No memory position is included.
		/// </summary>
		public void Visit(IlrSEQPopMemory code)
		{
			program.AddInt(65);
		}

		/// <summary>
		/// Reads the count from the matching push node. A count of 0 writes nothing, which matches
		/// the push side.
		/// </summary>
		public void Visit(IlrSEQPopMemories code)
		{
			IlrSEQPushMemories pushCode = code.GetPushCode();
			int memoryCount = pushCode.GetMemoryCount();
			if (memoryCount != 0)
			{
				program.AddInt(91);
				program.AddInt(memoryCount);
			}
		}

		/// <summary>
		/// Linear search by reference through the memories of the memory's own push node. It
		/// returns -1 when the memory is absent.
		/// </summary>
		private int GetMemoryIndex(IlrSEQCodeMemory memory)
		{
			IlrSEQPushMemories pushCode = memory.GetPushCode();
			int memoryCount = pushCode.GetMemoryCount();
			for (int i = 0; i < memoryCount; i++)
			{
				IlrSEQCodeMemory memory2 = pushCode.GetMemory(i);
				if (memory2 == memory)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Stores the int mapping array in the data pool. The stream carries only the slot,
		/// preceded by 93.
		/// </summary>
		public void Visit(IlrSEQPushMapping code)
		{
			IlrSEQRTProgramDataPool dataPool = program.GetDataPool();
			int[] mapping = code.GetMapping();
			int mappingIndex = dataPool.PutTupleMapping(mapping);
			program.AddInt(93);
			program.AddInt(mappingIndex);
		}

		/// <summary>
		/// Unlike the push side, the stream gets the mapping's length rather than a data-pool slot.
		/// A mapping of four entries writes 94, 4.
		/// </summary>
		public void Visit(IlrSEQPopMapping code)
		{
			int[] mapping = code.GetMapping();
			int mappingLength = mapping.Length;
			program.AddInt(94);
			program.AddInt(mappingLength);
		}

		/// <summary>
		/// Uint key and bound helpers used by branch 4 of the table and binary jumps. They forward
		/// to the test indexer like the other typed helpers.
		/// </summary>
		private uint GetUIntIndex(object index)
		{
			return testIndexer.GetUIntIndex(index);
		}

		private uint GetUIntMin(IlrInterval index)
		{
			return testIndexer.GetUIntMin(index);
		}

		private uint GetUIntMax(IlrInterval index)
		{
			return testIndexer.GetUIntMax(index);
		}
	}
}
