/*
 * Describes a memory by its reflected class and records which memories have been declared
 * equivalent. Equivalent memories share one HashedSet that lists all of them. Each member's
 * representative field points at that same set object, so equivalence is tested by comparing set
 * references. SetEquivalent creates, extends or merges these shared sets. A memory that was never
 * linked keeps a null set and is equivalent only to itself.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemory
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass type;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private HashedSet representative;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemory() : this((IlrReflectClass)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemory(IlrReflectClass type_0)
        {
            type = type_0;
            representative = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType()
        {
            return type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(IlrReflectClass type_0)
        {
            type = type_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsEquivalentTo(IlrSEQMemory other)
        {
            // Example: after A and B are linked they share a set, so A.IsEquivalentTo(B) is true.
            // Two unlinked memories both have null sets, and the null check keeps them from
            // matching each other.
            return this == other || representative != null && representative == other.
                representative;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetEquivalent(IlrSEQMemory other)
        {
            // Linking a memory to itself changes nothing.
            if (other != this)
            {
                if (representative == null)
                {
                    // Neither memory is linked yet, so a new set holding both is created and
                    // shared between them.
                    if (other.representative == null)
                    {
                        HashedSet set = new HashedSet();
                        Collections.Add(set, this);
                        Collections.Add(set, other);
                        representative = set;
                        other.representative = set;
                    }
                    else
                    {
                        // Only other is linked, so this memory joins other's existing set.
                        Collections.Add(other.representative, this);
                        representative = other.representative;
                    }

                }
                else
                {
                    if (other.representative == null)
                    {
                        // Only this memory is linked, so other joins this memory's set.
                        Collections.Add(representative, other);
                        other.representative = representative;
                    }
                    else
                    {
                        if (representative != other.representative)
                        {
                            // The two memories are in different sets, so every member of other's
                            // set moves into this set and is pointed at it. Example: A and B share
                            // S1, and C and D share S2. A.SetEquivalent(C) leaves A, B, C and D
                            // all pointing at S1.
                            IIterator iterator = new IteratorAdapter(((ExtendedCollectionBase)other.representative).
                                                                    GetEnumerator());
                            while (iterator.HasNext())
                            {
                                IlrSEQMemory member = (IlrSEQMemory)iterator.Next();
                                if (member != this)
                                {
                                    Collections.Add(representative, member);
                                    member.representative = representative;
                                }

                            }

                            Collections.Add(representative, other);
                            other.representative = representative;
                        }

                    }

                }

            }

        }
    }
}
