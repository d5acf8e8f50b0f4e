/*
 * Holds what a hashed test needs to turn its key values into one hashing value: DiscInfo works on
 * right key values and JoinInfo on left key values. Each passes its key value array to the
 * hasher's GetHashingValue and has the compiler build an executable value from the result. The
 * right side is built at level 0 and the left side at a level the caller supplies. JoinInfo also
 * reports a mask gathered from its left values.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;


namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrHashingNetwork
	{
		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class DiscInfo
		{
			/// <summary>
			/// Key value expressions that GetHashingValue combines into one value; GetKeysNumber
			/// reports how many there are.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue[] keyRightValues;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtHasher hasher;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal DiscInfo(IlrRtValue[] keyRightValues, IlrRtHasher hasher)
			{
				this.keyRightValues = keyRightValues;
				this.hasher = hasher;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int GetKeysNumber()
			{
				return this.keyRightValues.Length;
			}
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrExecValue MakeRightExecHasher(IlrExecCompiler compiler)
			{
				IlrRtValue hashingValue = this.hasher.GetHashingValue(this.keyRightValues);
				return compiler.MakeConditionValue(hashingValue, 0);
			}
		}
		
		
		[Serializable]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class JoinInfo
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtValue[] keyLeftValues;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrRtHasher hasher;
			
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int leftRightTestKind;

			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal JoinInfo(IlrRtValue[] keyLeftValues, int leftRightTestKind, IlrRtHasher hasher)
			{
				this.keyLeftValues = keyLeftValues;
				this.leftRightTestKind = leftRightTestKind;
				this.hasher = hasher;
			}
			
			/// <summary>
			/// Feeds each left key value to a new IlrRtConditionCollector and returns the mask the
			/// collector builds from all of them.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal int ComputeLeftValuesMask()
			{
				IlrRtConditionCollector collecteur = new IlrRtConditionCollector();
				
				int n = this.keyLeftValues.Length;
				for (int i = 0; i < n; i++)
				{
					collecteur.CollectValue(this.keyLeftValues[i]);
				}
				
				return collecteur.GetMask();
			}
			
			/// <summary>
			/// The caller's level is passed through unchanged to MakeConditionValue.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			internal IlrExecValue MakeLeftExecHasher(IlrExecCompiler compiler, int level)
			{
				IlrRtValue hashingValue = this.hasher.GetHashingValue(this.keyLeftValues);
				return compiler.MakeConditionValue(hashingValue, level);
			}
		}
	}
}
