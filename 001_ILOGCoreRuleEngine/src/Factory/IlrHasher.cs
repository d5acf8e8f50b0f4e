using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>An implementation of the hasher.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public sealed class IlrHasher
	{
		/// <summary>
		/// The default is used both as the initial size and as the reference value in
		/// HasDefaultProperties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DEFAULT_SIZE = 31;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrVariable formalVariable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue hashingExpr;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool accurate;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool constant;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ordered;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int size;

		/// <summary>Create a hasher.</summary>
		/// <param name="formalVariable">The 'this' variable for the hasher.</param>
		/// <param name="hashingExpr">A value access that evaluate a non-constant integer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHasher(IlrVariable formalVariable, IlrValue hashingExpr)
		{
			// All three flags start false and the size starts at the default, so a freshly built
			// hasher reports HasDefaultProperties as true.
			size = DEFAULT_SIZE;
			ordered = false;
			constant = false;
			accurate = false;
			this.formalVariable = formalVariable;
			this.hashingExpr = hashingExpr;
		}

		/// <summary>Set the "accurate" property to the specified value.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAccurate(bool accurate)
		{
			this.accurate = accurate;
		}

		/// <summary>Set the "constant" property to the specified value.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetConstant(bool constant)
		{
			this.constant = constant;
		}

		/// <summary>Set the "ordered" property to the specified value.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetOrdered(bool ordered)
		{
			this.ordered = ordered;
		}

		/// <summary>Return a unique identifier for the hasher.</summary>
		/// <returns>An identifier built from the type of the formal variable.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetIdentifier()
		{
			// For example, a formal variable of type a.B gives "hasher(a.B)". Two hashers over the
			// same type get the same identifier whatever their expression or flags.
			return new System.Text.StringBuilder("hasher").Append('(')
				.Append(formalVariable.type.GetFullyQualifiedName()).Append(')').
				ToString();
		}

		/// <summary>Return whether the hasher is accurate.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsAccurate()
		{
			return accurate;
		}

		/// <summary>
		/// Return whether the hasher always yields the same value for a given 
		/// object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsConstant()
		{
			return constant;
		}

		/// <summary>Return whether the hasher guarantees to yield relative order.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsOrdered()
		{
			return ordered;
		}

		/// <summary>Set the initial hash table size.</summary>
		/// <param name="size">Size argument for HashTable constructor.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSize(int size)
		{
			// The size is stored unchecked; zero or a negative value is accepted here.
			this.size = size;
		}

		/// <summary>Return the initial hash table size.</summary>
		/// <returns>The size argument.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetSize()
		{
			return size;
		}

		/// <summary>Return the formal variable used to evaluate the hashing expression.</summary>
		/// <returns>The formal variable used to evaluate the hashing expression.</returns>
		/// <remarks>
		/// <p>
		/// The type of this variable corresponds to the domain of the hasher. 
		/// </p>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrVariable GetFormalVariable()
		{
			return formalVariable;
		}

		/// <summary>Yield the value access that evaluates to a hashing code in the domain.</summary>
		/// <returns>An integer valued expression contingent on the value of the formal variable.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetHashingExpression()
		{
			return hashingExpr;
		}

		/// <summary>Test whether all parameters for the hasher are the default value.</summary>
		/// <returns>True iff the parameters are all default.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasDefaultProperties()
		{
			// True only when every property is at its constructor default; any setter call with a
			// non-default value makes it false.
			return size == DEFAULT_SIZE && !constant && !accurate && !ordered;
		}
	}
}
