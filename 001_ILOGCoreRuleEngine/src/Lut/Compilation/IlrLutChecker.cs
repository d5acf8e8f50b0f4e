/*
 * Validates a lookup-table model and reports problems through a shared error manager. CheckLut
 * clears the manager, requires a data source and, for table models, resolves the named table from
 * the data source's model. It then runs the input and output parameter checkers against that table
 * and can also run the data source's own check. The nested checkers write into the outer checker's
 * error manager and keep the table and current parameter only for the length of one check call.
 * Any recorded error makes CheckLut throw; otherwise it returns the collected warnings.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using IlrErrorManager = ILOG.CoreRuleEngine.Base.IlrErrorManager;
using IlrError = ILOG.CoreRuleEngine.Base.IlrError;
using IlrWarning = ILOG.CoreRuleEngine.Base.IlrWarning;
using IlrErrorException = ILOG.CoreRuleEngine.Base.IlrErrorException;
using IlrDefaultErrorManager = ILOG.CoreRuleEngine.Base.IlrDefaultErrorManager;
using IlrLutModel = ILOG.CoreRuleEngine.Lut.Model.IlrLutModel;
using IlrTableLutModel = ILOG.CoreRuleEngine.Lut.Model.IlrTableLutModel;
using IlrOperatorExplorer = ILOG.CoreRuleEngine.Lut.Model.IlrOperatorExplorer;
using IlrErrorConstants = ILOG.CoreRuleEngine.Lut.Model.IlrErrorConstants;
using IlrTableDataSourceModel_Constants = ILOG.CoreRuleEngine.Datasource.IlrTableDataSourceModel_Constants;
using IlrComparisonOperator = ILOG.CoreRuleEngine.Lut.Model.IlrComparisonOperator;
using IlrIntervalOperator = ILOG.CoreRuleEngine.Lut.Model.IlrIntervalOperator;
using IlrConstantOperator = ILOG.CoreRuleEngine.Lut.Model.IlrConstantOperator;
using IlrTableDataSource = ILOG.CoreRuleEngine.Datasource.IlrTableDataSource;
using IlrTableDataSourceModel = ILOG.CoreRuleEngine.Datasource.IlrTableDataSourceModel;
using IlrDataSource = ILOG.CoreRuleEngine.Datasource.IlrDataSource;
using IlrLutModel_Constants = ILOG.CoreRuleEngine.Lut.Model.IlrLutModel_Constants;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Lut.Compilation{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrLutChecker : IlrErrorConstants{

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrErrorManager errorManager;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLutChecker.InParameterChecker inParameterChecker;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrLutChecker.OutParameterChecker outParameterChecker;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutChecker(IlrErrorManager errorManager_0){
			// The nested checkers read the error manager through the outer reference each time
			// they report, so it is fine to create them before the manager field is assigned.
			outParameterChecker = new IlrLutChecker.OutParameterChecker(this);
			inParameterChecker = new IlrLutChecker.InParameterChecker(this);
			errorManager = new IlrDefaultErrorManager();
			errorManager = errorManager_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrWarning[] CheckLut(IlrLutModel model, bool checkDatasource, string password){
			// Resetting first keeps errors and warnings from an earlier call out of this result,
			// because the manager is reused across calls.
			errorManager.Reset();
			// Without a data source nothing else can be checked, so only ERROR_LUT_016 is recorded
			// and the code goes straight to the throw.
			if (model.GetDataSource() == null) {
				String[] args1 = {};
				errorManager.AddError("ERROR_LUT_016", args1, "lut");
			}else{
				// Only table models have a signature to check; other model kinds go straight to
				// the optional data source check.
				if(model is IlrTableLutModel){
					CheckSignature((IlrTableLutModel) model);
				}
				if(checkDatasource){
					// A data source check that throws still adds its warnings as well as its
					// errors, so both end up in the single exception thrown below.
					try{
						AddWarnings(model.GetDataSource().Check());
					}catch (IlrErrorException e){
						AddWarnings(e.GetWarnings());
						AddErrors(e.GetErrors());
					}
				}
			}
			// Errors win over warnings: with any error present, the warnings travel inside the
			// thrown exception rather than being returned.
			if (errorManager.HasErrors()) {
				throw errorManager.CreateException();
			}else {
				return errorManager.GetWarnings();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddWarnings(IlrWarning[] warnings){
			if(warnings == null) return;
			for (int i = 0; i < warnings.Length; i++) {
				errorManager.AddWarning(warnings[i]);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddErrors(IlrError[] errors){
			if (errors == null) return;
			for (int i = 0; i < errors.Length; i++) {
				errorManager.AddError(errors[i]);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CheckSignature(IlrTableLutModel model){
			// dsTable stays null when the data source is not a table data source, has no model,
			// the model has no table name, or the name is not found. A null table makes both
			// parameter checkers skip every column check.
			IlrTableDataSourceModel_Constants.Table dsTable = null;
			if(model.GetDataSource() is IlrTableDataSource){
				IlrTableDataSource tableDS = (IlrTableDataSource) model.GetDataSource();
				IlrTableDataSourceModel dsModel = tableDS.GetModel();
				dsTable = null ;
				// A table data source without a model is only a warning, so the parameters are
				// still checked, just without columns.
				if(dsModel == null){
					String[] args1 = {};
					errorManager.AddWarning("WARNING_LUT_001", args1, "lut");
				}else{
					if(model.GetDataSourceTableName() == null){
						String[] args2 = {};
						errorManager.AddError("ERROR_LUT_014", args2, "lut");
					}else{
						dsTable = dsModel.GetTable(model.GetDataSourceTableName());
						if(dsTable == null ){
							String[] args3 = { model.GetDataSourceTableName() };
							errorManager.AddError("ERROR_LUT_015", args3, "lut");
						}
					}
				}
			}else{
				// A data source of any other kind is also only a warning; its full type name is
				// passed as the message argument.
				String[] args4 = { model.GetDataSource().GetType().FullName};
				errorManager.AddWarning("WARNING_LUT_002", args4, "lut");
			}
			// Inputs run before outputs. Any errors recorded so far, including ERROR_LUT_014 and
			// ERROR_LUT_015 from above, stop the input operator checks.
			inParameterChecker.CheckInParameters(model.GetInputParameters(), dsTable);
			outParameterChecker.CheckOutParameters(model.GetOutputParameters(), dsTable);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract class ParameterChecker : IlrOperatorExplorer, IlrErrorConstants{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutChecker outer_IlrLutChecker;
			
			/// <summary>
			/// Parameter types a lookup table accepts: the numeric types plus bool and string.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashedSet supportedTypes;
			
			/// <summary>
			/// Numeric types decide which operators an input parameter may use. bool and string are
			/// supported but are not in this set.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal HashedSet numericTypes;
			
      [EditorBrowsable(EditorBrowsableState.Never)]
      public abstract Object ExploreOperator(IlrComparisonOperator operat) ;
			
      [EditorBrowsable(EditorBrowsableState.Never)]
      public abstract Object ExploreOperator(IlrIntervalOperator operat) ;
			
      [EditorBrowsable(EditorBrowsableState.Never)]
      public abstract Object ExploreOperator(IlrConstantOperator operat) ;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ParameterChecker(IlrLutChecker ilrLutChecker){
				outer_IlrLutChecker = ilrLutChecker;
				numericTypes = new HashedSet();
				supportedTypes = new HashedSet();
				{
					Type type = typeof(byte);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(short);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(int);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(long);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(bool);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(float);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(double);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(Calendar);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(decimal);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(long);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(string);
					supportedTypes.Add(type);
				}
				{
					Type type = typeof(byte);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(short);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(int);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(long);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(float);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(double);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(Calendar);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(decimal);
					numericTypes.Add(type);
				}
				{
					Type type = typeof(long);
					numericTypes.Add(type);
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void CheckParameters(IlrLutModel_Constants.Parameter[] ps){
				CheckNames(ps);
				for (int i = 0; i < ps.Length; i++) {
					IlrLutModel_Constants.Parameter parameter = ps[i];
					// A null type gives ERROR_LUT_004. Its operator is not explored on the input
					// side, but it still is on the output side.
					if (parameter.GetType() == null) {
						String[] args29 = { parameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_004", args29, "lut");
					}else{
						// The type's native class must be one of supportedTypes, or ERROR_LUT_003
						// is recorded with the type name and the parameter name.
						if(!(supportedTypes.Contains(parameter.GetType().GetNativeClass()))){
							String[] args30 = { parameter.GetType().GetName(), parameter.GetName() };
							outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_003", args30, "lut");
						}
					}
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CheckNames(IlrLutModel_Constants.Parameter[] ps){
				// Names seen so far in this array. Each call starts empty, so the same name can
				// appear once among the inputs and once among the outputs.
				HashedSet set = new HashedSet();
				for (int i = 0; i < ps.Length; i++) {
					IlrLutModel_Constants.Parameter parameter = ps[i];
					// A missing name is reported by its zero-based index, for example "2" for the
					// third parameter.
					if (parameter.GetName() == null) {
						String[] args31 = { IlNumber.ToString(i) };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_005", args31, "lut");
					}else{
						// Every repeat gives its own ERROR_LUT_006. For names a, b, a, a there are
						// two. Only the first occurrence is passed to the identifier check.
						if (set.Contains(parameter.GetName())) {
							String[] args32 = { parameter.GetName() };
							outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_006", args32, "lut");
						}else{
							set.Add(parameter.GetName());
							CheckJavaIdentifier(parameter.GetName());
						}
					}
				}
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CheckJavaIdentifier(String name){
				// An empty name or a bad first character falls through to the error at the end.
				// Otherwise the first bad later character records one error and returns, so each
				// name gets at most one ERROR_LUT_007.
				if(name.Length>0 && Character.IsCSharpIdentifierStart(name[0])){
					for (int i = 1; i < name.Length; i++) {
						if (!Character.IsCSharpIdentifierPart(name[i])) {
							String[] args33 = { name };
							outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_007", args33, "lut");
							return;
						}
					}
					return;
				}
				String[] args34 = { name };
				outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_007", args34, "lut");
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal bool IsNumericType(Type clazz){
				return numericTypes.Contains(clazz);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class InParameterChecker : IlrLutChecker.ParameterChecker {
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutChecker outer_IlrLutChecker;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutModel_Constants.Parameter currentParameter;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrTableDataSourceModel_Constants.Table dsTable;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public InParameterChecker(IlrLutChecker ilrLutChecker) : base(ilrLutChecker) {
				outer_IlrLutChecker = ilrLutChecker;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CheckInParameters(IlrLutModel_Constants.Parameter[] inPs, IlrTableDataSourceModel_Constants.Table dsTable_0){
				dsTable = dsTable_0;
				CheckParameters(inPs);
				// Operators are explored only when the whole check has no errors so far. That
				// guarantees every input here has a non-null name and type, which the callbacks
				// below read without null checks.
				if(!outer_IlrLutChecker.errorManager.HasErrors()) {
					for (int i = 0; i < inPs.Length; i++) {
						currentParameter = inPs[i];
						if(currentParameter.GetOperator() == null){
							String[] args35 = { currentParameter.GetName() };
							outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_008", args35, "lut");
						}else{
							currentParameter.GetOperator().ExploreOperator(this);
						}
						// Cleared after each parameter so the callbacks never see a stale
						// parameter.
						currentParameter = null ;
					}
				}
				dsTable = null ;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrComparisonOperator operat) {
				Type parameterClazz = currentParameter.GetType().GetNativeClass();
				// A numeric parameter may use any comparison kind. A non-numeric one (bool or
				// string) is allowed only kind 4; any other kind gives ERROR_LUT_009 and no column
				// check.
				if(IsNumericType(parameterClazz)){
					CheckDSColumn(operat.GetDSColumn(), parameterClazz);
				}else{
					if(operat.GetKind() != 4){
						String[] args36 = { currentParameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_009", args36, "lut");
					}else{
						CheckDSColumn(operat.GetDSColumn(), parameterClazz);
					}
				}
				return null;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrConstantOperator operat) {
				// Constant operators are never valid on inputs, so ERROR_LUT_010 is recorded every
				// time.
				String[] args37 = { currentParameter.GetName() };
				outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_010", args37, "lut");
				return null;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrIntervalOperator operat) {
				Type parameterClazz = currentParameter.GetType().GetNativeClass();
				// Intervals need a numeric parameter. The min and max columns are checked
				// separately, so one interval can produce two column errors.
				if(!IsNumericType(parameterClazz)){
					String[] args38 = { currentParameter.GetName() };
					outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_009", args38, "lut");
				}else{
					CheckDSColumn(operat.GetDSMinColumn(), parameterClazz);
					CheckDSColumn(operat.GetDSMaxColumn(), parameterClazz);
				}
				return null;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void CheckDSColumn(String dsColumnName, Type parameterClazz){
				// With no resolved table, all column checks are skipped silently.
				if(dsTable != null){
					if(dsColumnName == null){
						String[] args39 = { currentParameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_011", args39, "lut");
						return ;
					}
					IlrTableDataSourceModel_Constants.Column dsColumn = dsTable.GetColumn(dsColumnName);
					if(dsColumn == null){
						// Message arguments are the column name, the parameter name and the table
						// name.
						String[] args40 = { dsColumnName, currentParameter.GetName(), dsTable.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_012", args40, "lut");
						return ;
					}
					// Types must be the same Type object; compatible types do not count. An int
					// parameter against a long column gives ERROR_LUT_013, and a column with no
					// type is reported as "NULL".
					if (parameterClazz != dsColumn.GetType()){
						String found = (dsColumn.GetType()==null) ? "NULL" : dsColumn.GetType().FullName;
						String[] args41 = { currentParameter.GetName(), parameterClazz.FullName,  found,  dsColumnName };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_013", args41, "lut");
					}
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class OutParameterChecker : IlrLutChecker.ParameterChecker {
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutChecker outer_IlrLutChecker;
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrLutModel_Constants.Parameter currentParameter;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrTableDataSourceModel_Constants.Table dsTable;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public OutParameterChecker(IlrLutChecker ilrLutChecker) : base(ilrLutChecker) {
				outer_IlrLutChecker = ilrLutChecker;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public void CheckOutParameters(IlrLutModel_Constants.Parameter[] inPs, IlrTableDataSourceModel_Constants.Table dsTable_0){
				dsTable = dsTable_0;
				// Unlike the input side, operators are explored even when name or type errors were
				// already recorded. An output parameter whose type is null is skipped in the
				// constant-operator branch.
				CheckParameters(inPs);
				for (int i = 0; i < inPs.Length; i++) {
					currentParameter = inPs[i];
					if(currentParameter.GetOperator() == null){
						String[] args42 = { currentParameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_008", args42, "lut");
					}else{
            currentParameter.GetOperator().ExploreOperator(this);
					}
					currentParameter = null ;
				}
				dsTable = null ;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrComparisonOperator operat)
				{
				// Comparison and interval callbacks only read the parameter name, so they stay
				// safe to run even after type errors.
				String[] args43 = { currentParameter.GetName() };
				outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_010", args43, "lut");
				return null;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrConstantOperator operat)
				{
				if (currentParameter.GetType() == null) return null;
				Type parameterClazz = currentParameter.GetType().GetNativeClass();
				// The column named by the constant must match the parameter's native class
				// exactly, as on the input side.
				CheckDSColumn(operat.GetDSColumn(), parameterClazz);
				return null;
			}
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override Object ExploreOperator(IlrIntervalOperator operat)
				{
				String[] args44 = { currentParameter.GetName() };
				outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_010", args44, "lut");
				return null;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected internal void CheckDSColumn(String dsColumnName, Type parameterClazz){
				// Mirrors the input-side column check, with the same skip when there is no table
				// and the same exact-type rule.
				if(dsTable != null){
					if(dsColumnName == null){
						String[] args45 = { currentParameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_011", args45, "lut");
						return ;
					}
					IlrTableDataSourceModel_Constants.Column dsColumn = dsTable.GetColumn(dsColumnName);
					if(dsColumn == null){
						// Here the arguments are the column name, the table name and the parameter
						// name, in that order.
						String[] args46 = { dsColumnName, dsTable.GetName(), currentParameter.GetName() };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_012", args46, "lut");
						return ;
					}
					if (parameterClazz != dsColumn.GetType()){
						// A column without a type is reported as "NULL" instead of a type name.
						String found = (dsColumn.GetType() == null) ? "NULL" : dsColumn.GetType().FullName;
						String[] args47 = { currentParameter.GetName(), parameterClazz.FullName,
						found, dsColumnName };
						outer_IlrLutChecker.errorManager.AddError("ERROR_LUT_013", args47, "lut");
					}
				}
			}
		}
	}
}
