/*
 * Describes a rule whose conditions each come from their own father right node. For each condition
 * taken as head, a ConditionInfo records the index-to-level map, the join tests and the hashing
 * keys. MakeJoinTesters and MakeLeftKeyHashers compile those into executable testers and hashers;
 * they dereference every conditionInfos entry, so all entries must be assigned first. The getters
 * expose the compiled results by head level.
 */
using System;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrIteratedRuleNode : IlrRuleNode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRightNode[] fathers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedRuleNode.ConditionInfo[] conditionInfos;
		
		/// <summary>
		/// Holds the left key values, the hasher that combines them, and the matching tests.
		/// leftExecHasher stays null until MakeLeftKeyHashers compiles it, and hasherDiscNode is
		/// null unless the four-argument constructor is used.
		/// </summary>
		[System.Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class HashingInfo
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRtValue[] leftKeyValues;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRtTest[] matchingTests;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrRtHasher hasher;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrExecValue leftExecHasher;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrDiscNode hasherDiscNode;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashingInfo(IlrRtValue[] leftKeyValues, IlrRtHasher hasher, IlrRtTest[] matchingTests)
			{
				this.hasherDiscNode = null;
				this.leftKeyValues = leftKeyValues;
				this.hasher = hasher;
				this.matchingTests = matchingTests;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashingInfo(IlrRtValue[] leftKeyValues, IlrRtHasher hasher, IlrRtTest[] matchingTests, IlrDiscNode hasherDiscNode):this(leftKeyValues, hasher, matchingTests)
			{
				this.hasherDiscNode = hasherDiscNode;
			}
		}
		
		/// <summary>
		/// Describes one head condition. indexToLevel maps a position to a condition level;
		/// levelToJoinTests holds raw tests per level and levelToJoinTester the compiled ones.
		/// hashingInfo is the head's own key, and headLevelToHashingInfo holds a key per other
		/// level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class ConditionInfo
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int[] indexToLevel;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal System.Collections.ArrayList[] levelToJoinTests;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrJoinTester[] levelToJoinTester;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrIteratedRuleNode.HashingInfo hashingInfo;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrIteratedRuleNode.HashingInfo[] headLevelToHashingInfo;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal bool hasJoinTest;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ConditionInfo(int size)
			{
				// hasJoinTest defaults to true.
				this.hasJoinTest = true;
				this.indexToLevel = new int[size];
				this.levelToJoinTests = new System.Collections.ArrayList[size];
				this.levelToJoinTester = new IlrJoinTester[size];
				this.headLevelToHashingInfo = new IlrIteratedRuleNode.HashingInfo[size];
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public int GetSize()
			{
				return indexToLevel.Length;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal void  MakeJoinTesters(IlrExecCompiler compiler)
			{
				// The tester array is replaced with a fresh one, and index 0 is skipped. For each
				// other index i, the tests of level indexToLevel[i] are compiled with i, not the
				// level, and levels without tests stay null. Example: with indexToLevel {2,0,1},
				// level 0 is compiled at index 1 and level 1 at index 2, while level 2 never gets
				// a tester.
				int size = GetSize();
				this.levelToJoinTester = new IlrJoinTester[size];
				for (int i = 1; i < size; i++)
				{
					int lvl = indexToLevel[i];
					if (levelToJoinTests[lvl] != null)
					{
						IlrExecTest[] tests = compiler.MakeConditionTests(levelToJoinTests[lvl], i);
						levelToJoinTester[lvl] = new IlrDefaultTester(tests);
					}
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedRuleNode(IlrNetwork network, IlrRightNode[] fathers, RuleBase rule):base(network, null, rule)
		{
			this.fathers = fathers;
			this.level = rule.GetConditionCount();
			this.conditionInfos = new IlrIteratedRuleNode.ConditionInfo[level];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  MakeJoinTesters(IlrExecCompiler compiler)
		{
			for (int i = 0; i < rule.GetConditionCount(); i++)
			{
				conditionInfos[i].MakeJoinTesters(compiler);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  NotifyUpNodeRemoving(IlrNetwork network)
		{
			for (int i = 0; i < fathers.Length; i++)
			{
				fathers[i].RemoveNode(this);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  MakeLeftKeyHashers(IlrExecCompiler compiler)
		{
			for (int i = 0; i < rule.GetConditionCount(); i++)
			{
				IlrIteratedRuleNode.ConditionInfo conditionInfo = conditionInfos[i];
				IlrIteratedRuleNode.HashingInfo hashingInfo = conditionInfo.hashingInfo;
				if (hashingInfo != null)
				{
					IlrRtValue leftKey = hashingInfo.hasher.GetHashingValue(hashingInfo.leftKeyValues);
					hashingInfo.leftExecHasher = compiler.MakeConditionValue(leftKey, i);
				}
				for (int j = i + 1; j < rule.GetConditionCount(); j++)
				{
					hashingInfo = conditionInfo.headLevelToHashingInfo[j];
					if (hashingInfo != null)
					{
						IlrRtValue leftKey = hashingInfo.hasher.GetHashingValue(hashingInfo.leftKeyValues);
						hashingInfo.leftExecHasher = compiler.MakeConditionValue(leftKey, j);
					}
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue GetLeftKeyHasher(int level)
		{
			IlrIteratedRuleNode.HashingInfo hashingInfo = conditionInfos[level].hashingInfo;
			if (hashingInfo != null)
			{
				return hashingInfo.leftExecHasher;
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue[] GetHeadToLeftKeyHasher(int level)
		{
			// Builds a new array on every call, with null wherever no compiled hasher exists;
			// slots at or below the head level are never compiled.
			IlrIteratedRuleNode.ConditionInfo conditionInfo = conditionInfos[level];
			IlrExecValue[] results = new IlrExecValue[rule.GetConditionCount()];
			for (int i = 0; i < rule.GetConditionCount(); i++)
			{
				IlrIteratedRuleNode.HashingInfo hashingInfo = conditionInfo.headLevelToHashingInfo[i];
				results[i] = (hashingInfo == null?null:hashingInfo.leftExecHasher);
			}
			return results;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int[] GetIndexToLevelArray(int headLevel)
		{
			return conditionInfos[headLevel].indexToLevel;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJoinTester[] GetLevelToJoinTester(int headLevel)
		{
			return conditionInfos[headLevel].levelToJoinTester;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasJoinTest(int conditionLevel)
		{
			return conditionInfos[conditionLevel].hasJoinTest;
		}
	}
}
