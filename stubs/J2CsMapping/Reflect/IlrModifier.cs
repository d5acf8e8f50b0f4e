// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// The modifiers of a type or member as an int bit mask (java.lang.reflect.Modifier). The bits
	/// are those of the JIT's modifier masks, so one mask serves both.
	/// </summary>
	public class IlrModifier
	{
		private const int STATIC = 0x1;
		private const int PRIVATE = 0x2;
		private const int PROTECTED = 0x4;
		private const int PUBLIC = 0x8;
		private const int FINAL = 0x10;
		private const int ABSTRACT = 0x20;
		private const int SYNCHRONIZED = 0x40;
		private const int INTERFACE = 0x100;
		private const int NATIVE = 0x400;
		private const int TRANSIENT = 0x1000;
		private const int VIRTUAL = 0x4000;
		private const int SEALED = 0x10000;
		private const int READONLY = 0x20000;
		private const int INTERNAL = 0x80000;
		private const int CONST = 0x800000;

		private readonly int modifiers;

		public IlrModifier(MemberInfo member)
		{
			Type type = member as Type;
			FieldInfo field = member as FieldInfo;
			MethodBase method = member as MethodBase;
			if (type != null)
			{
				if (type.IsPublic || type.IsNestedPublic) modifiers |= PUBLIC;
				else if (type.IsNestedPrivate) modifiers |= PRIVATE;
				else if (type.IsNestedFamily) modifiers |= PROTECTED;
				else if (type.IsNestedFamORAssem) modifiers |= PROTECTED | INTERNAL;
				else modifiers |= INTERNAL;
				if (type.IsInterface) modifiers |= INTERFACE | ABSTRACT;
				else if (type.IsAbstract && type.IsSealed) modifiers |= STATIC;
				else if (type.IsAbstract) modifiers |= ABSTRACT;
				else if (type.IsSealed) modifiers |= FINAL | SEALED;
			}
			else if (field != null)
			{
				modifiers |= Access(field.IsPublic, field.IsPrivate, field.IsFamily, field.IsAssembly, field.IsFamilyOrAssembly);
				if (field.IsStatic) modifiers |= STATIC;
				if (field.IsInitOnly) modifiers |= FINAL | READONLY;
				if (field.IsLiteral) modifiers |= CONST | STATIC | FINAL;
				if (field.IsNotSerialized) modifiers |= TRANSIENT;
			}
			else if (method != null)
			{
				modifiers |= Access(method.IsPublic, method.IsPrivate, method.IsFamily, method.IsAssembly, method.IsFamilyOrAssembly);
				if (method.IsStatic) modifiers |= STATIC;
				if (method.IsAbstract) modifiers |= ABSTRACT;
				if (method.IsVirtual && !method.IsFinal) modifiers |= VIRTUAL;
				if (method.IsFinal) modifiers |= FINAL | SEALED;
				MethodImplAttributes impl = method.GetMethodImplementationFlags();
				if ((impl & MethodImplAttributes.Synchronized) != 0) modifiers |= SYNCHRONIZED;
				if ((method.Attributes & MethodAttributes.PinvokeImpl) != 0 || (impl & MethodImplAttributes.InternalCall) != 0) modifiers |= NATIVE;
			}
		}

		private static int Access(bool isPublic, bool isPrivate, bool isFamily, bool isAssembly, bool isFamilyOrAssembly)
		{
			if (isPublic) return PUBLIC;
			if (isPrivate) return PRIVATE;
			if (isFamily) return PROTECTED;
			if (isFamilyOrAssembly) return PROTECTED | INTERNAL;
			return isAssembly ? INTERNAL : 0;
		}

		public int GetModifiers()
		{
			return modifiers;
		}

		public static bool IsPublic(int mod) { return (mod & PUBLIC) != 0; }
		public static bool IsPrivate(int mod) { return (mod & PRIVATE) != 0; }
		public static bool IsProtected(int mod) { return (mod & PROTECTED) != 0; }
		public static bool IsStatic(int mod) { return (mod & STATIC) != 0; }
		public static bool IsFinal(int mod) { return (mod & FINAL) != 0; }
		public static bool IsAbstract(int mod) { return (mod & ABSTRACT) != 0; }
		public static bool IsSynchronized(int mod) { return (mod & SYNCHRONIZED) != 0; }
		public static bool IsTransient(int mod) { return (mod & TRANSIENT) != 0; }
		public static bool IsConst(int mod) { return (mod & CONST) != 0; }
	}
}
