/*
 * Defines four fixed, named Applicable instances that report how one class applies to another,
 * each identified by its display name.
 */
namespace ILOG.CoreRuleEngine.Factory
{
	using System;
	using System.ComponentModel;
    using System.IO;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrReflectClass_Constants
	{
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Applicable
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private const int COUNT = 4;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private static Applicable[] VALUES = new Applicable[COUNT];
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Applicable NOT_APPLICABLE = VALUES[0] = new Applicable("not applicable");
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Applicable APPLICABLE = VALUES[1] = new Applicable("applicable");
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Applicable BOXING = VALUES[2] = new Applicable("boxing");
            [EditorBrowsable(EditorBrowsableState.Never)]
			public static readonly Applicable UNBOXING = VALUES[3] = new Applicable("unboxing");
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly System.String name;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Applicable(System.String name_0)
			{
				name = name_0;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override System.String ToString()
			{
				return name;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public Object ReadResolve()
			{
				for (System.Int32 i = 0; i < COUNT; i++)
				{
					if (name.Equals(VALUES[i].name))
					{
						return VALUES[i];
					}
				}
				throw new System.IO.IOException("Cannot canonicalize IlrReflectClass.Applicable " + this);
			}
		}
	}
}
