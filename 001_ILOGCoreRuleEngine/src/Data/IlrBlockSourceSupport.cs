using System;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Data
{
	
	/// <summary> Instances of this class hold the information about the interior of a block
	/// of actions in a source file (for compilation or parsing).
	/// The information is gathered during the execution of a first pass
	/// over a source. This pass consists in calls to various methods
	/// from a source include <code>IlrSourceEvent.parseKeyword</code>
	/// and parts of <code>IlrRuleset.compileXXX</code> methods that
	/// manipulate the IlrBlockSourceSupport argument to a
	/// <code>parseKeyword</code> call.
	/// In particular, parseKeyword identifies the keyword <code>if</code>
	/// by a code IlrRuleset.BLOCK_IF and creates a new
	/// IlrBlockSourceSupport object.
	/// All zones identified inside an <code>if</code>...<code>then</code>
	/// ...<code>else</code> block are stored using the
	/// IlrBlockSourceSupport created by parseKeyword when it
	/// encountered the keyword <code>if</code>.
	/// "Zones" designate the sequences of positions of characters in
	/// a source file.
	/// 
	/// If the method parseBlock, when calling itselft, calls parseKeyword,
	/// with a first argument corresponding to the keyword <code>if</code>,
	/// a second block is stored reaching a nesting level 2.....
	/// 
	/// </summary>
	/// <seealso cref="IlrSourceEvent">
	/// 
	/// </seealso>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrBlockSourceSupport:IlrSourceSupport
	{
		
		/// <summary> Returns the zone where the keyword <code>if</code> lies in the source file
		/// that describbes the parsed IlrPrecompiledBlockAction
		/// block managed by this instance of IlrBlockSourceSupport.
		/// 
		/// </summary>
		/// <returns> The zone where the keyword <code>if</code> is written in the
		/// source describing this precompiled block of action.
		/// 
		/// </returns>
		/// <seealso cref="IlrBlockSourceSupport">
		/// 
		/// </seealso>
		/// <seealso cref="IlrPrecompiledBlockAction">
		/// 
		/// </seealso>
		/// <seealso cref="IlrSourceZone">
		/// 
		/// </seealso>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSourceZone GetActionKeyword()
		{
			return actionKeyword;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrSourceZone actionKeyword;
		
		/// <summary> The indentation level of the block.
		/// 
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int level;
		
		/// <summary> 
		/// <code>Vector</code> of <code>IlrActionKey</code> objects filled by the precompilation methods.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.ArrayList keys;
		
		/// <summary> 
		/// <code>Vector</code> of <code>IlrSourceZone</code>  objects filled by the precompilation methods.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal System.Collections.ArrayList zones;
		/// <summary> Builds a new instance that references a given unique identifier
		/// describing the compilation process.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrBlockSourceSupport(System.String keyword, IlrSourceZone keywordZone, System.String sourceIdentifier, System.String sourceName, IlrSourceZone actionKeyword):base(keyword, keywordZone)
		{
			// The keys and zones lists start empty and are filled only through AddActionZone.
			zones = new System.Collections.ArrayList(10);
			keys = new System.Collections.ArrayList(10);
			level = 0;
			this.actionKeyword = actionKeyword;
			this.sourceIdentifier = sourceIdentifier;
			this.sourceName = sourceName;
		}
		
		
		/// <summary> The type of the inner blocks of the block managed by this instance.
		/// 
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual int GetType()
		{
			// A value of -1 matches none of the IlrActionKey type constants, so keys built in this
			// class report false from IxbeLix, InTask and InFunction unless a subclass overrides
			// this.
			return - 1;
		}
		
		/// <summary> Increment the level of indentation of the block of actions described by this instance.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void IncrementLevel()
		{
			level++;
		}
		
		/// <summary> Decrement the level of indentation of the block of actions described by this instance.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void DecrementLevel()
		{
			// Nothing stops the level from going below zero. Calls should pair with
			// IncrementLevel.
			level--;
		}
		
		/// <summary> Stores the IlrSourceZone object <code>zone</code>
		/// representing the full zone of an action and the position of its
		/// keyword in a source file. The source file is described by
		/// IlrSourceSupportBank object instance that invoked the
		/// call to this method.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  AddActionZone(IlrSourceZone zone)
		{
			// The new key's index equals its position in the zones list. This keeps keys and zones
			// aligned so that one index serves both lists.
			int ind = keys.Count;
			// The key records the level in effect at the moment the action is added. A later
			// IncrementLevel or DecrementLevel does not change keys that were already recorded.
			keys.Add(new IlrActionKey(GetSourceIdentifier(), ind, level, GetType()));
			zones.Add(zone);
		}
		
		/// <summary> Returns the IlrSourceZone in a source file that describes
		/// an action of the block described by this instance.
		/// The action is identified by the first argument of class
		/// IlrActionKey.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrSourceZone GetActionZone(IlrActionKey key)
		{
			int ind = key.index;
			try
			{
				// An index outside the list returns null instead of throwing. For example, index 5
				// with only 3 zones gives null.
				return (IlrSourceZone) zones[ind];
			}
			catch (System.ArgumentOutOfRangeException)
			{
				return null;
			}
		}
		
		/// <summary>  Returns the IlrSourceZone in a source file that describes
		/// an action of the block described by this instance.
		/// The action is the one which source zone holds the position
		/// of a character in the source file.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSourceZone GetActionZone(int position)
		{
			// Zones are scanned in insertion order and the first match wins. Both bounds are
			// inclusive, so a zone from 10 to 20 matches positions 10 and 20.
			for (int i = zones.Count, j = 0; j < i; j++)
			{
				IlrSourceZone zone = (IlrSourceZone) zones[j];
				if (position >= zone.GetBeginPosition() && position <= zone.GetEndPosition())
				{
					return zone;
				}
			}
			return null;
		}
		
		/// <summary> Returns the IlrActionKey that identifies an action of the block
		/// managed by this instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrActionKey GetActionKey(int position)
		{
			// This uses the same scan as GetActionZone and returns the key at the matching index.
			// That works only because keys and zones are always appended together.
			for (int i = zones.Count, j = 0; j < i; j++)
			{
				IlrSourceZone zone = (IlrSourceZone) zones[j];
				if (position >= zone.GetBeginPosition() && position <= zone.GetEndPosition())
				{
					return (IlrActionKey) keys[j];
				}
			}
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.String sourceIdentifier;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.String sourceName;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetSourceIdentifier()
		{
			return sourceIdentifier;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String GetSourceName()
		{
			return sourceName;
		}
		
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetZonesSize()
		{
			return zones.Count;
		}

		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsSameSourceIdentifier(System.String ident)
		{
			// A null sourceIdentifier here raises NullReferenceException.
			return sourceIdentifier.Equals(ident);
		}
		
		/// <summary> Builds a human-readable representation of the instance.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.String ToString()
		{
			System.String result = base.ToString() + "\n";
			System.String str = "Level = " + level + " SourceIdentifier = " + sourceIdentifier + " SourceName = " + sourceName + "\n";
			result += str;
			// Action details are listed only when the block has an action keyword zone.
			if (actionKeyword != null)
			{
				System.String s = "Action block starts at: " + actionKeyword.ToString() + "\n";
                // Action lines are built before being appended, so they follow the "Action block
                // starts at" header in key order.
                System.Collections.IList zonesList = new System.Collections.ArrayList(keys.Count);
				for (int i = 0; i < keys.Count; i++)
				{
					IlrActionKey key = (IlrActionKey) keys[i];
					IlrSourceZone zone = GetActionZone(key);
					System.String toString = "   " + key.ToString() + " " + zone.ToString() + "\n";
					ILOG.J2CsMapping.Collections.Collections.Add(zonesList, toString);
				}
				result += s;
				for (int i = 0; i < zonesList.Count; i++)
				{
					System.String toString = (System.String) zonesList[i];
					result += toString;
				}
			}
			return result;
		}
	}
}
