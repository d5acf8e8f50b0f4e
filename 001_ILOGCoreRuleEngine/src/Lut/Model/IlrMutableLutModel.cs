/*
 * Extends the look-up table model with setters for name, package, data source and properties, and
 * with editing of ordered input and output parameter lists. Parameters are made by CreateParameter
 * from a name, a type and an operator, then placed by appending or by inserting at an index;
 * removal goes by index and reports the outcome as a bool. Properties can be edited through the
 * returned mutable map or replaced by passing a map to SetProperties.
 */
namespace ILOG.CoreRuleEngine.Lut.Model {
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Base;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Datasource;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableLutModel : IlrLutModel {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetName(string name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPackageName(string packageName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDataSource(IlrDataSource dataSource);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDataSourceElementId(string id);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableStringMap GetMutableProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableLutModel_Constants.MutableParameter CreateParameter(string name, IlrType type, IlrLutOperator operat);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddInputParameter(IlrLutModel_Constants.Parameter ip);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void InsertInputParameter(IlrLutModel_Constants.Parameter ip, int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveInputParameter(int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddOutputParameter(IlrLutModel_Constants.Parameter ip);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void InsertOutputParameter(IlrLutModel_Constants.Parameter ip, int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveOutputParameter(int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetProperties(IlrMutableStringMap prop);
    }
}
