/*
 * Groups the callback interfaces a class driver exposes: instance testing, construction from
 * arguments, invocation, reading and writing a value, and checking for unknown values. Class
 * memories use ClassTester to decide which objects belong to a class.
 */
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory 
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrClassDriver_Constants
	{
		/// <summary>
		/// IlrClassMem calls IsInstance on each object before storing or forwarding it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface ClassTester 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		bool IsInstance(object obj0);
    }

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Constructor 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		object NewInstance(object[] arguments);
    }

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Invoker 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		object Invoke(object obj0, object[] arguments);
    }

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Reader 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		object Get(object obj0);
    }

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface UnknownChecker 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		bool IsUnknown(object obj0);
    }

    /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public interface Writer 
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
		void Set(object obj0, object value_ren);
    }

		public IlrClassDriver_Constants()
		{
		}
	}
}
