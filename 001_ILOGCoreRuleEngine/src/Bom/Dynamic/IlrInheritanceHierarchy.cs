/*
 * Tracks classes by index and caches, for each class, a bit set of all its transitive
 * superclasses; these sets answer subclass tests and least-upper-bound queries. AddClass appends a
 * class and returns its position, and RemoveClass empties that slot without shifting the others,
 * so indices stay stable. GetBitSet builds each cached set on demand through a recursive walk of
 * superclasses, and that walk reports inheritance loops to the object model as errors. RemoveClass
 * drops the whole cache. UpdateSuperClasses drops only the entry for one class and for every class
 * whose set names it, so those entries are rebuilt on their next use.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom.Util;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Represents an inheritance hierarchy and reports loops in it.</summary>
	[Serializable, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrInheritanceHierarchy
	{
		/// <summary>
		/// Indexed by class index. A removed class leaves a null slot, so positions never shift.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Collections.ArrayList classes;

		/// <summary>
		/// Entry i is class i's ancestor set, where bit j is set when class j is a direct or
		/// indirect superclass; the class's own bit is not set. A null entry, or an index past the
		/// end of the array, means the set has not been computed yet.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.J2CsMapping.Collections.BitSet[] inheritanceHierarchy;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrInheritanceHierarchy() : base()
		{
			inheritanceHierarchy = null;
			classes = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Returns the new class's position in classes. The cache array is not grown here;
		/// ComputeInheritanceHierarchy grows it later when an index falls past its end.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int AddClass(ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass clazz)
		{
			ILOG.J2CsMapping.Collections.Collections.Add(classes, clazz);
			return classes.Count - 1;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void RemoveClass(ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass clazz)
		{
			this.inheritanceHierarchy = null;
			classes[clazz.classIndex] = null;
		}

		/// <summary>
		/// Acts only when this class already has a cached set. It clears that set and every set
		/// that contains the class's bit, meaning its cached subclasses, whose ancestors may have
		/// changed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void UpdateSuperClasses(ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass clazz)
		{
			int classIndex = clazz.classIndex;
			if (this.inheritanceHierarchy != null && this.inheritanceHierarchy.Length > classIndex && this.inheritanceHierarchy[classIndex] != null)
			{
				this.inheritanceHierarchy[classIndex] = null;
				int length = this.inheritanceHierarchy.Length;
				for (int count = 0; count < length; count++)
				{
					ILOG.J2CsMapping.Collections.BitSet bitSet = inheritanceHierarchy[count];
					if (bitSet != null && bitSet.Get(classIndex))
					{
						this.inheritanceHierarchy[count] = null;
					}
				}
			}
		}

		/// <summary>
		/// Tests the cached ancestor bit. A class is not its own subclass here, because its own bit
		/// is never set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsSubclassOf(int subClassIndex, int classIndex)
		{
			ILOG.J2CsMapping.Collections.BitSet bitSet = GetBitSet(subClassIndex);
			return bitSet.Get(classIndex);
		}

		/// <summary>
		/// Requires at least one element. It intersects each class's ancestors-plus-itself, removes
		/// any candidate that is an ancestor of another candidate, then returns the lowest-index
		/// remaining candidate for which IsClass is true. Example: C at 0, B at 1 extending C, A at
		/// 2 and D at 3 both extending B. A gives {0,1,2} and D gives {0,1,3}; the intersection is
		/// {0,1}, and removing B's ancestors leaves {1}, so the result is B.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrClass Lub(System.Collections.IList subTypes)
		{
			int i = ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass)subTypes[0]).classIndex;
			// Cloned so that the cached set does not gain bit i or get narrowed by And.
			ILOG.J2CsMapping.Collections.BitSet bs = (ILOG.J2CsMapping.Collections.BitSet)GetBitSet(i).Clone();
			bs.Set(i);
			for (int j = 1; j < subTypes.Count; j ++ )
			{
				i = ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass)subTypes[j]).classIndex;
				ILOG.J2CsMapping.Collections.BitSet v = (ILOG.J2CsMapping.Collections.BitSet)GetBitSet(i).Clone();
				v.Set(i);
				bs.And(v);
			}
			for (int j = 0; j < bs.Length(); j ++ )
			{
				if (bs.Get(j))
				{
					// A candidate's own bit is not in its ancestor set, so this clears only
					// classes strictly above it.
					bs.AndNot(GetBitSet(j));
				}
			}
			// With no common ancestor at all, the result is null.
			if (bs.Length() == 0)
			{
				return null;
			}
			for (int j = 0; j < bs.Length(); j ++ )
			{
				if (bs.Get(j))
				{
					ILOG.CoreRuleEngine.Bom.IlrClass c = (ILOG.CoreRuleEngine.Bom.IlrClass)classes[j];
					if (c.IsClass())
					{
						return c;
					}
				}
			}
			// When no remaining candidate is a class, falls back to the element at index Length()
			// - 1.
			return (ILOG.CoreRuleEngine.Bom.IlrClass)classes[bs.Length() - 1];
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrClass Lub(ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass class1, ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass class2)
		{
			return Lub(class1.classIndex, class2.classIndex);
		}
		
		/// <summary>
		/// Uses the same selection as the list overload, for exactly two classes, with the
		/// candidate set built by ComputeLub.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Bom.IlrClass Lub(int classIndex1, int classIndex2)
		{
			ILOG.J2CsMapping.Collections.BitSet lub = ComputeLub(classIndex1, classIndex2);
			if (lub.Length() == 0)
			{
				return null;
			}
			for (int i = 0; i < lub.Length(); i ++ )
			{
				if (lub.Get(i))
				{
					ILOG.CoreRuleEngine.Bom.IlrClass c = (ILOG.CoreRuleEngine.Bom.IlrClass)classes[i];
					if (c.IsClass())
					{
						return c;
					}
				}
			}
			return (ILOG.CoreRuleEngine.Bom.IlrClass)classes[lub.Length() - 1];
		}

		/// <summary>
		/// Returns the minimal common ancestors of the two classes, counting each class as its own
		/// ancestor. It works on clones, so the cached sets are left unchanged.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.J2CsMapping.Collections.BitSet ComputeLub(int classIndex1, int classIndex2)
		{
			ILOG.J2CsMapping.Collections.BitSet ih = (ILOG.J2CsMapping.Collections.BitSet)GetBitSet(classIndex1).Clone();
			ih.Set(classIndex1);
			ILOG.J2CsMapping.Collections.BitSet bs = (ILOG.J2CsMapping.Collections.BitSet)GetBitSet(classIndex2).Clone();
			bs.Set(classIndex2);
			ih.And(bs);
			for (int i = 0; i < ih.Length(); i ++ )
			{
				if (ih.Get(i))
				{
					ih.AndNot(GetBitSet(i));
				}
			}
			return ih;
		}

		/// <summary>
		/// Returns the cached set for classIndex, computing and caching it when absent. The first
		/// call after the cache was dropped allocates an array sized to the current class count. A
		/// removed class, whose slot is null, yields null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal ILOG.J2CsMapping.Collections.BitSet GetBitSet(int classIndex)
		{
			ILOG.J2CsMapping.Collections.BitSet bitSet = null;
			if (inheritanceHierarchy == null)
			{
				inheritanceHierarchy = new ILOG.J2CsMapping.Collections.BitSet[classes.Count];
			}
			else if (classIndex < inheritanceHierarchy.Length)
			{
				bitSet = inheritanceHierarchy[classIndex];
			}
			if (bitSet == null)
			{
				ILOG.CoreRuleEngine.Bom.IlrClass clazz = (ILOG.CoreRuleEngine.Bom.IlrClass)classes[classIndex];
				if (clazz != null)
				{
					bitSet = ComputeInheritanceHierarchy(clazz, classIndex, clazz.GetSuperclasses());
				}
			}
			return bitSet;
		}

		/// <summary>
		/// Grows the cache to the current class count and keeps computed entries at their indices.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ResizeInheritanceHierarchy()
		{
			ILOG.J2CsMapping.Collections.BitSet[] tmp = new ILOG.J2CsMapping.Collections.BitSet[classes.Count];
			System.Array.Copy(inheritanceHierarchy, 0, tmp, 0, inheritanceHierarchy.Length);
			inheritanceHierarchy = tmp;
		}

		/// <summary>
		/// Stores the new set in the cache before visiting superclasses, so a loop leading back
		/// here finds this partial set instead of recursing forever. Example: A extends B and B
		/// extends A. Computing A caches an empty set; B then takes A's empty set and gains bit A;
		/// back in A, the check on B's set finds bit A and reports the loop.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.J2CsMapping.Collections.BitSet ComputeInheritanceHierarchy(ILOG.CoreRuleEngine.Bom.IlrClass clazz, int classIndex, System.Collections.IList superClasses)
		{
			if (classIndex >= inheritanceHierarchy.Length)
			{
				ResizeInheritanceHierarchy();
			}
			ILOG.J2CsMapping.Collections.BitSet bitSet = new ILOG.J2CsMapping.Collections.BitSet(classes.Count);
			inheritanceHierarchy[classIndex] = bitSet;
			// On the Java platform, a generic class's raw class is also counted as a superclass,
			// together with that raw class's own ancestors.
			if (clazz.GetObjectModel().GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA)
			{
				ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo = clazz.GetGenericInfo();
				if (genericInfo != null)
				{
					ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass sc = (ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass)genericInfo.GetRawClass();
					ILOG.J2CsMapping.Collections.BitSet ih = ComputeSuperInheritanceHierarchy(classIndex, sc);
					if (ih != null)
					{
						bitSet.Set(sc.classIndex);
						bitSet.Or(ih);
					}
				}
			}
			int size = ILOG.CoreRuleEngine.Bom.Util.IlrCollections.GetSize(superClasses);
			for (int i = 0; i < size; i ++ )
			{
				ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass sc = (ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass)superClasses[i];
				ILOG.J2CsMapping.Collections.BitSet ih = ComputeSuperInheritanceHierarchy(classIndex, sc);
				if (ih != null)
				{
					bitSet.Set(sc.classIndex);
					bitSet.Or(ih);
				}
			}
			return bitSet;
		}

		/// <summary>
		/// Returns superClass's ancestor set for merging, or null to skip it. Null is returned for
		/// a superclass with a negative index, and also when the superclass is this class or
		/// already has this class as an ancestor; those two loop cases are reported as
		/// LoopInInheritanceTree.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.J2CsMapping.Collections.BitSet ComputeSuperInheritanceHierarchy(int classIndex, ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicClass superClass)
		{
			if (superClass.classIndex < 0)
			{
				return null;
			}
			if (superClass.classIndex == classIndex)
			{
				superClass.GetDynamicObjectModel().Error(superClass, "LoopInInheritanceTree");
				return null;
			}
			ILOG.J2CsMapping.Collections.BitSet bs = null;
			if (superClass.classIndex < inheritanceHierarchy.Length)
			{
				bs = inheritanceHierarchy[superClass.classIndex];
			}
			if (bs == null)
			{
				bs = ComputeInheritanceHierarchy(superClass, superClass.classIndex, superClass.GetSuperclasses());
			}
			if (bs.Get(classIndex))
			{
				superClass.GetDynamicObjectModel().Error(superClass, "LoopInInheritanceTree");
				return null;
			}
			return bs;
		}
	}
}
