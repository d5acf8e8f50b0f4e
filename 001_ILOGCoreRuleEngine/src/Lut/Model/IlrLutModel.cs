/*
 * Declares the accessors of a lookup-table model: its simple, package and fully qualified names,
 * its string properties, the data source and element id it reads from, and its input and output
 * parameters with their types and signature. Each parameter, as defined in
 * IlrLutModel_Constants.Parameter, exposes a name, a type and an operator.
 */
namespace ILOG.CoreRuleEngine.Lut.Model {
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Base;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Datasource;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrLutModel {
        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetPackageName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetFullyQualifiedName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrStringMap GetProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDataSource GetDataSource();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetDataSourceElementId();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel_Constants.Parameter[] GetInputParameters();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutModel_Constants.Parameter[] GetOutputParameters();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType[] GetInputTypes();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType[] GetOutputTypes();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetSignature();
    }
}
