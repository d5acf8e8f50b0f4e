/*
 * Represents a wildcard type named "?" with upper and lower bound arrays. A new wildcard starts
 * with the model's object class as its single upper bound and no lower bounds, and the setters can
 * replace either array. It has no native class and no enclosing namespace, and Detach does
 * nothing. Equality compares both bound arrays. The hash comes from the first lower bound if there
 * is one, otherwise from the first upper bound.
 */
using System;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Implementation of the interface <see cref="ILOG.CoreRuleEngine.Bom.IlrWildcardType">IlrWildcardType</see>.</summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDynamicWildcardType : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicType, ILOG.CoreRuleEngine.Bom.IlrWildcardType
	{
		/// <summary>
		/// Holds the caller's array as given. It starts as a one-element array containing the
		/// object class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrType[] upperBounds;

		/// <summary>
		/// Null until SetLowerBounds is called; a null or empty array counts as no lower bound when
		/// hashing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrType[] lowerBounds;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicWildcardType(ILOG.CoreRuleEngine.Bom.IlrObjectModel model) : base(model, "?")
		{
			this.upperBounds = new ILOG.CoreRuleEngine.Bom.IlrType[] {model.GetObjectClass()};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsWildcardType()
		{
			return true;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrNamespace GetEnclosingNamespace()
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Type GetNativeClass()
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Detach()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType[] GetUpperBounds()
		{
			return this.upperBounds;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetUpperBounds(ILOG.CoreRuleEngine.Bom.IlrType[] bounds)
		{
			this.upperBounds = bounds;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType[] GetLowerBounds()
		{
			return this.lowerBounds;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetLowerBounds(ILOG.CoreRuleEngine.Bom.IlrType[] bounds)
		{
			this.lowerBounds = bounds;
		}

		/// <summary>
		/// Negating the lower-bound hash makes a wildcard bounded below by a type usually hash
		/// differently from one bounded above by the same type. Example: a lower bound whose hash
		/// is 42 gives -42, an upper bound alone with hash 42 gives 42, and null or empty arrays on
		/// both sides give 0.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			if (lowerBounds != null && lowerBounds.Length != 0)
			{
				return -lowerBounds[0].GetHashCode();
			}
			if (upperBounds != null && upperBounds.Length != 0)
			{
				return upperBounds[0].GetHashCode();
			}
			return 0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Equals(object obj)
		{
			// Any IlrWildcardType implementation can compare equal, not only this class.
			if (obj is ILOG.CoreRuleEngine.Bom.IlrWildcardType)
			{
				ILOG.CoreRuleEngine.Bom.IlrWildcardType wt = (ILOG.CoreRuleEngine.Bom.IlrWildcardType)obj;
				// Bounds are compared element by element, so two wildcards are equal when their
				// bound arrays hold equal types in the same order or both have null bounds.
				return ILOG.CoreRuleEngine.Util.IlrUtils.Equals(upperBounds, wt.GetUpperBounds()) && ILOG.CoreRuleEngine.Util.IlrUtils.Equals(lowerBounds, wt.GetLowerBounds());
			}
			return false;
		}
	}
}
