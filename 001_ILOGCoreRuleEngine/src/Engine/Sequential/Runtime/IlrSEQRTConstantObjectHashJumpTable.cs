/*
 * Maps constant objects to jump addresses in two phases. A builder fills an array of (constant id,
 * address) entries through Set. Initialize then resolves each id against the program data's
 * constant objects and moves the entries into a hash table keyed by those objects. GetAddress
 * looks a runtime value up in that table and returns -1 when nothing matches. Set belongs to the
 * first phase and GetAddress to the second, while GetEntries works in either.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	/// <summary> Constant hash-based jump tables.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTConstantObjectHashJumpTable
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTConstantObjectHashJumpTable()
		{
			entries = null;
			map = null;
		}
		
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTConstantObjectHashJumpTable(int size)
		{
			entries = new IlrSEQRTConstantObjectHashJumpTable.Entry[size];
			map = null;
		}
		
		/// <summary>
		/// The conversion runs only once: afterwards the entries array is null, so a second call
		/// does nothing and Set can no longer be used. Entries whose constant objects are equal
		/// share one hash key, so the table keeps only one of them.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Initialize(IlrSEQRTProgramData programData)
		{
			if (entries != null)
			{
				int entriescount = entries.Length;
				map = new System.Collections.Hashtable(entriescount);
				for (int index = 0; index < entriescount; index++)
				{
					IlrSEQRTConstantObjectHashJumpTable.Entry entry = entries[index];
					// The constant id is used as an index into the program data's constant
					// objects, so it must be within that array.
					System.Object key = programData.constantObjects[entry.constant_id];
					ILOG.J2CsMapping.Collections.Collections.Put(map, key, entry);
				}
				entries = null;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTConstantObjectHashJumpTable.Entry[] GetEntries()
		{
			if (entries != null)
			{
				return entries;
			}
			else
			{
				// After Initialize, the entries come from the table's values, one per distinct
				// key. They arrive in hash order rather than the order Set stored them.
				System.Collections.ICollection values = map.Values;
				int size = values.Count;
				IlrSEQRTConstantObjectHashJumpTable.Entry[] dummy = new IlrSEQRTConstantObjectHashJumpTable.Entry[size];
				IlrSEQRTConstantObjectHashJumpTable.Entry[] result = (IlrSEQRTConstantObjectHashJumpTable.Entry[]) ILOG.J2CsMapping.Collections.Collections.ToArray(values, dummy);
				return result;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, int constant_id_0, int jump_address_1)
		{
			// An existing entry is updated in place rather than replaced, so entry objects handed
			// out earlier by GetEntries see the new id and address.
			IlrSEQRTConstantObjectHashJumpTable.Entry entry = entries[index];
			if (entry == null)
			{
				entry = new IlrSEQRTConstantObjectHashJumpTable.Entry(constant_id_0, jump_address_1);
				entries[index] = entry;
			}
			else
			{
				entry.constant_id = constant_id_0;
				entry.jump_address = jump_address_1;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(System.Object key)
		{
			IlrSEQRTConstantObjectHashJumpTable.Entry entry = (IlrSEQRTConstantObjectHashJumpTable.Entry) ILOG.J2CsMapping.Collections.Collections.Get(map, key);
			// -1 means the key matches none of the constant objects the table was built from.
			return (entry != null)?entry.jump_address:- 1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class Entry
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Entry():this(0, 0)
			{
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Entry(int constant_id_0, int jump_address_1)
			{
				constant_id = constant_id_0;
				jump_address = jump_address_1;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int constant_id;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int jump_address;
		}
		/// <summary>
		/// Holds the entries while the table is being built; it is null once Initialize has moved
		/// them into map.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTConstantObjectHashJumpTable.Entry[] entries;
		/// <summary>
		/// Null until Initialize runs; after that it maps each constant object to its Entry.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Collections.Hashtable map;
	}
}
