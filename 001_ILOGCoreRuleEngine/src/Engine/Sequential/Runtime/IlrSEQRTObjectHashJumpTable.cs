namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	/// <summary> Hash-based jump tables on values that the driver computes.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrSEQRTObjectHashJumpTable
	{
		/// <summary> Constructs a jump table.</summary>
		/// <param name="size">The size of the jump table.
		/// </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTObjectHashJumpTable(int size)
		{
			entries = new IlrSEQRTObjectHashJumpTable.Entry[size];
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQRTObjectHashJumpTable.Entry[] GetEntries()
		{
			return entries;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Set(int index, int object_id_0, int jump_address_1)
		{
			IlrSEQRTObjectHashJumpTable.Entry entry = entries[index];
			if (entry == null)
			{
				entry = new IlrSEQRTObjectHashJumpTable.Entry(object_id_0, jump_address_1);
				entries[index] = entry;
			}
			else
			{
				entry.object_id = object_id_0;
				entry.jump_address = jump_address_1;
			}
		}
		
		/// <summary>
		/// The entry values depend on the objects being matched, so they are asked from the driver
		/// at each lookup and compared by hash code and equality. -1 means no entry matches.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetAddress(System.Object key, IlrSEQRTDriver driver)
		{
			int hash = (key == null) ? 0 : key.GetHashCode();
			for (int index = 0; index < entries.Length; index++)
			{
				IlrSEQRTObjectHashJumpTable.Entry entry = entries[index];
				System.Object value = driver.GetObjectValue(entry.object_id);
				if (value == null ? key == null : (value.GetHashCode() == hash && value.Equals(key)))
				{
					return entry.jump_address;
				}
			}
			return - 1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class Entry
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public Entry(int object_id_0, int jump_address_1)
			{
				object_id = object_id_0;
				jump_address = jump_address_1;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int object_id;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int jump_address;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSEQRTObjectHashJumpTable.Entry[] entries;
	}
}
