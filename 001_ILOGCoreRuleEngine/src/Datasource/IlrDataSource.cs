/*
 * Declares four hidden interfaces for named data sources and for pools that hold them. A source
 * exposes connect and disconnect calls, a null-value pair and a Check that returns an IlrWarning
 * array. Its mutable form adds renaming and synchronizing. A pool maps sources to
 * IlrDataSourcePool_Constants.Key values and back, and can also look a source up by name. Its
 * mutable form adds declaring, removing and resetting.
 */
using ILOG.CoreRuleEngine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Datasource
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrDataSource
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetName();

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ConnectDevice();

		/// <summary>
		/// An overload of ConnectDevice that takes a password string; the other overload takes no
		/// arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ConnectDevice(string password);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void DisconnectDevice();

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsConnected();

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsQuerySupported();

		/// <summary>
		/// Paired with IsNullValue below, which takes an object and returns a bool.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		object GetNullValue();

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsNullValue(object nullvalue);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrWarning[] Check();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrMutableDataSource : IlrDataSource
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void SetName(string name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void SynchronizeDevice();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrDataSourcePool
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSourcePool_Constants.Key GetDataSourceKey(IlrDataSource dataSource);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSource GetDataSource(IlrDataSourcePool_Constants.Key key);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSource GetDataSource(string dsName);

		/// <summary>
		/// Takes the same Key type as GetDataSource and returns the same IlrDataSource type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSource CreateDataSourceProxy(IlrDataSourcePool_Constants.Key key);

		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSource[] GetDataSources();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrMutableDataSourcePool : IlrDataSourcePool
	{
		/// <summary>
		/// Returns the Key type that GetDataSourceKey in the base pool also returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrDataSourcePool_Constants.Key DeclareDataSource(IlrDataSource dataSource);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void RemoveDataSource(IlrDataSource dataSource);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Reset();
	}
}
