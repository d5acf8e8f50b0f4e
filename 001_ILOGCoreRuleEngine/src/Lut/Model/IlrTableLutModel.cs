/*
 * Holds an editable lookup-table model: a name and package, a table name inside a table data
 * source, a property map, and ordered lists of input and output parameters. It is filled either
 * through the constructors or through the setters, and parameters are then added, inserted or
 * removed by position. The read methods build arrays, type arrays and a signature string from
 * those lists, keeping list order. Parameters from CreateParameter are instances of a private
 * nested class that only stores a name, a type and an operator.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;

using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Datasource;
using ILOG.CoreRuleEngine.Base;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTableLutModel : IlrMutableLutModel
	{
		/// <summary>
		/// Default package name, set by both non-delegating constructors and put in place of null
		/// by SetPackageName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const string ROOT_PACKAGE = "";
		[EditorBrowsable(EditorBrowsableState.Never)]
		private String name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private String packageName;
		/// <summary>
		/// Table name within the data source. The DataSourceTableName and DataSourceElementId
		/// accessors both read and write this one field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private String dsTable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTableDataSource dataSource;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrMutableStringMap properties;
		/// <summary>
		/// Ordered Parameter entries. Their order fixes the order of GetInputTypes and of the
		/// argument list in GetSignature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList inputParameters = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList outputParameters = null;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableLutModel()
		{
			outputParameters = new ArrayList();
			inputParameters = new ArrayList();
			properties = new IlrMutableStringMap();
			packageName = ROOT_PACKAGE;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableLutModel(String name_0,
								String packageName_1,
								String dsTable_2,
								IlrTableDataSource dataSource_3)
		{
			outputParameters = new ArrayList();
			inputParameters = new ArrayList();
			properties = new IlrMutableStringMap();
			packageName = ROOT_PACKAGE;
			this.name = name_0;
			// Stored as given, so a null here replaces the default set a few lines above and stays
			// null, unlike a null passed to SetPackageName.
			this.packageName = packageName_1;
			this.dsTable = dsTable_2;
			this.dataSource = dataSource_3;
		}

		/// <summary>
		/// Passes a null package to the full constructor, so the package name ends up null rather
		/// than the default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableLutModel(String name_0,
								String dsTable_1,
								IlrTableDataSource dataSource_2) : this(name_0, null, dsTable_1, dataSource_2)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTableDataSource GetTableDataSource()
		{
			return dataSource;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public String GetDataSourceTableName()
		{
			return dsTable;
		}

		/// <summary>
		/// Returns the same field as GetDataSourceTableName.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual String GetDataSourceElementId()
		{
			return dsTable;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual String GetName()
		{
			return name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetPackageName(String packageName_0)
		{
			packageName = packageName_0 == null ? ROOT_PACKAGE : packageName_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual String GetPackageName()
		{
			return packageName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual String GetFullyQualifiedName()
		{
			// A null or zero-length package gives the bare name. For example, package "a.b" with
			// name "T" gives "a.b.T".
			if (packageName == null || packageName.Length == 0) return name;
			return packageName + '.' + name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual String GetSignature()
		{
			// Builds package, dot, name, then the input types' qualified names in parentheses,
			// separated by commas. For example, package "p", name "T" and two inputs whose types
			// print as "int" and "string" give "p.T(int,string)". Output parameters are not
			// included. A null name is skipped, so package "p" with no name and no inputs gives
			// "p.()".
			StringBuilder strBuf = new StringBuilder();
			if (packageName != null && packageName.Length > 0) strBuf.Append(packageName).Append('.');
			if (name != null) strBuf.Append(name);
			strBuf.Append('(');
			int nInputs = inputParameters.Count;
			for (int pind = 0; pind < nInputs; pind++)
			{
				IlrLutModel_Constants.Parameter ip = (IlrLutModel_Constants.Parameter)inputParameters[pind];
				if (pind > 0) strBuf.Append(',');
				// GetType here is the parameter's own method, which returns an IlrType, not
				// Object.GetType.
				strBuf.Append(ip.GetType().GetFullyQualifiedName());
			}
			strBuf.Append(')');
			return strBuf.ToString();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrDataSource GetDataSource()
		{
			return dataSource;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel_Constants.Parameter[] GetInputParameters()
		{
			// The array is sized to the current count, so an empty list yields a zero-length
			// array.
			IlrLutModel_Constants.Parameter[] res = new IlrLutModel_Constants.Parameter[inputParameters.Count];
			return ((IlrLutModel_Constants.Parameter[])(Collections.ToArray(inputParameters, res)));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrLutModel_Constants.Parameter[] GetOutputParameters()
		{
			IlrLutModel_Constants.Parameter[] res = new IlrLutModel_Constants.Parameter[outputParameters.Count];
			return ((IlrLutModel_Constants.Parameter[])(Collections.ToArray(outputParameters, res)));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrType[] GetInputTypes()
		{
			// Index i of the result is the type of the input parameter at index i, so it lines up
			// with GetInputParameters.
			int nInputs = inputParameters.Count;
			IlrType[] ret = new IlrType[nInputs];
			for (int pind = 0; pind < nInputs; pind++)
			{
				IlrLutModel_Constants.Parameter ip = (IlrLutModel_Constants.Parameter)inputParameters[pind];
				ret[pind] = ip.GetType();
			}
			return ret;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrType[] GetOutputTypes()
		{
			int nOutputs = outputParameters.Count;
			IlrType[] ret = new IlrType[nOutputs];
			for (int pind = 0; pind < nOutputs; pind++)
			{
				IlrLutModel_Constants.Parameter op = (IlrLutModel_Constants.Parameter)outputParameters[pind];
				ret[pind] = op.GetType();
			}
			return ret;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AddInputParameter(IlrLutModel_Constants.Parameter ip)
		{
			// Appends at the end with no duplicate check, so the same parameter can appear twice.
			inputParameters.Add(ip);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void AddOutputParameter(IlrLutModel_Constants.Parameter ip)
		{
			outputParameters.Add(ip);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrMutableLutModel_Constants.MutableParameter CreateParameter(String name_0,
																			IlrType type,
																			IlrLutOperator operat)
		{
			// Only builds the parameter. It joins neither list until it is passed to an Add or
			// Insert method.
			return new DefaultParameter(name_0, type, operat);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void InsertInputParameter(IlrLutModel_Constants.Parameter ip, int index)
		{
			// ArrayList.Insert accepts 0 through Count. Count appends, and any other value throws
			// ArgumentOutOfRangeException.
			inputParameters.Insert(index, ip);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void InsertOutputParameter(IlrLutModel_Constants.Parameter ip, int index)
		{
			outputParameters.Insert(index, ip);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool RemoveInputParameter(int index)
		{
			// The result is whether Collections.RemoveAt returned a non-null value.
			return Collections.RemoveAt(inputParameters, index) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool RemoveOutputParameter(int index)
		{
			return Collections.RemoveAt(outputParameters, index) != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetTableDataSource(IlrTableDataSource dataSource_0)
		{
			this.dataSource = dataSource_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetDataSource(IlrDataSource dataSource_0)
		{
			// Only table data sources are accepted. Any other type, and null (which fails the is
			// test), throws ArgumentException, whereas SetTableDataSource stores null without
			// complaint.
			if (dataSource_0 is IlrTableDataSource)
				dataSource = (IlrTableDataSource)dataSource_0;
			else
				throw new System.ArgumentException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDataSourceTableName(String name_0)
		{
			this.dsTable = name_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetDataSourceElementId(String name_0)
		{
			// Writes the same field as SetDataSourceTableName.
			this.dsTable = name_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetName(String name_0)
		{
			this.name = name_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetProperties(IlrMutableStringMap properties_0)
		{
			// Stores the given map reference. GetMutableProperties and GetProperties both return
			// this same object, so an edit made through either one shows up in the other.
			this.properties = properties_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrMutableStringMap GetMutableProperties()
		{
			return properties;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrStringMap GetProperties()
		{
			return properties;
		}

		/// <summary>
		/// Plain holder for a parameter's name, type and operator. Its setters overwrite fields
		/// without checks, and its GetType returns the stored IlrType, hiding Object.GetType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private sealed class DefaultParameter : IlrMutableLutModel_Constants.MutableParameter, IlrLutModel_Constants.Parameter
        {
			[EditorBrowsable(EditorBrowsableState.Never)]
			private String name;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrType type;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrLutOperator operat;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public DefaultParameter(String name_0, IlrType type_1, IlrLutOperator operat)
			{
				this.name = name_0;
				this.type = type_1;
				this.operat = operat;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetName(String name_0)
			{
				this.name = name_0;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetOperator(IlrLutOperator operat)
			{
				this.operat = operat;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void SetType(IlrType type_0)
			{
				this.type = type_0;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public String GetName()
			{
				return name;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrLutOperator GetOperator()
			{
				return operat;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrType GetType()
			{
				return type;
			}
		}
    }
}
