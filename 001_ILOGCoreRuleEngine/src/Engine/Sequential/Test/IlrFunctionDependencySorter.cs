using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    /// <summary> This class is an utility class able to compute and sort
    /// functions according to their mutual dependencies.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFunctionDependencySorter
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Result
        {
            /// <summary> The list of independent functions.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private System.Collections.ArrayList independentFunctions;

            /// <summary> The list of buckets of dependent functions.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private System.Collections.ArrayList dependentFunctionBuckets;

            /// <summary> Creates a result object.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Result()
            {
                independentFunctions = new System.Collections.ArrayList();
                dependentFunctionBuckets = new System.Collections.ArrayList();
            }

            /// <summary> Returns the number of independent functions.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetIndependentFunctionCount()
            {
                return this.independentFunctions.Count;
            }

            /// <summary> Returns the index-th independent function.</summary>
            /// <param name="index">The index of the function.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ILOG.CoreRuleEngine.Engine.IlrFunction GetIndependentFunction(int index)
            {
                return (ILOG.CoreRuleEngine.Engine.IlrFunction)this.independentFunctions[index];
            }

            /// <summary> Appends a function as an independent one.</summary>
            /// <param name="function">the function to append.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddIndependentFunction(ILOG.CoreRuleEngine.Engine.IlrFunction function)
            {
                Collections.Add(this.independentFunctions, function);
            }

            /// <summary> Returns the number of buckets of mutually dependent functions.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetDependentFunctionsBucketCount()
            {
                return this.dependentFunctionBuckets.Count;
            }

            /// <summary> Returns the index-th bucket of mutually dependent functions.</summary>
            /// <param name="index">The index of the bucket.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ILOG.CoreRuleEngine.Engine.IlrFunction[] GetDependentFunctionsBucket(int index)
            {
                return (ILOG.CoreRuleEngine.Engine.IlrFunction[])this.dependentFunctionBuckets[index];
            }

            /// <summary> Appends a bucket of dependent functions.</summary>
            /// <param name="functions">the functions to append.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddDependentFunctionsBucket(ILOG.CoreRuleEngine.Engine.IlrFunction[] functions)
            {
                Collections.Add(this.dependentFunctionBuckets, functions);
            }

        }

        //=============================================================

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionDependencySorter()
        {
            this.dependenciesCollector = new IlrRtStatementFunctionCollector();
            this.functionDependenciesMap = new System.Collections.Hashtable();
            this.visitedFunctionSet = new HashedSet();
        }

        /// <summary>
        /// Runs both phases on one batch of functions and returns them grouped: functions that call
        /// nothing go to the independent list, and the rest go into ordered buckets. The dependency
        /// map is cleared in the finally block, even when collection throws, so the next Sort on
        /// this instance starts empty. The map and visited set are instance fields, so one instance
        /// must not run two Sorts at the same time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionDependencySorter.Result Sort(ILOG.CoreRuleEngine.Engine.IlrFunction[] functions)
        {
            IlrFunctionDependencySorter.Result result = new IlrFunctionDependencySorter.Result();
            try
            {
                // Dependencies must be fully registered before sorting, because every comparison
                // reads the map built here.
                ComputeDependencies(functions, result);
                SortDependentFunctions(result);
            }
            finally
            {
                this.functionDependenciesMap.Clear();
            }
            return result;
        }

        /// <summary> Computes direct dependencies between functions.</summary>
        /// <param name="functions">the function to explore.</param>
        /// <param name="result">the result to compute.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeDependencies(ILOG.CoreRuleEngine.Engine.IlrFunction[] functions, IlrFunctionDependencySorter.Result result)
        {
            // Input order decides the order of the independent list. A function that appears twice
            // in the array is added to the independent list twice, or its map entry is overwritten
            // with the same value.
            for (int i = 0, length = functions.Length; i < length; i++)
            {
                ILOG.CoreRuleEngine.Engine.IlrFunction function = functions[i];
                // A function that calls nothing is independent even when other functions call it.
                // It never becomes a map key, so the sorting phase only meets it as a dependency,
                // where its lookup gives null.
                if (!ComputeDependencies(function))
                {
                    result.AddIndependentFunction(function);
                }
            }
        }

        /// <summary> Computes the direct dependencies of a function. This method
        /// registers the dependencies of the function in the function
        /// dependencies map. If a function has at least one dependency,
        /// the function and its direct dependent are stored in the map.
        /// </summary>
        /// <param name="function">the parent function.</param>
        /// <returns> true if the function has at least one direct dependency with
        /// another function.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ComputeDependencies(ILOG.CoreRuleEngine.Engine.IlrFunction function)
        {
            // A set drops repeated calls, so a function called five times in one body counts as a
            // single dependency.
            ILOG.J2CsMapping.Collections.HashedSet dependentFunctionSet = new ILOG.J2CsMapping.Collections.HashedSet();
            this.dependenciesCollector.Collect(function, dependentFunctionSet);

            int dependentFunctionCount = dependentFunctionSet.Count;
            // An empty set means no map entry. A self-recursive function has itself in its set, so
            // it is stored and handled as dependent.
            if (dependentFunctionCount == 0)
            {
                return false;
            }
            else
            {
                // The array is sized to the set so the copy fills it exactly, with no null tail.
                ILOG.CoreRuleEngine.Engine.IlrFunction[] dependentFunctions = new ILOG.CoreRuleEngine.Engine.IlrFunction[dependentFunctionCount];
                dependentFunctions = (ILOG.CoreRuleEngine.Engine.IlrFunction[])Collections.ToArray(dependentFunctionSet, dependentFunctions);

                // Only direct callees are stored. Indirect calls are found later by walking this
                // map transitively.
                Collections.Put(this.functionDependenciesMap, function, dependentFunctions);
                return true;
            }
        }

        /// <summary>
        /// Returns the functions that have at least one dependency. They come in the map's key
        /// order, which follows hashing and not input order, so the order between unrelated buckets
        /// does not follow the input array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ISet GetDependentFunctions()
        {
            return new ListSet(this.functionDependenciesMap.Keys);
        }

        /// <summary>
        /// Returns null for a function with no entry, meaning it was not part of this batch or
        /// calls nothing. ExistsAux accepts that null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Engine.IlrFunction[] GetDependencies(ILOG.CoreRuleEngine.Engine.IlrFunction function)
        {
            return (ILOG.CoreRuleEngine.Engine.IlrFunction[])Collections.Get(this.functionDependenciesMap, function);
        }

        /// <summary> Sorts dependent functions.</summary>
        /// <param name="result">the result to sort.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SortDependentFunctions(IlrFunctionDependencySorter.Result result)
        {
            // The first pass sorts everything once. Each later pass sorts the functions left over
            // as unrelated to the previous pass's pivots, until a pass leaves none.
            ILOG.J2CsMapping.Collections.ISet functions = GetDependentFunctions();
            ILOG.J2CsMapping.Collections.HashedSet premierSet = new ILOG.J2CsMapping.Collections.HashedSet();
            ILOG.J2CsMapping.Collections.HashedSet secondSet = new ILOG.J2CsMapping.Collections.HashedSet();
            // currentSet tracks which of the two sets received the leftovers. The roles swap each
            // round so the set being read is never the one being filled.
            ILOG.J2CsMapping.Collections.HashedSet currentSet = premierSet;
            SortDependentFunctions(functions, currentSet, result);
            while (currentSet.Count != 0)
            {
                if (ReferenceEquals(currentSet, premierSet))
                {
                    // The target set is cleared first because it still holds the leftovers that
                    // were read two rounds earlier.
                    Collections.Clear(secondSet);
                    SortDependentFunctions(premierSet, secondSet, result);
                    currentSet = secondSet;
                }
                else
                {
                    Collections.Clear(premierSet);
                    SortDependentFunctions(secondSet, premierSet, result);
                    currentSet = premierSet;
                }
            }
        }

        /// <summary> Sorts the dependent functions in a two-stages process. The first
        /// function of the first stage is compared to every function of the
        /// second stage and then to the other functions of the first stage.
        /// Functions it depends on are sorted first, functions that depend on it
        /// in both directions are stored with it in the same bucket, and functions
        /// that depend on it are sorted afterwards. Functions of the first stage
        /// that are unrelated to it are moved to the second stage.
        /// </summary>
        /// <param name="relatedOnes">the functions of the first stage.</param>
        /// <param name="unrelatedOnes">the functions of the second stage.</param>
        /// <param name="result">the result to fill.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SortDependentFunctions(ILOG.J2CsMapping.Collections.ISet relatedOnes, ILOG.J2CsMapping.Collections.ISet unrelatedOnes, IlrFunctionDependencySorter.Result result)
        {
            // An empty first stage adds nothing and leaves the unrelated set as it is. This is
            // what ends the recursion.
            int size = relatedOnes.Count;
            if (size > 0)
            {
                ILOG.J2CsMapping.Collections.HashedSet depSetB = null;
                ILOG.J2CsMapping.Collections.HashedSet depSetEq = null;
                ILOG.J2CsMapping.Collections.HashedSet depSetA = null;
                // The array is a snapshot, so the same set can be compared while the original set
                // changes.
                ILOG.CoreRuleEngine.Engine.IlrFunction[] functions = this.MakeFunctionArray(relatedOnes);
                // The first element is an arbitrary pivot. Every other function is placed relative
                // to it.
                ILOG.CoreRuleEngine.Engine.IlrFunction function1 = functions[0];

                // Compare and remove the related functions of the second stage.
                ILOG.CoreRuleEngine.Engine.IlrFunction[] independentFunctions = this.MakeFunctionArray(unrelatedOnes);
                int independentFunctionCount = independentFunctions.Length;
                for (int i = 0; i < independentFunctionCount; i++)
                {
                    ILOG.CoreRuleEngine.Engine.IlrFunction independentFunction = independentFunctions[i];
                    // Functions that a previous pivot left aside may relate to this pivot. Any
                    // that do are pulled back out of the unrelated set into the matching group.
                    int comparisonResult1 = CompareFunctions(function1, independentFunction);
                    switch (comparisonResult1)
                    {
                        case UNRELATED:
                            break;

                        // LESS_THAN means the other function reaches the pivot through calls, so
                        // it must come after the pivot.
                        case LESS_THAN:
                            if (depSetA == null)
                            {
                                depSetA = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetA, independentFunction);
                            Collections.Remove(unrelatedOnes, independentFunction);
                            break;

                        case EQUIVALENT:
                            if (depSetEq == null)
                            {
                                depSetEq = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetEq, independentFunction);
                            Collections.Remove(unrelatedOnes, independentFunction);
                            break;

                        // GREATER_THAN means the pivot reaches the other function, so the other
                        // function must come first.
                        case GREATER_THAN:
                            if (depSetB == null)
                            {
                                depSetB = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetB, independentFunction);
                            Collections.Remove(unrelatedOnes, independentFunction);
                            break;

                        default:
                            break;
                    }
                }

                // Compare and separate the functions using the first stage
                // starting at the second entry of the first stage and degrade
                // this process.
                for (int currId = 1; currId < size; currId++)
                {
                    ILOG.CoreRuleEngine.Engine.IlrFunction currentFunction = functions[currId];
                    int comparisonResult2 = CompareFunctions(function1, currentFunction);
                    switch (comparisonResult2)
                    {
                        case UNRELATED:
                            // Unrelated functions are not dropped. They are put into the second
                            // stage, where later pivots or the outer loop in the caller pick them
                            // up.
                            Collections.Add(unrelatedOnes, currentFunction);
                            break;

                        case LESS_THAN:
                            if (depSetA == null)
                            {
                                depSetA = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetA, currentFunction);
                            break;

                        case EQUIVALENT:
                            if (depSetEq == null)
                            {
                                depSetEq = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetEq, currentFunction);
                            break;

                        case GREATER_THAN:
                            if (depSetB == null)
                            {
                                depSetB = new ILOG.J2CsMapping.Collections.HashedSet();
                            }
                            Collections.Add(depSetB, currentFunction);
                            break;

                        default:
                            break;
                    }
                }

                // Degrade the process.
                if (depSetB != null)
                {
                    // The recursion receives the same unrelated set, so its pivot can also pull
                    // related functions out of it.
                    SortDependentFunctions(depSetB, unrelatedOnes, result);
                }

                // With no mutually recursive partner, the pivot forms a bucket of one.
                if (depSetEq == null)
                {
                    AddDependentFunctionsBucket(function1, result);
                }
                else
                {
                    // The pivot joins its own equivalence set, so the whole cycle goes into one
                    // bucket.
                    Collections.Add(depSetEq, function1);
                    AddDependentFunctionsBucket(depSetEq, result);
                }

                // Callers are sorted last because they rely on everything already emitted.
                if (depSetA != null)
                {
                    this.SortDependentFunctions(depSetA, unrelatedOnes, result);
                }
            }
        }

        /// <summary>
        /// Wraps one function in a one-element array, matching the bucket format of Result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddDependentFunctionsBucket(ILOG.CoreRuleEngine.Engine.IlrFunction function, IlrFunctionDependencySorter.Result result)
        {
            ILOG.CoreRuleEngine.Engine.IlrFunction[] functions;
            ILOG.CoreRuleEngine.Engine.IlrFunction[] singleFunction = new ILOG.CoreRuleEngine.Engine.IlrFunction[1];
            singleFunction[0] = function;
            functions = singleFunction;
            result.AddDependentFunctionsBucket(functions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddDependentFunctionsBucket(System.Collections.ICollection functions, IlrFunctionDependencySorter.Result result)
        {
            // Copies the set into an array. The order inside a bucket is the set's order.
            ILOG.CoreRuleEngine.Engine.IlrFunction[] algorithm = MakeFunctionArray(functions);
            result.AddDependentFunctionsBucket(algorithm);
        }

        /// <summary>
        /// Copies any collection into a typed array of its exact size. The result is a separate
        /// array, so later changes to the collection do not affect it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Engine.IlrFunction[] MakeFunctionArray(System.Collections.ICollection functions)
        {
            int functionCount = functions.Count;
            ILOG.CoreRuleEngine.Engine.IlrFunction[] array = new ILOG.CoreRuleEngine.Engine.IlrFunction[functionCount];
            ILOG.CoreRuleEngine.Engine.IlrFunction[] result = (ILOG.CoreRuleEngine.Engine.IlrFunction[])ILOG.J2CsMapping.Collections.Collections.ToArray(functions, array);
            return result;
        }

        /// <summary> Comparison algorithm applied on the functions.
        /// 1. If both functions depend on one another, return a reference
        /// to Equals.
        /// 2. If the second function depends on the first one, return a
        /// reference to Less_Than.
        /// 3. If the first function depends on the second one, return a
        /// reference to Greater_Than.
        /// 4. Return a reference to UnRelated.
        /// </summary>
        /// <param name="f1">the first function to compare.</param>
        /// <param name="f2">the second function to compare.</param>
        /// <returns> A reference to EQUIVALENT if the functions depend on one another,
        /// a reference to LESS_THAN if the second function depends on the first,
        /// a reference to GREATER_THAN if the first function depends on the second,
        /// a reference to UNRELATED otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int CompareFunctions(ILOG.CoreRuleEngine.Engine.IlrFunction f1,
                                      ILOG.CoreRuleEngine.Engine.IlrFunction f2)
        {
            // A function compared with itself counts as equivalent, without a map lookup.
            if (ReferenceEquals(f1, f2))
            {
                return EQUIVALENT;
            }
            else
            {
                ILOG.CoreRuleEngine.Engine.IlrFunction[] dependencies1 = GetDependencies(f1);
                ILOG.CoreRuleEngine.Engine.IlrFunction[] dependencies2 = GetDependencies(f2);

                // f1_exists is true when f2 reaches f1 through any chain of calls, not only a
                // direct one. Example: f2 calls g and g calls f1.
                bool f1_exists = Exists(f1, dependencies2);
                bool f2_exists = Exists(f2, dependencies1);

                // Reachable both ways means the two functions are on a cycle and share a bucket.
                if (f1_exists)
                {
                    if (f2_exists)
                    {
                        return EQUIVALENT;
                    }
                    else
                    {
                        return LESS_THAN;
                    }
                }
                else if (f2_exists)
                {
                    return GREATER_THAN;
                }
                else
                {
                    return UNRELATED;
                }
            }
        }

        /// <summary>
        /// The visited set is shared per instance and is cleared after every query, including a
        /// query that throws, so that one query's marks cannot hide functions from the next.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool Exists(ILOG.CoreRuleEngine.Engine.IlrFunction f1, ILOG.CoreRuleEngine.Engine.IlrFunction[] f2s)
        {
            try
            {
                return ExistsAux(f1, f2s);
            }
            finally
            {
                Collections.Clear(this.visitedFunctionSet);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExistsAux(ILOG.CoreRuleEngine.Engine.IlrFunction f1, ILOG.CoreRuleEngine.Engine.IlrFunction[] f2s)
        {
            // A null array stands for a function with no map entry, which has no further calls to
            // follow.
            if (f2s != null)
            {
                for (int i = 0, length = f2s.Length; i < length; i++)
                {
                    ILOG.CoreRuleEngine.Engine.IlrFunction f2 = f2s[i];
                    // The match is tested before the visited check, so a target that was already
                    // visited is still found when it is listed directly.
                    if (ReferenceEquals(f1, f2))
                    {
                        return true;
                    }
                    // Each function is expanded at most once per query. This ends the walk on
                    // cyclic call graphs, for example a calling b and b calling a.
                    if (!Collections.Contains(f2, this.visitedFunctionSet))
                    {
                        ILOG.CoreRuleEngine.Engine.IlrFunction[] f2Dependencies = GetDependencies(f2);
                        // The function is marked before the recursive call so that a cycle back to
                        // it stops immediately.
                        Collections.Add(this.visitedFunctionSet, f2);
                        if (ExistsAux(f1, f2Dependencies))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary> The collector of direct function dependencies for a function.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtStatementFunctionCollector dependenciesCollector;

        /// <summary> The map of direct dependencies.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Hashtable functionDependenciesMap;

        /// <summary> Visited functions when evaluating dependencies.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ILOG.J2CsMapping.Collections.HashedSet visitedFunctionSet;

        /// <summary> A constant that means unrelated.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int UNRELATED = -2;

        /// <summary> A constant that means less than.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int LESS_THAN = -1;

        /// <summary> A constant that means equivalent.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int EQUIVALENT = 0;

        /// <summary> A constant that means greater.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int GREATER_THAN = 1;
    }
}
