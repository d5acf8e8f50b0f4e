/*
 * Defines modifier flags as separate bits of an int, together with static helpers that test, set,
 * clear and print them. Because no two flags share a bit, any combination fits in one int through
 * bitwise OR. Each IsX test delegates to ExistsModifiers, each single-flag AddX to AddModifiers
 * and each RemoveX to RemoveModifiers, so those three methods hold all the bit logic. The
 * constants stay public but are hidden from editor completion by EditorBrowsable.
 */
using System.ComponentModel;
using System.Text;

namespace ILOG.CoreRuleEngine.Jit
{
    public abstract class SolbevanJITModifier {

        /// <summary>
        /// Each flag below is a single bit, so flags combine with | without overlapping; for
        /// example, PUBLIC | STATIC is 0x9.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ABSTRACT = 0x20;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FINAL = 0x10;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INTERFACE = 0x100;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NATIVE = 0x400;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PRIVATE = 0x2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PROTECTED = 0x4;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PUBLIC = 0x8;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int STATIC = 0x1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int STRICT = 0x800;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SYNCHRONIZED = 0x40;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SYNTHETIC = 0x400000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TRANSIENT = 0x1000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int VOLATILE = 0x2000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int BRIDGE = 0x200000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int EXTERN = 0x100000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INTERNAL = 0x80000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NEW = 0x40000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OVERRIDE = 0x8000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int READONLY = 0x20000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SEALED = 0x10000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int VIRTUAL = 0x4000;

        /// <summary>
        /// The protected internal constructor blocks instantiation from outside; callers use the
        /// static members.
        /// </summary>
        protected internal SolbevanJITModifier() {
        }

        /// <summary>
        /// True only when every bit of subset is present, so a subset of 0 always yields true.
        /// Example: with set 0x9, subset 0x9 gives true, while subset 0xC gives false because 0x4
        /// is missing.
        /// </summary>
        public static bool ContainsModifiers(int set, int subset) {
            return (set & subset) == subset;
        }

        /// <summary>
        /// True when at least one bit of subset is present, so a subset of 0 always yields false.
        /// Example: set 0x9 with subset 0xC gives true through the shared bit 0x8.
        /// </summary>
        public static bool ExistsModifiers(int set, int subset) {
            return (set & subset) != 0;
        }

        /// <summary>
        /// The single-flag tests use ExistsModifiers, which gives the same answer as
        /// ContainsModifiers for a one-bit mask.
        /// </summary>
        public static bool IsAbstract(int modifiers) {
            return ExistsModifiers(modifiers, ABSTRACT);
        }

        public static bool IsFinal(int modifiers) {
            return ExistsModifiers(modifiers, FINAL);
        }

        public static bool IsInterface(int modifiers) {
            return ExistsModifiers(modifiers, INTERFACE);
        }

        public static bool IsNative(int modifiers) {
            return ExistsModifiers(modifiers, NATIVE);
        }

        public static bool IsPrivate(int modifiers) {
            return ExistsModifiers(modifiers, PRIVATE);
        }

        public static bool IsProtected(int modifiers) {
            return ExistsModifiers(modifiers, PROTECTED);
        }

        public static bool IsPublic(int modifiers) {
            return ExistsModifiers(modifiers, PUBLIC);
        }

        public static bool IsStatic(int modifiers) {
            return ExistsModifiers(modifiers, STATIC);
        }

        public static bool IsStrict(int modifiers) {
            return ExistsModifiers(modifiers, STRICT);
        }

        public static bool IsSynchronized(int modifiers) {
            return ExistsModifiers(modifiers, SYNCHRONIZED);
        }

        public static bool IsSynthetic(int modifiers) {
            return ExistsModifiers(modifiers, SYNTHETIC);
        }

        public static bool IsTransient(int modifiers) {
            return ExistsModifiers(modifiers, TRANSIENT);
        }

        public static bool IsVolatile(int modifiers) {
            return ExistsModifiers(modifiers, VOLATILE);
        }

        public static bool IsExtern(int modifiers) {
            return ExistsModifiers(modifiers, EXTERN);
        }

        public static bool IsInternal(int modifiers) {
            return ExistsModifiers(modifiers, INTERNAL);
        }

        public static bool IsNew(int modifiers) {
            return ExistsModifiers(modifiers, NEW);
        }

        public static bool IsOverride(int modifiers) {
            return ExistsModifiers(modifiers, OVERRIDE);
        }

        public static bool IsReadonly(int modifiers) {
            return ExistsModifiers(modifiers, READONLY);
        }

        public static bool IsSealed(int modifiers) {
            return ExistsModifiers(modifiers, SEALED);
        }

        public static bool IsVirtual(int modifiers) {
            return ExistsModifiers(modifiers, VIRTUAL);
        }

        public static bool IsBridge(int modifiers) {
            return ExistsModifiers(modifiers, BRIDGE);
        }

        /// <summary>
        /// Adding is idempotent: OR-ing in a flag that is already present leaves the value
        /// unchanged, so 0x9 with PUBLIC added stays 0x9.
        /// </summary>
        public static int AddModifiers(int modifiers, int set) {
            return modifiers | set;
        }

        public static int AddAbstract(int modifiers) {
            return AddModifiers(modifiers, ABSTRACT);
        }

        public static int AddFinal(int modifiers) {
            return AddModifiers(modifiers, FINAL);
        }

        public static int AddInterface(int modifiers) {
            return AddModifiers(modifiers, INTERFACE);
        }

        public static int AddNative(int modifiers) {
            return AddModifiers(modifiers, NATIVE);
        }

        public static int AddPrivate(int modifiers) {
            return AddModifiers(modifiers, PRIVATE);
        }

        public static int AddProtected(int modifiers) {
            return AddModifiers(modifiers, PROTECTED);
        }

        public static int AddPublic(int modifiers) {
            return AddModifiers(modifiers, PUBLIC);
        }

        public static int AddStatic(int modifiers) {
            return AddModifiers(modifiers, STATIC);
        }

        public static int AddSynchronized(int modifiers) {
            return AddModifiers(modifiers, SYNCHRONIZED);
        }

        public static int AddSynthetic(int modifiers) {
            return AddModifiers(modifiers, SYNTHETIC);
        }

        public static int AddTransient(int modifiers) {
            return AddModifiers(modifiers, TRANSIENT);
        }

        public static int AddVolatile(int modifiers) {
            return AddModifiers(modifiers, VOLATILE);
        }

        public static int AddExtern(int modifiers) {
            return AddModifiers(modifiers, EXTERN);
        }

        public static int AddInternal(int modifiers) {
            return AddModifiers(modifiers, INTERNAL);
        }

        public static int AddNew(int modifiers) {
            return AddModifiers(modifiers, NEW);
        }

        public static int AddOverride(int modifiers) {
            return AddModifiers(modifiers, OVERRIDE);
        }

        public static int AddReadonly(int modifiers) {
            return AddModifiers(modifiers, READONLY);
        }

        public static int AddSealed(int modifiers) {
            return AddModifiers(modifiers, SEALED);
        }

        public static int AddVirtual(int modifiers) {
            return AddModifiers(modifiers, VIRTUAL);
        }

        /// <summary>
        /// Copies one visibility flag from visibility, checked in the order public, protected,
        /// private, internal. If visibility holds several, only the first match is added, so PUBLIC
        /// | PRIVATE adds only PUBLIC. All other bits of visibility are ignored, and with no
        /// visibility bit the modifiers come back unchanged.
        /// </summary>
        public static int AddVisibility(int modifiers, int visibility) {
            if (IsPublic(visibility)) {
                return AddPublic(modifiers);
            }
            if (IsProtected(visibility)) {
                return AddProtected(modifiers);
            }
            if (IsPrivate(visibility)) {
                return AddPrivate(modifiers);
            }
            if (IsInternal(visibility)) {
                return AddInternal(modifiers);
            }
            return modifiers;
        }

        public static int AddBridge(int modifiers) {
            return AddModifiers(modifiers, BRIDGE);
        }

        public static int RemoveAbstract(int modifiers) {
            return RemoveModifiers(modifiers, ABSTRACT);
        }

        public static int RemoveFinal(int modifiers) {
            return RemoveModifiers(modifiers, FINAL);
        }

        public static int RemoveInterface(int modifiers) {
            return RemoveModifiers(modifiers, INTERFACE);
        }

        public static int RemoveNative(int modifiers) {
            return RemoveModifiers(modifiers, NATIVE);
        }

        public static int RemovePrivate(int modifiers) {
            return RemoveModifiers(modifiers, PRIVATE);
        }

        public static int RemoveProtected(int modifiers) {
            return RemoveModifiers(modifiers, PROTECTED);
        }

        public static int RemovePublic(int modifiers) {
            return RemoveModifiers(modifiers, PUBLIC);
        }

        public static int RemoveStatic(int modifiers) {
            return RemoveModifiers(modifiers, STATIC);
        }

        public static int RemoveSynchronized(int modifiers) {
            return RemoveModifiers(modifiers, SYNCHRONIZED);
        }

        public static int RemoveSynthetic(int modifiers) {
            return RemoveModifiers(modifiers, SYNTHETIC);
        }

        public static int RemoveTransient(int modifiers) {
            return RemoveModifiers(modifiers, TRANSIENT);
        }

        public static int RemoveVolatile(int modifiers) {
            return RemoveModifiers(modifiers, VOLATILE);
        }

        public static int RemoveExtern(int modifiers) {
            return RemoveModifiers(modifiers, EXTERN);
        }

        public static int RemoveInternal(int modifiers) {
            return RemoveModifiers(modifiers, INTERNAL);
        }

        public static int RemoveNew(int modifiers) {
            return RemoveModifiers(modifiers, NEW);
        }

        public static int RemoveOverride(int modifiers) {
            return RemoveModifiers(modifiers, OVERRIDE);
        }

        public static int RemoveReadonly(int modifiers) {
            return RemoveModifiers(modifiers, READONLY);
        }

        public static int RemoveSealed(int modifiers) {
            return RemoveModifiers(modifiers, SEALED);
        }

        public static int RemoveVirtual(int modifiers) {
            return RemoveModifiers(modifiers, VIRTUAL);
        }

        /// <summary>
        /// Mirrors AddVisibility: it clears only the first visibility flag found in visibility,
        /// using the same public, protected, private, internal order.
        /// </summary>
        public static int RemoveVisibility(int modifiers, int visibility) {
            if (IsPublic(visibility)) {
                return RemovePublic(modifiers);
            }
            if (IsProtected(visibility)) {
                return RemoveProtected(modifiers);
            }
            if (IsPrivate(visibility)) {
                return RemovePrivate(modifiers);
            }
            if (IsInternal(visibility)) {
                return RemoveInternal(modifiers);
            }
            return modifiers;
        }

        public static int RemoveBridge(int modifiers) {
            return RemoveModifiers(modifiers, BRIDGE);
        }

        /// <summary>
        /// Zero returns an empty string at once. Otherwise names are appended in a fixed order,
        /// each followed by a space, so ToString(PUBLIC | STATIC) returns "public static " with a
        /// trailing space.
        /// </summary>
        public static string ToString(int modifiers) {
            if (modifiers == 0) {
                return "";
            }

            // Only abstract, private, protected, public, static and the flags from extern to
            // virtual produce text. Final, interface, native, strict, synchronized, synthetic,
            // transient, volatile and bridge print nothing, so a nonzero value holding only those
            // yields an empty string.
            StringBuilder buf = new StringBuilder();
            if (IsAbstract(modifiers)) {
                buf.Append("abstract ");
            }
            if (IsPrivate(modifiers)) {
                buf.Append("private ");
            }
            if (IsProtected(modifiers)) {
                buf.Append("protected ");
            }
            if (IsPublic(modifiers)) {
                buf.Append("public ");
            }
            if (IsStatic(modifiers)) {
                buf.Append("static ");
            }

            if (IsExtern(modifiers)) {
                buf.Append("extern ");
            }
            if (IsInternal(modifiers)) {
                buf.Append("internal ");
            }
            if (IsNew(modifiers)) {
                buf.Append("new ");
            }
            if (IsOverride(modifiers)) {
                buf.Append("override ");
            }
            if (IsReadonly(modifiers)) {
                buf.Append("readonly ");
            }
            if (IsSealed(modifiers)) {
                buf.Append("sealed ");
            }
            if (IsVirtual(modifiers)) {
                buf.Append("virtual ");
            }

            return buf.ToString();
        }

        /// <summary>
        /// Clears every bit of i0 from i with AND-NOT and leaves the other bits alone; for example,
        /// 0x9 with STATIC removed gives 0x8, and removing an absent flag changes nothing.
        /// </summary>
        public static int RemoveModifiers(int i, int i0) {
            return i & ~i0;
        }
    }
}
