/*
 * Builds one set of shared expression nodes for a given reflection context: the null, true, false
 * and zero constants, the standard input, output and error streams, and the four priority levels.
 * Each node is an instance readonly field, so two factories built over different reflect objects
 * hold separate nodes. The internal constructor first allocates every node and then initializes
 * each one against reflect.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <preliminary/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public sealed class IlrFactory
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrConstantValue NULL;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrConstantValue TRUE;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrConstantValue FALSE;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrConstantValue ZERO;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue SYSTEM_IN;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue SYSTEM_OUT;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue SYSTEM_ERR;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue maximum;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue high;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue low;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrStaticFieldValue minimum;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly IlrInstanceValue INSTANCE_VALUE;

		/// <summary>
		/// Reads the boolean and int types, the platform, the I/O facility class and the priority
		/// class from reflect, so a null reflect throws at its first call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrFactory(IlrReflect reflect) {
			INSTANCE_VALUE = new IlrInstanceValue(null);
            minimum = new IlrStaticFieldValue();
            low = new IlrStaticFieldValue();
            high = new IlrStaticFieldValue();
            maximum = new IlrStaticFieldValue();
            SYSTEM_ERR = new IlrStaticFieldValue();
            SYSTEM_OUT = new IlrStaticFieldValue();
            SYSTEM_IN = new IlrStaticFieldValue();
            ZERO = new IlrConstantValue();
            FALSE = new IlrConstantValue();
            TRUE = new IlrConstantValue();
            NULL = new IlrConstantValue();
			// The platform sets the casing of the stream member names: Java uses in, out and err,
			// and any other platform uses In, Out and Error.
			bool isJava = reflect.GetPlatform() == IlrObjectModel_Constants.Platform.JAVA;
			IlrReflectClass boolType = reflect.BooleanType();
			// NULL gets neither a type nor a value, while TRUE, FALSE and ZERO each pair a
			// reflected type with a boxed literal.
			NULL.Init(reflect, null, null);
			TRUE.Init(reflect, boolType, true);
			FALSE.Init(reflect, boolType, false);
			ZERO.Init(reflect, reflect.IntType(), 0);
			// INSTANCE_VALUE was built with a null argument, so its reflect link is set directly
			// here and not through an Init call.
			INSTANCE_VALUE.reflect = reflect;
			IlrReflectClass refClass = reflect.IoFacilityClass();
			if (isJava) {
				SYSTEM_IN.Init(refClass, "in");
				SYSTEM_OUT.Init(refClass, "out");
				SYSTEM_ERR.Init(refClass, "err");
			} else {
				SYSTEM_IN.Init(refClass, "In");
				SYSTEM_OUT.Init(refClass, "Out");
				SYSTEM_ERR.Init(refClass, "Error");
			}
			// All four priority nodes name static members of the same priority class, using these
			// lowercase names on every platform.
			IlrReflectClass enumClass = reflect.PriorityClass();
			maximum.Init(enumClass, "maximum");
			high.Init(enumClass, "high");
			low.Init(enumClass, "low");
			minimum.Init(enumClass, "minimum");
		}

	}
}
