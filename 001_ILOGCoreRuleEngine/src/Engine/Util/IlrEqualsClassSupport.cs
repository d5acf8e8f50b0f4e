using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Util
{
	/// <summary> Class support using basic 'equals'. This is slightly faster than the
	/// default support.
	/// *
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrEqualsClassSupport:IlrClassSupport
	{
		/// <summary> Get default instance.
		/// This instance is not thread safe.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrEqualsClassSupport DEFAULT = new IlrEqualsClassSupport();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrEqualsClassSupport():base()
		{
		}

        /// <summary> {@inheritDoc} 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsDefault()
        {
            // Reports that this support is not the default one, even though DEFAULT is an instance
            // of it.
            return false;
        }

        /// <summary> {@inheritDoc} 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SameObject(System.Object object1, System.Object object2)
        {
            // Identity is decided by Equals on the first argument, so a null object1 throws rather
            // than comparing.
            return (object1.Equals(object2));
        }
	}
}
