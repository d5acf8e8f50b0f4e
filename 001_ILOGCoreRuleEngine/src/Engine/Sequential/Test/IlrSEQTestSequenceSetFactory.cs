/*
 * Turns a boolean test tree built from and, or, not and atomic tests into an IlrSEQTestSequenceSet
 * by visiting it. The positive flag chooses whether the set describes the test coming out true or
 * false. NewSequenceSet is the entry point, and each Visit method also calls it on its operands,
 * so recursion runs through it. Each Visit leaves its result in the set field, and NewSequenceSet
 * hands that result back and clears the field. Atomic tests become a one-step sequence carrying
 * the current polarity, and compound tests combine their operands' sets with Join and Union.
 */
using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{// Begin class IlrSEQTestSequenceSetFactory
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrSEQTestSequenceSetFactory : IlrSEQTestVisitor
    {// Begin IlrSEQTestSequenceSetFactory
	/// <summary>
	/// Result slot written by the Visit method that just ran; it holds a value only between
	/// test.Accept and the return in NewSequenceSet.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQTestSequenceSet set;
	/// <summary>
	/// Polarity of the set being built: true asks for the ways the visited test succeeds, false for
	/// the ways it fails.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool positive;
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSetFactory():base()
        {// Begin IlrSEQTestSequenceSetFactory()
            this.set = null;
            this.positive = false;
        }// End IlrSEQTestSequenceSetFactory()
	/// <summary>
	/// Shorthand for the positive set of test.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet NewSequenceSet(IlrSEQTest test)
        {// Begin NewSequenceSet()
            return this.NewSequenceSet(test, true);
        }// End NewSequenceSet()
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTestSequenceSet NewSequenceSet(IlrSEQTest test, bool positive)
        {// Begin NewSequenceSet()
            // The previous polarity is saved and restored in finally because Visit methods call
            // back into this method for operands with other polarities; without the restore, a
            // parent's later steps would run under its child's flag.
            bool oldPositive = this.positive;
            this.positive = positive;
            try
            {
                test.Accept(this);
                // The return value is taken before the finally block runs, so clearing set there
                // does not affect the caller, and the field starts empty for the next call.
                return set;
            }
            finally
            {
                set = null;
                this.positive = oldPositive;
            }
        }// End NewSequenceSet()
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Visit(IlrSEQAndTest test)
        {// Begin Visit()
            IlrSEQTest first = test.GetFirstArgument();
            IlrSEQTest second = test.GetSecondArgument();
            if (this.positive)
            {
                // Positive conjunction: both operands must succeed, so the first operand's success
                // set is joined with the second's.
                IlrSEQTestSequenceSet firstSet = this.NewSequenceSet(first, true);
                IlrSEQTestSequenceSet secondSet = this.NewSequenceSet(second, true);
                IlrSEQTestSequenceSet res = firstSet.Join(secondSet);
                this.set = res;
            }
            else
            {
                // Negative conjunction: either the first operand fails, or it succeeds and the
                // second then fails; the two cases are built separately and united.
                IlrSEQTestSequenceSet nfirstSet = this.NewSequenceSet(first, false);
                IlrSEQTestSequenceSet pfirstSet = this.NewSequenceSet(first, true);
                IlrSEQTestSequenceSet nsecondSet = this.NewSequenceSet(second, false);
                IlrSEQTestSequenceSet pfirstAndNsecondSet = pfirstSet.Join(nsecondSet);
                IlrSEQTestSequenceSet res = nfirstSet.Union(pfirstAndNsecondSet);
                this.set = res;
            }
        }// End Visit()
	[EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQOrTest test)
        {// Begin Visit()
            IlrSEQTest first = test.GetFirstArgument();
            IlrSEQTest second = test.GetSecondArgument();
            if (this.positive)
            {
                // Positive disjunction: the first operand succeeds, or it fails and the second
                // succeeds.
                IlrSEQTestSequenceSet firstSet = this.NewSequenceSet(first, true);
                IlrSEQTestSequenceSet nfirstSet = this.NewSequenceSet(first, false);
                IlrSEQTestSequenceSet secondSet = this.NewSequenceSet(second, true);
                IlrSEQTestSequenceSet nfirstAndsecondSet = nfirstSet.Join(secondSet);
                IlrSEQTestSequenceSet res = firstSet.Union(nfirstAndsecondSet);
                this.set = res;
            }
            else
            {
                // Negative disjunction needs both operands to fail, so their failure sets are
                // joined.
                IlrSEQTestSequenceSet nfirstSet = this.NewSequenceSet(first, false);
                IlrSEQTestSequenceSet nsecondSet = this.NewSequenceSet(second, false);
                IlrSEQTestSequenceSet res = nfirstSet.Join(nsecondSet);
                this.set = res;
            }
        }// End Visit()
	[EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQNotTest test)
        {// Begin Visit()
            IlrSEQTest argument = test.GetArgument();
            // Negation adds no step of its own; it rebuilds the argument's set with the polarity
            // flipped, so two nested nots give back the original polarity.
            IlrSEQTestSequenceSet res = this.NewSequenceSet(argument, !this.positive);
            this.set = res;
        }// End Visit()
	[EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQAtomTest test)
        {// Begin Visit()
            IlrRtTest atom = test.GetTest();
            // Base case: a set holding one sequence with a single step that records the atomic
            // test and the current polarity.
            IlrSEQTestStep step = new IlrSEQTestStep(atom, this.positive);
            IlrSEQTestSequence seq = new IlrSEQTestSequence();
            IlrSEQTestSequenceSet res = new IlrSEQTestSequenceSet();
            seq.Add(step);
            res.Add(seq);
            this.set = res;
        }// End Visit()
    }// End IlrSEQTestSequenceSetFactory
}
