using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory{
	/// <remarks>
	/// <p>
	/// A class that wraps an <code>IlrFunctionFactory</code> for use as a task.
	/// </p>
	/// <p>
	/// Instances of this class are task factories.
	/// They maintain pointers to <code>IlrFunctionFactory</code>,
	/// which hold the body of the task.
	/// </p>
	/// <p>
	/// On creation of an instance of this class, an empty function
	/// body is installed. <code>SetFunction</code> replaces it.
	/// </p>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrFunctionTaskFactory : IlrTaskFactory{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionFactory function;

		/// <summary>
		/// Create a function task factory.
		/// </summary>
		/// <param name='reflect'>
		/// The reflection context where the factory is to be
		/// created.
		/// </param>
		/// <param name='name'>
		/// The name of the task.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionTaskFactory(
			IlrReflect reflect,
			string name)
			: this(reflect, null, name) {
		}

		/// <summary>
		/// Create a function task factory.
		/// </summary>
		/// <param name='reflect'>
		/// The reflection context where the factory is to be
		/// created.
		/// </param>
		/// <param name='pkg'>
		/// The package of the task.
		/// </param>
		/// <param name='name'>
		/// The name of the task.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionTaskFactory(IlrReflect reflect,
									  IlrPackageFactory pkg,
									  string name)
			: base(reflect, pkg, name) {
			// Every constructor path ends here, so a fresh task always holds a void, argument-free
			// body rather than null; HasEmptyBody then answers true because the body has no
			// statements.
			CreateEmptyBody();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CreateEmptyBody() {
			// The empty body takes an empty name, the task's package factory and the void return
			// type, so it meets the same shape SetFunction demands of a replacement.
			IlrFunctionFactory function = new IlrFunctionFactory("",
																 packageFactory,
																 reflect.VoidType());
			this.function = function;
		}

		/// <summary>
		/// Install a function into this task.
		/// </summary>
		/// <param name='function'>
		/// The function.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFunction(IlrFunctionFactory function) {
			string message;
			if (function == null) {
				message = IlrMessages
					.Format("messages.Task.52",
							"body",
							this.name);
				throw new System.ArgumentException(message);
			}
			IlrReflectClass returnType = function.GetReflectReturnType();
			int argumentCount = function.GetArgumentCount();
			// A task body must take no arguments and return void; a function failing either test
			// is rejected and the previous body stays installed.
			if (!returnType.Equals(reflect.VoidType()) ||
				(argumentCount != 0)) {
				message = IlrMessages
					.Format("messages.Task.51",
							"body",
							this.name);
				throw new System.ArgumentException(message);
			}
			// The function is stored as given, not copied, so later edits to it change this task's
			// body.
			this.function = function;
		}

		/// <summary>
		/// Yield the function.
		/// </summary>
		/// <returns>
		/// The function that <code>SetFunction</code>
		/// installed.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionFactory GetFunction() {
			return this.function;
		}

		/// <summary>
		/// Explore a function task factory.
		/// </summary>
		/// <param name='explorer'>
		/// The explorer that is doing the exploring.
		/// </param>
		/// <returns>
		/// The result, whatever that may be.
		/// </returns>
		/// <remarks>
		/// Equivalent to invoking 
		/// <code>ExploreTask(IlrFunctionTaskFactory)</code>
		/// on the explorer.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreTask(IlrFactoryExplorer explorer) {
			return explorer.ExploreTask(this);
		}

		/// <summary>
		/// Print the body of the task.
		/// </summary>
		/// <param name='writer'>
		/// The rule writer.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void PrintTaskBody(IlrRuleWriter writer) {
			writer.PrintTaskBody(this);
		}

		/// <summary>
		/// Test whether this task factory is interchangeable with
		/// another.
		/// </summary>
		/// <param name='task'>
		/// The other task.
		/// </param>
		/// <returns>
		/// <code>true</code> if and only if the tasks are
		/// interchangeable.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsInterchangeableWith(IlrTaskFactory task) {
			// Interchangeability depends only on the task kind; the bodies are not compared.
			return task is IlrFunctionTaskFactory;
		}

		/// <summary>
		/// Reset this instance to a blank condition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Reset() {
			// Unlike construction, Reset leaves the body null, not empty; GetFunction can then
			// return null, and HasEmptyBody and GetAllStatements test for null to cope with it.
			function = null;
		}

		/// <summary>
		/// Test whether this task has an empty body.
		/// </summary>
		/// <returns>
		/// True if the task has no instructions.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool HasEmptyBody() {
			return (function == null || function.GetStatementCount() == 0);
		}

		/// <summary>
		/// Yield a list of all the statement factories in the body
		/// of the task, and any subordinate statement factories.
		/// </summary>
		/// <returns>An array of statement factories, of
		/// length at least 0.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Collections.ArrayList GetAllStatements() {
			// Statements from the base class come first, followed by those of the body, if one is
			// installed.
			System.Collections.ArrayList stats
				= base.GetAllStatements();
			if (function != null) {
				stats.
					AddRange(function.GetStatementsAsList());
			}
			return stats;
		}
	}
}
