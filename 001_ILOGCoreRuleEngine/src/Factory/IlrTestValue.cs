namespace ILOG.CoreRuleEngine.Factory
{
    using System.ComponentModel;

    /// <summary> A <code>Value</code> whose computed value is a #boolean that comes
	/// from an IlrTest.</summary>

	/// <seealso cref="IlrTest"></seealso>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrTestValue : IlrValue
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrTest test;

		/// <summary>Builds a new <code>IlrTestValue</code>.</summary>
		/// <param name="reflect">Reflection manager.</param>
		///
		/// <param name="test">The test attached to this value.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTestValue(IlrReflect reflect, IlrTest test)
            : base(reflect)
		{
			this.test = test;
		}

		/// <summary>Builds a new <code>IlrTestValue</code> without a reflection
		/// manager.</summary>
		///
		/// <param name="test">The test attached to this value.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTestValue(IlrTest test)
            : base(null)
		{
			this.test = test;
		}

		/// <summary>Gets the test associated with this <code>IlrTestValue</code>.</summary>
		///
		/// <returns>The test of the value.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTest GetTest()
		{
			return test;
		}

		/// <returns>The custom type of the test if any, otherwise the boolean type.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			// A custom type on the test takes precedence; otherwise the value is typed as boolean.
			// The test must not be null.
			IlrReflectClass type = test.GetCustomReflectType();
			if (type != null)
				return type;
			return reflect.BooleanType();
		}

        /// <summary>Calls <code>ExploreValue()</code> method of an
        /// <code>IlrFactoryExplorer</code> to explore a node.</summary>
        /// <param name="explorer">The explorer.</param>
        /// <returns>The result returned by the
        /// <code>IlrFactoryExplorer</code>.</returns>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
	}
}
