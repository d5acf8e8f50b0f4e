/*
 * Groups registers into equivalence classes: each register either has no set (it is equivalent
 * only to itself) or points to a set shared by every member of its class. SetEquivalent merges two
 * classes and IsEquivalentTo compares by identity or shared set instance.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
/// <summary>
/// This class defines a register which is used by {@link IlrSeqFindFound} tree instructions.
///  </summary>
/// <seealso cref="IlrSEQFindFound"/>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQFindRegister
{
   
   /// <summary>
   /// The representative of the unique
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private HashedSet representative;
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQFindRegister</c>.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQFindRegister()
   {
      this.representative = null;
   }
   
   [EditorBrowsable(EditorBrowsableState.Never)]
   public bool IsEquivalentTo(IlrSEQFindRegister other)
   {
      // Sets are compared by reference, so two registers match only when they hold the very same
      // set object.
      return this == other || (this.representative != null && this.representative == other.representative);
   }
   
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void SetEquivalent(IlrSEQFindRegister other)
   {
      // Four cases: neither has a set (create one holding both), only one has a set (add the other
      // to it), or two different sets (move the other class into this one).
      if (other != this)
         if (this.representative == null)
         {
            if (other.representative == null)
            {
               HashedSet pp = new HashedSet();
               Collections.Add(pp, this);
               Collections.Add(pp, other);
               this.representative = pp;
               other.representative = pp;
            }
            else
            {
               Collections.Add(other.representative, this);
               this.representative = other.representative;
            }
         }
         else if (other.representative == null)
         {
            Collections.Add(this.representative, other);
            other.representative = this.representative;
         }
         else if (this.representative != other.representative)
         {
            // Example: merging A's set {A,B} with C's set {C,D} adds C and D to A's set and
            // repoints both, so all four share one set.
            IIterator ip = new IteratorAdapter(other.representative.GetEnumerator());
            while (ip.HasNext())
            {
               IlrSEQFindRegister r = (IlrSEQFindRegister) ip.Next();
               if (r != this)
               {
                  Collections.Add(this.representative, r);
                  r.representative = this.representative;
               }
            }
            Collections.Add(this.representative, other);
            other.representative = this.representative;
         }
   }
}
}
