/*
 * Compiles look-up-table models into runnable tables, choosing the implementation through a
 * compilation configuration. The constructor sets that configuration once, from a type named in
 * the resources or else a default. CompileLut and CompileMatchingLut each reset the shared error
 * manager and then pick a path: a cache finder gives a cache-backed table, a query finder gives a
 * query-backed table, and with neither the model's rows are built into an in-memory execution
 * network. Problems found along the way are recorded in the error manager rather than thrown, and
 * each public compile call turns them into one exception at its end. Tables whose model the
 * configuration marks as synchronized are wrapped before return.
 */
namespace ILOG.CoreRuleEngine.Lut.Compilation
{

    using System;

    using ILOG.CoreRuleEngine.Base;

    using ILOG.CoreRuleEngine.Datasource;

    using ILOG.CoreRuleEngine.Lut.Model;

    using ILOG.CoreRuleEngine.Lut.Runtime;

    using ILOG.CoreRuleEngine.Lut.Runtime.Impl;

    using ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network;

    using ILOG.CoreRuleEngine.Util.Resources;

    using IlrResources = ILOG.CoreRuleEngine.Util.Resources.IlrResources;

    using System.ComponentModel;
    /// <summary>
    /// Extends the model service, whose Check method and errorManager it uses, with compilation.
    /// One instance holds one configuration and one error manager, so all compile calls on it share
    /// that state.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDefaultLutCompilationService : IlrDefaultLutModelService, IlrLutCompilationService
    {
        /// <summary>
        /// Decides per model which finder, conflict resolver, password, data source check and
        /// synchronization apply; set by the constructor and replaceable through the public setter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrCompilationConfiguration compilationConfig;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDefaultLutCompilationService(IlrResources resources)
            : base(resources)
        {
            // Runs after the base constructor; the warning path of this call uses errorManager
            // from the base class.
            SetCompilationConfiguration(resources);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrCompilationConfiguration GetCompilationConfiguration()
        {
            return compilationConfig;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetCompilationConfiguration(IlrResources resources)
        {
            // With no resources there is no type name to look up, so the default configuration is
            // used.
            if (resources == null)
            {
                compilationConfig = new IlrDefaultCompilationConfiguration();
                return;
            }
            // The resource value is a type name; the null default makes an absent key come back as
            // null.
            System.String configurationClassname = resources.GetString("ilog.rules.engine.lut.compilationConfig", null);
            if (configurationClassname == null)
            {
                compilationConfig = new IlrDefaultCompilationConfiguration();
                return;
            }
            // Any failure to resolve or instantiate the named type, including a failed cast when
            // it does not implement IlrCompilationConfiguration, becomes warning
            // WARNING_COMPILUT_001 and falls back to the default configuration rather than failing
            // construction.
            try
            {
                System.Type configurationClass = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(configurationClassname);
                // Activator.CreateInstance needs a public parameterless constructor on the named
                // type.
                compilationConfig = (IlrCompilationConfiguration)System.Activator.CreateInstance(configurationClass);
            }
            catch (System.Exception exception)
            {
                System.String warning = errorManager
                    .FormatMessage("WARNING_COMPILUT_001", new System.String[] { configurationClassname, exception.Message });
                errorManager.AddWarning(new IlrWarning("WARNING_COMPILUT_001", warning, exception));
                compilationConfig = new IlrDefaultCompilationConfiguration();
            }
        }

        /// <summary>
        /// Returns a table or throws. errorManager is reset first so errors from earlier calls do
        /// not affect this one. A cache finder takes precedence over a query finder, and with
        /// neither the memory network is built.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrLookUpTable CompileLut(IlrLutModel model)
        {
            errorManager.Reset();
            IlrLookUpTable lutImpl = null;
            IlrCompilationConfiguration_Constants.RowCacheFinder cacheFinder = compilationConfig.GetCacheFinder(model);
            if (cacheFinder != null)
            {
                lutImpl = CompileCacheLut(model, cacheFinder);
            }
            else
            {
                IlrCompilationConfiguration_Constants.RowQueryFinder queryFinder = compilationConfig.GetQueryFinder(model);
                if (queryFinder == null)
                {
                    // No accurate finder is available -> Memory compilation
                    lutImpl = CompileMemoryLut(model);
                }
                else
                {
                    // An accurate finder is available -> Accurate compilation
                    lutImpl = CompileAccurateLut(model, queryFinder);
                }
            }
            // The memory path returns null on error instead of throwing, so this check is what
            // turns its recorded errors into an exception.
            if (errorManager.HasErrors())
            {
                throw errorManager.CreateException();
            }
            if (!compilationConfig.IsTableSynchronized(model))
            {
                return lutImpl;
            }
            else
            {
                return IlrLutSynchronizer.SynchronizeLut(lutImpl);
            }
        }

        /// <summary>
        /// Reuses the matching query builder; its matching table is returned as an IlrLookUpTable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrLookUpTable CompileAccurateLut(IlrLutModel model, IlrCompilationConfiguration_Constants.RowQueryFinder accurateFinder)
        {
            return CompileMatchingAccurateLut(model, accurateFinder);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrLookUpTable CompileCacheLut(IlrLutModel model, IlrCompilationConfiguration_Constants.RowCacheFinder cacheFinder)
        {
            // Unlike the memory and query paths, this path does not call CheckModel, so the model
            // and its data source are not checked before the cache table is built.
            return new ILOG.CoreRuleEngine.Lut.Compilation.Impl.IlrCacheLookUpTableImpl(model, cacheFinder, compilationConfig.GetConflictResolver(model), compilationConfig.IsDefaultConflictResolverActivated(model));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrLookUpTable CompileMemoryLut(IlrLutModel model)
        {
            // Any exception, including a failed cast of the model to IlrTableLutModel, is recorded
            // as ERROR_COMPILUT_004 and null is returned; CompileLut then throws from the error
            // manager.
            try
            {
                System.String password = compilationConfig.GetPassword(model);
                CheckModel(model, password);
                bool isDecisionTable = true;
                IlrNetworkBuilder networkBuilder = new IlrNetworkBuilder((IlrTableLutModel)(System.Object)model, errorManager, compilationConfig
                    .IsDefaultConflictResolverActivated(model), isDecisionTable);
                
                // this statement contains the LUT network
                IlrExecStatement stat = networkBuilder.BuildNetwork(false, compilationConfig.GetConflictResolver(model), password);
                
                // CheckModel and BuildNetwork report problems through errorManager rather than
                // exceptions, so errors are checked here before the table is assembled.
                if (errorManager.HasErrors())
                {
                    return null;
                }
                // The input types, input indexer and output indexer are built from the same
                // parameter arrays, so position i in each refers to the same parameter.
                IlrLookUpTable lutImpl = new IlrMemoryLookupTableImpl(model.GetFullyQualifiedName(), CreateInputTypes(model), CreateInputIndexer
                    (model), CreateOutputIndexer(model), stat);
                return compilationConfig.IsTableSynchronized(model) ? IlrLutSynchronizer.SynchronizeLut(lutImpl) : lutImpl;
            }
            catch (System.Exception exception)
            {
                System.String error = errorManager.FormatMessage("ERROR_COMPILUT_004", new System.String[] { exception.Message });
                IlrError legacyError = new IlrError(error, "ERROR_COMPILUT_004", exception);
                errorManager.AddError(legacyError);
                return null;
            }
        }

        /// <summary>
        /// Maps each input parameter, in declaration order, to its native CLR type; an empty
        /// parameter list gives an empty array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Type[] CreateInputTypes(IlrLutModel model)
        {
            IlrLutModel_Constants.Parameter[] inputParameters = model.GetInputParameters();
            System.Type[] types = new System.Type[inputParameters.Length];
            for (int i = 0; i < inputParameters.Length; i++)
            {
                types[i] = inputParameters[i].GetType().GetNativeClass();
            }
            return types;
        }

        /// <summary>
        /// Collects the input parameter names in declaration order and wraps them in an
        /// IlrArrayIndexer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrArrayIndexer CreateInputIndexer(IlrLutModel model)
        {
            IlrLutModel_Constants.Parameter[] inputParameters = model.GetInputParameters();
            System.String[] names = new System.String[inputParameters.Length];
            for (int i = 0; i < inputParameters.Length; i++)
            {
                names[i] = inputParameters[i].GetName();
            }
            return new IlrArrayIndexer(names);
        }

        /// <summary>
        /// Same as CreateInputIndexer, applied to the output parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrArrayIndexer CreateOutputIndexer(IlrLutModel model)
        {
            IlrLutModel_Constants.Parameter[] outputParameters = model.GetOutputParameters();
            System.String[] names = new System.String[outputParameters.Length];
            for (int i = 0; i < outputParameters.Length; i++)
            {
                names[i] = outputParameters[i].GetName();
            }
            return new IlrArrayIndexer(names);
        }

        /// <summary>
        /// Works like CompileLut, with the same reset, finder precedence and final throw. Here a
        /// cache finder is recorded as error ERROR_COMPILUT_006 instead of being used, and memory
        /// compilation requires an IlrTableLutModel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMatchingLookUpTable CompileMatchingLut(IlrLutModel model)
        {
            errorManager.Reset();
            IlrMatchingLookUpTable lutImpl = null;
            IlrCompilationConfiguration_Constants.RowCacheFinder cacheFinder = compilationConfig.GetCacheFinder(model);
            if (cacheFinder != null)
            {
                errorManager.AddError("ERROR_COMPILUT_006", new System.String[] { }, ("lut"));
            }
            else
            {
                IlrCompilationConfiguration_Constants.RowQueryFinder queryFinder = compilationConfig.GetQueryFinder(model);
                if (queryFinder == null)
                {
                    // No accurate finder is available -> Memory compilation
                    if (model is IlrTableLutModel)
                    {
                        lutImpl = CompileMatchingMemoryLut((IlrTableLutModel)model);
                    }
                    else
                    {
                        // Error : memory compilation only available for IlrTableLutModel
                        errorManager.AddError("ERROR_COMPILUT_007", new System.String[] { model.GetType().FullName }, ("lut"));
                    }
                }
                else
                {
                    // An accurate finder is available -> Accurate compilation
                    lutImpl = CompileMatchingAccurateLut(model, queryFinder);
                }
            }
            // Every error branch above leaves lutImpl null; the throw here means a null table is
            // never returned from a failed call.
            if (errorManager.HasErrors())
            {
                throw errorManager.CreateException();
            }
            if (!compilationConfig.IsTableSynchronized(model))
            {
                return lutImpl;
            }
            else
            {
                return IlrLutSynchronizer.SynchronizeMatchingLut(lutImpl);
            }
        }

        /// <summary>
        /// The query path supports only constant outputs: the first output whose operator is not an
        /// IlrConstantOperator records ERROR_COMPILUT_001 and ends the method with null. CheckModel
        /// errors do not stop it; they are left for the caller's HasErrors check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrMatchingLookUpTable CompileMatchingAccurateLut(IlrLutModel model, IlrCompilationConfiguration_Constants.RowQueryFinder accurateFinder)
        {
            System.String password = compilationConfig.GetPassword(model);
            CheckModel(model, password);
            IlrLutModel_Constants.Parameter[] outputParameters = model.GetOutputParameters();
            for (int i = 0; i < outputParameters.Length; i++)
            {
                if (outputParameters[i].GetOperator() is IlrConstantOperator == false)
                {
                    errorManager.AddError("ERROR_COMPILUT_001", new System.String[] { outputParameters[i].GetName() }, ("lut"));
                    return null;
                }
            }
            ILOG.CoreRuleEngine.Lut.Compilation.Impl.IlrQueryLookUpTableImpl.OutputTupleSetter tupleSetter = new ILOG.CoreRuleEngine.Lut.Compilation.Impl.IlrQueryLookUpTableImpl.DefaultOutputTupleSetter(model);
            return new ILOG.CoreRuleEngine.Lut.Compilation.Impl.IlrQueryLookUpTableImpl(model, accurateFinder, tupleSetter, compilationConfig.GetConflictResolver(model), compilationConfig.IsDefaultConflictResolverActivated(model));
        }

        /// <summary>
        /// Builds two networks with the same builder, resolver and password: BuildNetwork(false)
        /// gives the search engine and BuildNetwork(true) the meta search engine, and both go into
        /// the memory table. Called directly, it neither resets errorManager nor throws; failures
        /// are only recorded and null is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMatchingLookUpTable CompileMatchingMemoryLut(IlrTableLutModel model)
        {
            try
            {
                System.String password = compilationConfig.GetPassword(model);
                CheckModel(model, password);
                bool isDecisionTable = true;
                IlrNetworkBuilder networkBuilder = new IlrNetworkBuilder(model, errorManager, compilationConfig
                    .IsDefaultConflictResolverActivated(model), isDecisionTable);
                IlrCompilationConfiguration_Constants.IlrConflictResolver _conflictResolver = compilationConfig.GetConflictResolver(model);
                IlrExecStatement _matchSearchEngine = networkBuilder.BuildNetwork(false, _conflictResolver, password);
                IlrExecStatement _matchMetaSearchEngine = networkBuilder.BuildNetwork(true, _conflictResolver, password);
                if (errorManager.HasErrors())
                {
                    // Throwing null raises a NullReferenceException, which the catch below records
                    // as ERROR_COMPILUT_004 next to the errors already present before returning
                    // null.
                    throw null;
                }
                IlrMatchingLookUpTable lutImpl = new IlrMemoryLookupTableImpl(model.GetFullyQualifiedName(), CreateInputTypes(model), CreateInputIndexer
                                             (model), CreateOutputIndexer(model), _matchSearchEngine, _matchMetaSearchEngine);
                return compilationConfig.IsTableSynchronized(model) ? IlrLutSynchronizer.SynchronizeMatchingLut(lutImpl) : lutImpl;
            }
            catch (System.Exception exception)
            {
                System.String error = errorManager.FormatMessage("ERROR_COMPILUT_004", new System.String[] { exception.Message });
                IlrError legacyError = new IlrError(error, "ERROR_COMPILUT_004", exception);
                errorManager.AddError(legacyError);
                return null;
            }
        }

        /// <summary>
        /// Replaces the configuration used by later compile calls; the value is stored without any
        /// check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetCompilationConfiguration(IlrCompilationConfiguration compilationContext)
        {
            compilationConfig = compilationContext;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMutableLutPool CreateLutPool(IlrResources resources)
        {
            // Hands this service and the resources to a new IlrDefaultLutPool.
            return new ILOG.CoreRuleEngine.Lut.Compilation.Impl.IlrDefaultLutPool(this, resources);
        }

        /// <summary>
        /// Runs the base Check with the configuration's choice of data source checking and the
        /// model's password, then requires an IlrTableDataSource (ERROR_COMPILUT_003 otherwise).
        /// Failures are recorded in errorManager, not thrown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CheckModel(IlrLutModel lutModel, System.String password)
        {
            Check(lutModel, compilationConfig.IsDataSourceChecked(lutModel), password);
            IlrDataSource dataSource = lutModel.GetDataSource();
            if (dataSource is IlrTableDataSource == false)
            {
                errorManager.AddError("ERROR_COMPILUT_003", new System.String[] { ((dataSource).GetType().FullName) }, ("lut"));
            }
        }
    }
}
