namespace ILOG.CoreRuleEngine.Jit.Lang
{
    using System.Collections;
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// Turns a foreach into a for loop or a block around a while loop, picking the shape from the
    /// collection's static type. It returns null when no shape fits.
    /// </summary>
    public class SolbevanJITDefaultForeachRewriter : SolbevanJITForeachRewriter
    {
        protected internal readonly SolbevanJITReflect reflect;
        protected internal readonly SolbevanJITNodeFactory factory;

        /// <summary>
        /// Leaves reflect and factory null, so Rewrite cannot run on an instance built this way.
        /// </summary>
        protected internal SolbevanJITDefaultForeachRewriter()
        {
            reflect = null;
            factory = null;
        }

        public SolbevanJITDefaultForeachRewriter(SolbevanJITReflect reflect)
        {
            this.reflect = reflect;
            // The factory is cached from reflect once, so every node built here comes from the
            // same reflect.
            this.factory = reflect.GetNodeFactory();
        }

        public virtual SolbevanJITForeachRewriting Rewrite(SolbevanJITForeachStat statement)
        {
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITType collectionType = collection.GetType();
            int collectionTypeKind = collectionType.GetKind();
            // Kinds 9, 10 and 11 are the class, interface and array kinds handled below. Any other
            // kind falls through to null, and callers must handle that.
            switch (collectionTypeKind)
            {
                case 9:
                    return RewriteClass(statement);
                case 10:
                    return RewriteInterface(statement);
                case 11:
                    return RewriteArray(statement);
            }

            // In any other case we do not know how to rewrite it
            return null;
        }

        /// <summary>
        /// Tries indexed access first, then falls back to the interface rewrites.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteClass(
            SolbevanJITForeachStat statement)
        {
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITType collectionType = collection.GetType();
            SolbevanJITType enumerableType = reflect.GetType(typeof(IList));
            if (reflect.IsRuntimeSubTypeOf(collectionType, enumerableType))
            {
                return RewriteArrayList(statement);
            }
            SolbevanJITType vectorType = reflect.GetType(typeof(ArrayList));
            if (reflect.IsRuntimeSubTypeOf(collectionType, vectorType))
            {
                return RewriteVector(statement);
            }

            // A class that matched neither check is treated as an interface so ICollection,
            // IEnumerable or IIterator can still apply.
            return RewriteInterface(statement);
        }

        /// <summary>
        /// Builds for(list = expr, i, count = list.Count; i &lt; count; ++i) { var = list[i]; body
        /// }. Count is read once, so the loop runs the original count even if the body changes the
        /// list.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteArrayList(SolbevanJITForeachStat statement)
        {
            SolbevanJITLocal variableDefinition = statement.GetLocal();
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITStat statement0 = statement.GetBody();
            SolbevanJITType collectionType = collection.GetType();
            SolbevanJITType intType = reflect.GetIntType();

            // TYPE list = (collection-expr);
            string listVarName = reflect.GetNextName();
            // Binding the collection to a local evaluates the collection expression once rather
            // than on every Count and Item access.
            SolbevanJITLocalStat listVar = factory.MakeLocal(0, listVarName, collection);
            SolbevanJITLocalExpr listVarRef = factory.MakeRef(listVar);

            // int i_1;
            string indexVarName = reflect.GetNextName();
            // The index local is built with no initializer; it relies on MakeIntLocal to start at
            // 0.
            SolbevanJITLocalStat indexVar = factory.MakeIntLocal(0, indexVarName);
            SolbevanJITLocalExpr indexVarRef = factory.MakeRef(indexVar);

            // int count_2 = list.Count;
            string countVarName = reflect.GetNextName();
            // Throws if the type declares no Count property. The lookup is on the declared type,
            // so an inherited Count is not searched here.
            SolbevanJITProperty countProperty = reflect.GetDeclaredProperty(collectionType, "Count", new SolbevanJITType[0]);
            SolbevanJITExpr countVarExpr = factory.MakeInvoke(listVarRef, countProperty.GetGetMethod(), new SolbevanJITExpr[0]);
            SolbevanJITLocalStat countVar = factory.MakeLocal(0, countVarName, countVarExpr);
            SolbevanJITLocalExpr countVarRef = factory.MakeRef(countVar);

            // i_1 < count_2 ; ++i_1
            SolbevanJITExpr conditionExpr = factory.MakeLT(indexVarRef, countVarRef);
            SolbevanJITExpr ourIterationStep = factory.MakePRE_INCR(indexVarRef);

            SolbevanJITBlockStat bodyBlock = factory.MakeBlock();

            // TYPE name = (TYPE)list[i_1];
            SolbevanJITProperty itemProperty = reflect.GetDeclaredProperty(collectionType, "Item", new SolbevanJITType[] { intType });
            SolbevanJITExpr getterExpr = factory.MakeInvoke(listVarRef, itemProperty.GetGetMethod(), new SolbevanJITExpr[] { indexVarRef });
            SolbevanJITLocalStat ourVariable = factory.MakeLocal(variableDefinition, getterExpr);

            // for( TYPE list =(collection-expr)
            //      ; int i_1 = 0, int count_2 = list.Count
            //      ; i_1 < count_2 ; ++i_1)
            SolbevanJITForStat ourLoop = factory.MakeFor();
            // The same for node serves as the replacement, the loop and the continue target, since
            // ++i sits in the for iterator and a continue still advances.
            SolbevanJITForeachRewriting result = new SolbevanJITForeachRewriting(ourLoop, ourLoop, ourLoop);

            // Fill the loop with the relevant things
            ourLoop.AddLocal(listVar);
            ourLoop.AddLocal(indexVar);
            ourLoop.AddLocal(countVar);
            ourLoop.SetTest(conditionExpr);
            ourLoop.AddIterator(ourIterationStep);

            // Build the block
            bodyBlock.AddStatement(ourVariable);
            // The element local goes before the original body so the body sees the loop variable
            // already bound.
            bodyBlock.AddStatement(statement0);
            ourLoop.SetBody(bodyBlock);

            // Return the result and all related information
            return result;
        }

        protected internal SolbevanJITForeachRewriting RewriteVector(SolbevanJITForeachStat statement)
        {
            return RewriteArrayList(statement);
        }

        /// <summary>
        /// Order matters: ICollection is tested before IEnumerable because an ICollection is also
        /// IEnumerable, and IIterator is tried last.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteInterface(SolbevanJITForeachStat statement)
        {
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITType collectionType = collection.GetType();
            SolbevanJITType collectionInterface = reflect.GetType(typeof(ICollection));
            if (reflect.IsRuntimeSubTypeOf(collectionType, collectionInterface))
            {
                return RewriteCollection(statement);
            }
            SolbevanJITType enumerableInterface = reflect.GetType(typeof(IEnumerable));
            if (reflect.IsRuntimeSubTypeOf(collectionType, enumerableInterface))
            {
                return RewriteEnumeration(statement);
            }
            SolbevanJITType iteratorInterface = reflect.GetType(typeof(IIterator));
            if (reflect.IsRuntimeSubTypeOf(collectionType, iteratorInterface))
            {
                return RewriteIterator(statement);
            }

            // We have no way to rewrite that
            return null;
        }

        /// <summary>
        /// Builds { it = expr.iterator(); while (it.hasNext()) { var = it.next(); body } }. The
        /// outer block is returned as the replacement and the while loop as the loop and continue
        /// target.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteCollection(SolbevanJITForeachStat statement)
        {
            SolbevanJITLocal variableDefinition = statement.GetLocal();
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITStat statement0 = statement.GetBody();

            SolbevanJITType collectionType = collection.GetType();

            // We don't need to put this block in a variable here.
            // Since we just put that block just ahead of the while this does not make sense
            // but this is used by the invoker to get rid of variable and conditionning statements
            SolbevanJITBlockStat conditionnalStatement = factory.MakeBlock();

            // iterator = (collection-expr)
            string iteratorVarName = reflect.GetNextName();
            // Looks up a method named iterator on the collection type. The hasNext and next
            // lookups then use that method's return type.
            SolbevanJITMethod iteratorGetMethod = reflect.GetMethod(collectionType, "iterator", new SolbevanJITType[0]);
            SolbevanJITExpr iteratorGetter = factory.MakeInvoke(collection, iteratorGetMethod, new SolbevanJITExpr[0]);
            SolbevanJITLocalStat iteratorVar = factory.MakeLocal(0, iteratorVarName, iteratorGetter); //BEWARE class of variable, not type
            SolbevanJITLocalExpr iteratorVarRef = factory.MakeRef(iteratorVar);

            SolbevanJITType iteratorType = iteratorGetMethod.GetReturnType();

            // while (iterator.hasNext()) 
            SolbevanJITMethod hasNextMethod = reflect.GetMethod(iteratorType, "hasNext", new SolbevanJITType[0]);
            SolbevanJITExpr conditionExpr = factory.MakeInvoke(iteratorVarRef, hasNextMethod, new SolbevanJITExpr[0]);

            // TYPE name = (TYPE)iterator.next() ;
            SolbevanJITMethod nextMethod = reflect.GetMethod(iteratorType, "next", new SolbevanJITType[0]);
            SolbevanJITExpr nextExpr = factory.MakeInvoke(iteratorVarRef, nextMethod, new SolbevanJITExpr[0]);
            SolbevanJITLocalStat ourVariable = factory.MakeLocal(variableDefinition, nextExpr);

            SolbevanJITWhileStat ourLoop = factory.MakeWhile();

            // Associate the loop to the rewriting
            SolbevanJITForeachRewriting result = new SolbevanJITForeachRewriting(conditionnalStatement, ourLoop, ourLoop);

            // Fill the conditionnal statement with the relevant things, conditional statement would be better named
            conditionnalStatement.AddStatement(iteratorVar);

            // Fill the loop with the relevant things
            ourLoop.SetTest(conditionExpr);

            SolbevanJITBlockStat bodyStatement = factory.MakeBlock();
            bodyStatement.AddStatement(ourVariable);
            bodyStatement.AddStatement(statement0);

            ourLoop.SetBody(bodyStatement);

            // The unrolling is done on the name so we have to put that inside the nested block
            conditionnalStatement.AddStatement(ourLoop);

            // Return the result
            return result;
        }

        /// <summary>
        /// Same shape as RewriteCollection but uses GetEnumerator, MoveNext and Current. MoveNext
        /// is called before the first Current, which matches the IEnumerator contract.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteEnumeration(SolbevanJITForeachStat statement)
        {
            SolbevanJITLocal variableDefinition = statement.GetLocal();
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITStat statement0 = statement.GetBody();

            // We don't need to put this block in a variable here.
            // Since we just put that block just ahead of the while this does not make sense
            // but this is used by the invoker to get rid of variable and conditionning statements
            SolbevanJITBlockStat conditionnalStatement = factory.MakeBlock();

            // iterator = (collection-expr)
            string iteratorVarName = reflect.GetNextName();
            SolbevanJITType enumerableType = reflect.GetType(typeof(IEnumerable));
            // GetEnumerator is resolved on IEnumerable rather than on the collection type, so any
            // implementer gets the interface method.
            SolbevanJITMethod iteratorGetMethod = reflect.GetMethod(enumerableType, "GetEnumerator", new SolbevanJITType[0]);
            SolbevanJITExpr iteratorGetter = factory.MakeInvoke(collection, iteratorGetMethod, new SolbevanJITExpr[0]);
            SolbevanJITLocalStat iteratorVar = factory.MakeLocal(0, iteratorVarName, iteratorGetter); // the iterator variable is of type class, not type.
            SolbevanJITLocalExpr iteratorVarRef = factory.MakeRef(iteratorVar);

            // return type of GetEnumerator should be an IEnumerator
            SolbevanJITType iteratorType = reflect.GetType(typeof(IEnumerator));

            // while (iterator.MoveNext()) 
            SolbevanJITMethod hasNextMethod = reflect.GetMethod(iteratorType, "MoveNext", new SolbevanJITType[0]);
            SolbevanJITExpr conditionExpr = factory.MakeInvoke(iteratorVarRef, hasNextMethod, new SolbevanJITExpr[0]);

            // TYPE name = (TYPE)iterator.Current;
            SolbevanJITProperty nextProperty = reflect.GetDeclaredProperty(iteratorType, "Current", new SolbevanJITType[0]);
            // Current is read as a property access rather than through a getter invoke as in
            // RewriteArrayList.
            SolbevanJITExpr nextExpr = factory.MakeProperty(iteratorVarRef, nextProperty);
            SolbevanJITLocalStat ourVariable = factory.MakeLocal(variableDefinition, nextExpr);

            SolbevanJITWhileStat ourLoop = factory.MakeWhile();

            // Associate the loop to the rewriting
            SolbevanJITForeachRewriting result = new SolbevanJITForeachRewriting(conditionnalStatement, ourLoop, ourLoop);

            // Fill the conditionnal statement with the relevant things,
            // conditional statement would be better named
            conditionnalStatement.AddStatement(iteratorVar);

            // Fill the loop with the relevant things
            ourLoop.SetTest(conditionExpr);

            SolbevanJITBlockStat bodyStatement = factory.MakeBlock();
            bodyStatement.AddStatement(ourVariable);
            bodyStatement.AddStatement(statement0);

            ourLoop.SetBody(bodyStatement);

            // The unrolling is done on the name so we have to put that inside the nested block
            conditionnalStatement.AddStatement(ourLoop);

            // Return the result
            return result;
        }

        /// <summary>
        /// For a collection that is itself an iterator: the expression is stored once and hasNext
        /// and next are called on it directly, with no iterator() call.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteIterator(
            SolbevanJITForeachStat statement)
        {
            SolbevanJITLocal variableDefinition = statement.GetLocal();
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITStat statement0 = statement.GetBody();

            SolbevanJITType collectionType = collection.GetType();
            // We don't need to put this block in a variable here.
            // Since we just put that block just ahead of the while this does not make sense
            // but this is used by the invoker to get rid of variable and conditionning statements
            SolbevanJITBlockStat conditionnalStatement = factory.MakeBlock();

            // iterator = (collection-expr)
            string iteratorVarName = reflect.GetNextName();
            // The local holds the collection expression, so the expression is evaluated exactly
            // once, before the loop.
            SolbevanJITLocalStat iteratorVar = factory.MakeLocal(0, iteratorVarName, collection);//the iterator variable is of type class, not type.
            SolbevanJITLocalExpr iteratorVarRef = factory.MakeRef(iteratorVar);

            // while (iterator.hasNext())
            SolbevanJITMethod hasNextMethod = reflect.GetMethod(collectionType, "hasNext", new SolbevanJITType[0]);
            SolbevanJITExpr conditionExpr = factory.MakeInvoke(iteratorVarRef, hasNextMethod, new SolbevanJITExpr[0]);

            // TYPE name = iterator.next()
            SolbevanJITMethod nextMethod = reflect.GetMethod(collectionType, "next", new SolbevanJITType[0]);
            SolbevanJITExpr nextExpr = factory.MakeInvoke(iteratorVarRef, nextMethod, new SolbevanJITExpr[0]);
            SolbevanJITLocalStat ourVariable = factory.MakeLocal(variableDefinition, nextExpr);

            SolbevanJITWhileStat ourLoop = factory.MakeWhile();

            // Associate the loop to the rewriting
            SolbevanJITForeachRewriting result = new SolbevanJITForeachRewriting(conditionnalStatement, ourLoop, ourLoop);

            // Fill the conditionnal statement with the relevant things, conditional statement would be better named
            conditionnalStatement.AddStatement(iteratorVar);

            // Fill the loop with the relevant things
            ourLoop.SetTest(conditionExpr);

            SolbevanJITBlockStat bodyStatement = factory.MakeBlock();
            bodyStatement.AddStatement(ourVariable);
            bodyStatement.AddStatement(statement0);

            ourLoop.SetBody(bodyStatement);

            // The unrolling is done on the name so we have to put that inside the nested block
            conditionnalStatement.AddStatement(ourLoop);

            // Return the result
            return result;
        }

        /// <summary>
        /// Builds for(arr = expr, i, len = arr.Length; i &lt; len; ++i) { var = arr[i]; body }. The
        /// length is cached once, and an empty array runs the body zero times.
        /// </summary>
        protected internal SolbevanJITForeachRewriting RewriteArray(SolbevanJITForeachStat statement)
        {
            SolbevanJITLocal variableDefinition = statement.GetLocal();
            SolbevanJITExpr collection = statement.GetCollection();
            SolbevanJITStat statement0 = statement.GetBody();

            // TYPE[] array = collection;
            string arrayVarName = reflect.GetNextName();
            SolbevanJITLocalStat arrayVar = factory.MakeLocal(0, arrayVarName, collection);
            SolbevanJITLocalExpr arrayVarRef = factory.MakeRef(arrayVar);

            // int i_1;
            string indexVarName = reflect.GetNextName();
            SolbevanJITLocalStat indexVar = factory.MakeIntLocal(0, indexVarName);
            SolbevanJITLocalExpr indexVarRef = factory.MakeRef(indexVar);

            // int length_2 = array.length
            string lengthVarName = reflect.GetNextName();
            // Array length is a dedicated node, not a property lookup.
            SolbevanJITExpr lengthVarExpr = factory.MakeLength(arrayVarRef);
            SolbevanJITLocalStat lengthVar = factory.MakeLocal(0, lengthVarName, lengthVarExpr);
            SolbevanJITLocalExpr lengthVarRef = factory.MakeRef(lengthVar);

            // i_1 < length_2 ; ++i_1
            SolbevanJITExpr conditionExpr = factory.MakeLT(indexVarRef, lengthVarRef);
            SolbevanJITExpr ourIterationStep = factory.MakePRE_INCR(indexVarRef);

            // TYPE name = (TYPE)array[i_1];
            SolbevanJITExpr ourItem = factory.MakeIndex(arrayVarRef, indexVarRef);
            SolbevanJITLocalStat ourVariable = factory.MakeLocal(variableDefinition, ourItem);

            SolbevanJITForStat outForLoop = factory.MakeFor();

            // for ( TYPE[] array = collection
            //                                                              ;  int i_1 = 0, int length_2 =array.length
            //                                                        ; i_1 < length_2 ; ++i_1 )
            SolbevanJITForeachRewriting result = new SolbevanJITForeachRewriting(outForLoop, outForLoop, outForLoop);

            // Fill the loop with the relevant things
            outForLoop.AddLocal(arrayVar);
            outForLoop.AddLocal(indexVar);
            outForLoop.AddLocal(lengthVar);
            outForLoop.SetTest(conditionExpr);
            outForLoop.AddIterator(ourIterationStep);

            // Build the block
            SolbevanJITBlockStat bodyBlock = factory.MakeBlock();
            bodyBlock.AddStatement(ourVariable);
            bodyBlock.AddStatement(statement0);
            outForLoop.SetBody(bodyBlock);

            // Return the result
            return result;
        }
    }
}
