using System;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{

/// <summary> This class represents relations between tests.
///
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrRtTestRelation
{

    /// <summary>The kind for unrelated tests. Two tests are unrelated if there is at least one
    /// set of objects for which one test is <code>true</code> but the other is
    /// <code>false</code> </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int UNRELATED = 0;

    /// <summary>The kind for disjoint tests: a test is said to be disjoint from another if
    /// it can be proved that it is not possible to have possible objects which satisfy
    /// them both.  </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int DISJOINT = 1;

    /// <summary>The kind for complement tests: test is said to be complement from another
    /// if it can be proved it is <code>false</code> whenever the other is
    /// <code>true</code> and <code>true</code> whenever the other is
    /// <code>false</code>. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int COMPLEMENT = 2;

    /// <summary>The kind for supertests: A test is said to be a supertest of another if it
    /// can be proved that it is <code>true</code> whenever the other is
    /// <code>true</code>. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int SUPERTEST = 3;

    /// <summary>The kind for equivalent tests: A test is said to be equivalent to another
    /// if it can be proved that it is <code>false</code> whenever the other
    /// is <code>false</code> and <code>true</code> whenever the other is
    /// <code>true</code>. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int EQUIVALENT = 4;

    /// <summary>The kind for subtests: A test is said to be a subtest of another if it can
    /// be proved that it is <code>false</code> whenever the other is
    /// <code>false</code>. </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int SUBTEST = 5;

    /// <summary>
    /// One of the kind constants above; no check restricts it to that range.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int kind;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrRtTest first;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrRtTest second;
    /// <summary>
    /// Leaves the relation UNRELATED with both tests null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrRtTestRelation()
    {
        kind = UNRELATED;
        first = null;
        second = null;
    }

    /// <summary> Creates a test relation.
    ///
    /// </summary>
    /// <param name="kind">the relation kind.
    /// </param>
    /// <param name="first">the first test.
    /// </param>
    /// <param name="second">the second test.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTestRelation(int kind, IlrRtTest first, IlrRtTest second)
    {
        this.kind = kind;
        this.first = first;
        this.second = second;
    }

    /// <summary>Returns a string representation of the relation kind. </summary>
    ///
    /// <param name="kind">the relation kind.
    /// </param>
    ///
    /// <returns> a string representation of the relation kind.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String ToString(int kind)
    {
        switch (kind)
        {
            case UNRELATED: return "UNRELATED";
            case DISJOINT: return "DISJOINT";
            case COMPLEMENT: return "COMPLEMENT";
            case SUPERTEST: return "SUPERTEST";
            case EQUIVALENT: return "EQUIVALENT";
            case SUBTEST: return "SUBTEST";
            // Values outside the defined kinds give null rather than a name.
            default: return null;
        }
    }

    /// <summary>Returns the kind of the test relation. </summary>
    ///
    /// <returns> the kind of the test relation.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetKind()
    {
        return kind;
    }

    /// <summary>Sets the kind of the test relation.
    ///
    ///  </summary>
    /// <param name="kind">a kind.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetKind(int kind)
    {
        this.kind = kind;
    }

    /// <summary>Returns the inverse kind of the given kind. </summary>
    ///
    /// <param name="kind">a kind.
    /// </param>
    ///
    /// <returns> the inverse kind of the given kind.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static int GetInverseKind(int kind)
    {
        // Inverse swaps the roles of the two tests: if A is a supertest of B then B is a subtest
        // of A, while the symmetric kinds map to themselves.
        switch (kind)
        {
            case DISJOINT: return DISJOINT;
            case COMPLEMENT: return COMPLEMENT;
            case SUPERTEST: return SUBTEST;
            case EQUIVALENT: return EQUIVALENT;
            case SUBTEST: return SUPERTEST;
            // UNRELATED and any unknown value both map to UNRELATED.
            default: return UNRELATED;
        }
    }

    /// <summary>Returns the merge of two kinds. </summary>
    ///
    /// <param name="k1">a kind.
    /// </param>
    /// <param name="k2">a kind.
    /// </param>
    ///
    /// <returns> the merge of two kinds.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static int MergeKinds(int k1, int k2)
    {
        // Merge combines two relations known for the same pair of tests and keeps only what both
        // guarantee; for example DISJOINT with COMPLEMENT gives DISJOINT, since complementary
        // tests are also disjoint.
        switch (k1)
        {
            case DISJOINT:
            {
                if (k2 == DISJOINT || k2 == COMPLEMENT)
                    return DISJOINT;
                break;
            }
            case COMPLEMENT:
            {
                if (k2 == DISJOINT)
                    return DISJOINT;
                if (k2 == COMPLEMENT)
                    return COMPLEMENT;
                break;
            }
            case SUPERTEST:
            {
                // EQUIVALENT counts as a stronger SUPERTEST, so merging the two keeps SUPERTEST.
                if (k2 == SUPERTEST || k2 == EQUIVALENT)
                    return SUPERTEST;
                break;
            }
            case EQUIVALENT:
            {
                if (k2 == SUPERTEST)
                    return SUPERTEST;
                if (k2 == EQUIVALENT)
                    return EQUIVALENT;
                if (k2 == SUBTEST)
                    return SUBTEST;
                break;
            }
            case SUBTEST:
            {
                if (k2 == SUBTEST || k2 == EQUIVALENT)
                    return SUBTEST;
                break;
            }
        }
        // Every pair not listed, including any pair with UNRELATED, merges to UNRELATED.
        return UNRELATED;
    }

    /// <summary>Returns the composition of two kinds. </summary>
    ///
    /// <param name="k1">a kind.
    /// </param>
    /// <param name="k2">a kind.
    /// </param>
    ///
    /// <returns> the composition of two kinds.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static int ComposeKinds(int k1, int k2)
    {
        // Composition chains relations: k1 relates A to B and k2 relates B to C, and the result
        // relates A to C, or UNRELATED when nothing follows.
        switch (k1)
        {
            case DISJOINT:
            {
                switch (k2)
                {
                    // If A is disjoint from B and B is a supertest of C, C implies B, so A is also
                    // disjoint from C.
                    case SUPERTEST: return DISJOINT;
                    case EQUIVALENT: return DISJOINT;
                }
                break;
            }
            case COMPLEMENT:
            {
                switch (k2)
                {
                    case COMPLEMENT:
                        // Complement of a complement is the original test, so the chain is
                        // EQUIVALENT.
                        return EQUIVALENT;
                    case SUPERTEST:
                        // A is the complement of B and B holds whenever C holds, so A is false
                        // whenever C is true: DISJOINT.
                        return DISJOINT;
                    case EQUIVALENT:
                        return COMPLEMENT;
                }
                break;
            }
            case SUPERTEST:
            {
                switch (k2)
                {
                    case SUPERTEST:
                        return SUPERTEST;
                    case EQUIVALENT:
                        return SUPERTEST;
                }
                break;
            }
            // EQUIVALENT is the identity of composition: the result is always k2 for any defined
            // kind.
            case EQUIVALENT:
            {
                switch (k2)
                {
                    case DISJOINT:
                        return DISJOINT;
                    case COMPLEMENT:
                        return COMPLEMENT;
                    case SUPERTEST:
                        return SUPERTEST;
                    case EQUIVALENT:
                        return EQUIVALENT;
                    case SUBTEST:
                        return SUBTEST;
                }
                break;
            }
            case SUBTEST:
            {
                switch (k2)
                {
                    case EQUIVALENT:
                        // A subtest chained through an equivalence or another subtest stays a
                        // subtest; other pairs give UNRELATED.
                        return SUBTEST;
                    case SUBTEST:
                        return SUBTEST;
                }
                break;
            }
        }
        return UNRELATED;
    }

    /// <summary>Returns the first test. </summary>
    ///
    /// <returns> the first test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTest GetFirstTest()
    {
        return first;
    }

    /// <summary>Returns the second test. </summary>
    ///
    /// <returns> the second test.
    /// </returns>
    ///
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrRtTest GetSecondTest()
    {
        return second;
    }
}
}
