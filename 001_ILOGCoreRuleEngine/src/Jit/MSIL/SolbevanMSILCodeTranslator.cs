/*
 * Translates a method or constructor body, given as a linked chain of JIT code nodes, into MSIL
 * through a System.Reflection.Emit ILGenerator. TranslateCode first resets the per-method state:
 * the local indexer, the target-to-label map, the generator and the coder's class factory. It then
 * registers the parameters, asks the coder for the node chain and visits the nodes in order, and
 * each Visit overload writes the IL for one kind of node. Branch visits and Target visits meet
 * through the shared targetToLabel map, so each target gets exactly one label whichever of them is
 * reached first. Types that GetNativeType cannot resolve are taken from the module builder's type
 * builders, and the New and DupAt visits also translate the nodes after them and relink the chain
 * so the main loop skips those nodes. SetCurrentType has to run before TranslateCode, because the
 * local indexer is built from currentTypeBuilder.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    using System;
    using System.Reflection;
    using Code = ILOG.CoreRuleEngine.Jit.Code;
    using Coding = ILOG.CoreRuleEngine.Jit.Coding;
    using Emit = System.Reflection.Emit;
	
    /// <summary>
    /// Acts both as a type translator, through the inherited TranslateType, and as the visitor that
    /// the code nodes call back through Accept. One instance can translate several bodies in turn,
    /// because TranslateCode replaces the generator and the indexer and clears the label map each
    /// time. The autoReturn flag and the module builder stay fixed for the life of the instance.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class SolbevanMSILCodeTranslator : SolbevanMSILTypeTranslator, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor 
    {
        /// <summary>
        /// Source of the type builders for types declared in the module being built. Each lookup
        /// falls back to it when GetNativeType returns null, and it is also handed to the local
        /// indexer and to SolbevanMSILMethodTranslator.GetType when this class declares scratch
        /// locals.
        /// </summary>
        private SolbevanMSILModuleBuilder moduleBuilder;
        
        #region Fields
        /// <summary>
        /// Reflection helper over JIT types. It is shared with the coder and is consulted for
        /// runtime subtype tests in the Cast and Throw visits and for the integer-type test in the
        /// Incr visit.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITReflect jitReflect;
        /// <summary>
        /// Turns a factory body into the linked chain of code nodes that TranslateCode walks. Its
        /// class factory is reset to the declaring class of each translated factory before Code is
        /// called.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Coding.SolbevanJITCoder coder;
        /// <summary>
        /// Generator of the body being translated right now. It is reassigned at the start of each
        /// TranslateCode call, and every emitting visit writes into it, so a visit run outside
        /// TranslateCode would write into the previous body's generator.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Emit.ILGenerator mv;
        /// <summary>
        /// Maps JIT locals and parameters to the IL indices used by the load, store and increment
        /// visits, and tracks the local scopes. A new indexer is built for each body, so indices
        /// never carry over from one method to the next.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanMSILLocalVariableIndexer localVarIndexer;
        /// <summary>
        /// One Reflection.Emit label per branch target, created on first use by either a branch or
        /// the target itself. It is cleared per body because labels belong to a single ILGenerator
        /// and cannot be marked or used in another.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IDictionary<Code.SolbevanJITTarget, Emit.Label> targetToLabel;
        /// <summary>
        /// True while translating a method named "&lt;clinit&gt;". Only method factories assign it,
        /// and it forces a trailing ret the same way autoReturn does.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool isClinit;
        /// <summary>
        /// When true, a body whose last visited node is not a Return node gets a ret appended by
        /// TranslateCode.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool autoReturn;
        #endregion Fields

        #region Methods

		/// <summary>
		/// Type builder of the class whose members are being translated. It is read only when
		/// TranslateCode builds the local indexer, so SetCurrentType must be called before
		/// TranslateCode.
		/// </summary>
		private SolbevanMSILTypeBuilder currentTypeBuilder;

        /// <summary>
        /// Only stores the shared collaborators and creates the coder over the same reflection
        /// helper. The generator, the indexer and the per-method flags stay unset until
        /// TranslateCode runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal SolbevanMSILCodeTranslator(SolbevanJITReflect jitReflect, SolbevanMSILModuleBuilder moduleBuilder, bool autoReturn)
        {
            this.jitReflect = jitReflect;
            this.coder = new Coding.SolbevanJITCoder(jitReflect);
            this.targetToLabel = new Dictionary<Code.SolbevanJITTarget, Emit.Label>();
            this.autoReturn = autoReturn;
            this.moduleBuilder = moduleBuilder;
        }
        
        /// <summary>
        /// Emits the whole body of one method or constructor factory into mv. The order of steps
        /// matters: the indexer and label map are reset first, then the coder's class factory is
        /// set, then the static flag, then the parameters are registered in declared order before
        /// any node is visited, so loads of parameters can find their index. Nodes are visited one
        /// by one, and the last visited node decides whether a final ret is appended. A factory
        /// with no body emits nothing at all, not even a ret.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void TranslateCode(SolbevanJITFunctionFactory factory, Emit.ILGenerator mv)
        {
            // A fresh indexer is tied to this generator and to the current type builder, so its
            // local numbering starts over for every body.
            localVarIndexer = new SolbevanMSILLocalVariableIndexer(mv, currentTypeBuilder, moduleBuilder);
            localVarIndexer.Clear();
            targetToLabel.Clear();
            this.mv = mv;
            // The coder has to know the declaring class before Code is called below to build the
            // node chain for this factory's body.
            coder.SetClassFactory(factory.GetDeclaringClass());
            if (factory is SolbevanJITMethod)
            {
                SolbevanJITMethod method = (SolbevanJITMethod)factory;
                isClinit = method.GetName().Equals("<clinit>");
            }
            // This runs before the parameter loop, so the static state is already set on the
            // indexer when each parameter is registered.
            if (SolbevanJITModifier.IsStatic(factory.GetModifiers()))
            {
                localVarIndexer.SetStatic(true);
            }
            // Parameters are registered in their declared order, so the indexer hands them
            // consecutive positions starting from the first parameter.
            for (int i = 0; i < factory.GetParameterCount(); i++)
            {
                PushParameter(factory.GetParameterAt(i));
            }
            if (factory.GetBody() != null)
            {
                // Code returns the first node of a singly linked chain. GetNext is read only after
                // each Accept, so when a visit such as New or DupAt relinks the chain with
                // SetNext, the loop jumps past the nodes that visit already translated.
                Code.SolbevanJITCode code = coder.Code(factory.GetBody(), true);
                Code.SolbevanJITCode last = null;
                for (; code != null; code = code.GetNext())
                {
                    code.Accept(this);
                    last = code;
                }
                // A ret is appended only when the body ends in something other than a Return node
                // and autoReturn or the static-initializer flag is set. For example, a method
                // whose last node is a Store gets a ret when autoReturn is true; with autoReturn
                // false and a name other than "<clinit>", nothing is appended here. The early
                // return skips the constructor check below, so at most one ret is appended.
                if (last != null && !(last is Code.SolbevanJITReturn))
                {
                    if (autoReturn || isClinit)
                    {
                        mv.Emit(Emit.OpCodes.Ret);
                        return;
                    }
                }
				// This point is only reached with both flags false whenever the last node is not a
				// Return, so this branch adds the trailing ret for a static constructor factory
				// whose body ends in some other node.
				if (factory is SolbevanJITConstructorFactory && SolbevanJITModifier.IsStatic(factory.GetModifiers()) && last!= null && !(last is Code.SolbevanJITReturn))
				{
					mv.Emit(Emit.OpCodes.Ret);
				}
            }
        }
        /// <summary>
        /// Opens a scope in the indexer and a matching lexical scope in the generator. It is driven
        /// by PushScope nodes and must be balanced by PopScope, which closes both in the same
        /// order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushScope()
        {
            localVarIndexer.PushScope();
			mv.BeginScope();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PopScope()
        {
            localVarIndexer.PopScope();
            mv.EndScope();
        }
        /// <summary>
        /// Registers a local and returns its index. Visit(PushLocal) ignores the returned index,
        /// since later loads and stores ask the indexer again.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int PushLocal(SolbevanJITLocal local)
        {
            int index = localVarIndexer.PushLocal(local);
            return index;
        }
        /// <summary>
        /// Registers a parameter. It is called only from TranslateCode, once per parameter, before
        /// the body is visited.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int PushParameter(SolbevanJITLocal local)
        {

            int index = localVarIndexer.PushParameter(local);

            return index;
        }
        /// <summary>
        /// Only updates the indexer's bookkeeping. No IL is emitted, because the IL local itself
        /// stays declared.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private SolbevanJITLocal PopLocal()
        {
            return localVarIndexer.PopLocal();
        }
        /// <summary>
        /// Returns -1 when the indexer has no local for this JIT local: Visit(Load) tests for
        /// exactly -1 and Visit(Store) tests for a negative value before falling back to the
        /// parameter index.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetLocalIndex(SolbevanJITLocal local)
        {
            return localVarIndexer.GetLocalIndex(local);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetParameterIndex(SolbevanJITLocal local)
        {
            return localVarIndexer.GetParameterIndex(local);
        }
        /// <summary>
        /// Returns the label for a target, defining and storing it on the first request. A branch
        /// that comes before its target creates the label here, and Visit(Target) marks that same
        /// label later. A branch after its target finds the already marked label. The default value
        /// assigned first is always replaced.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Emit.Label GetLabel(Code.SolbevanJITTarget target)
        {
            Emit.Label label = new Emit.Label();
            if (targetToLabel.ContainsKey(target))
            {
                label = targetToLabel[target];
            }
            else
            {
                label = mv.DefineLabel();
                ILOG.J2CsMapping.Collections.Generics.Collections.Put(targetToLabel, target, label);
            }
            return label;
        }
        /// <summary>
        /// Picks the shortest constant load for the values -1 through 6. Other values use the
        /// four-byte Ldc_I4 form, so 7 emits Ldc_I4 7 and -2 emits Ldc_I4 -2. Neither Ldc_I4_7,
        /// Ldc_I4_8 nor the short Ldc_I4_S form is used.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushByte(sbyte value)
        {
            switch (value)
            {
                case -1:
                    mv.Emit(Emit.OpCodes.Ldc_I4_M1);
                    return;
                case 0:
                    mv.Emit(Emit.OpCodes.Ldc_I4_0);
                    return;
                case 1:
                    mv.Emit(Emit.OpCodes.Ldc_I4_1);
                    return;
                case 2:
                    mv.Emit(Emit.OpCodes.Ldc_I4_2);
                    return;
                case 3:
                    mv.Emit(Emit.OpCodes.Ldc_I4_3);
                    return;
                case 4:
                    mv.Emit(Emit.OpCodes.Ldc_I4_4);
                    return;
                case 5:
                    mv.Emit(Emit.OpCodes.Ldc_I4_5);
                    return;
                case 6:
                    mv.Emit(Emit.OpCodes.Ldc_I4_6);
                    return;
                default:
                    mv.Emit(Emit.OpCodes.Ldc_I4, (int)value);
                    return;
            }
        }
        /// <summary>
        /// Narrows to sbyte only inside -128..127, where the cast loses nothing. For example, 5
        /// goes on to Ldc_I4_5 and 200 emits Ldc_I4 200.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushShort(short value)
        {
            if (value >= -128 && value <= 127)
            {
                PushByte((sbyte)value);
                return;
            }
            mv.Emit(Emit.OpCodes.Ldc_I4, (int)value);
        }
        /// <summary>
        /// Integer constants pass down through PushShort and PushByte so that small values end up
        /// in the short forms. For example, 3 becomes Ldc_I4_3, while 100000 is outside the short
        /// range and emits Ldc_I4 100000 directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushInt(int value)
        {
            if (value >= -32768 && value <= 32767)
            {
                PushShort((short)value);
                return;
            }
            mv.Emit(Emit.OpCodes.Ldc_I4, value);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushFloat(float value)
        {
            mv.Emit(Emit.OpCodes.Ldc_R4, value);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void PushDouble(double value)
        {
            mv.Emit(Emit.OpCodes.Ldc_R8, value);
        }
        /// <summary>
        /// Expects an array reference on the stack. Ldlen replaces it with the array's length as a
        /// native unsigned integer. Array types of any kind other than 11 are rejected with a
        /// bad-code exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITArrayLength code)
        {
			int kind = code.GetArrayType().GetKind();
			switch (kind)
			{
				case 11:
					mv.Emit(Emit.OpCodes.Ldlen);
					break;
				default:
					throw new Code.SolbevanJITBadCodeException(code);
			}
        }
        /// <summary>
        /// Expects the array reference and the index on the stack, and Ldelem replaces them with
        /// the element. The element type operand comes from the declared component type: first as a
        /// native type, and otherwise as the module's type builder for that component.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITArrayLoad code)
        {
            TranslateType(code.GetArrayType().GetComponentType());
            Type actualType = SolbevanMSILClassTranslator.GetNativeType(code.GetArrayType().GetComponentType() );
            if (actualType == null)
            {
                actualType = this.moduleBuilder.GetType(code.GetArrayType().GetComponentType()).GetTypeBuilder();
            }
			mv.Emit(Emit.OpCodes.Ldelem, actualType);
        }

        /// <summary>
        /// Expects array, index and value on the stack, in that order. The store opcode is chosen
        /// from the declared component type of the array, not from the value on the stack.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITArrayStore code)
        {
            // Int16, Int32 and Int64 primitives get a typed element store, and other primitives use
            // stelem with their type. Decimal values are written with stobj. All other component
            // types are stored as references.
            Type actualType = SolbevanMSILClassTranslator.GetNativeType(code.GetArrayType().GetComponentType() );
            // System.Decimal is not a primitive in .NET, so decimal components skip this switch
            // and reach the else branch below.
            if (actualType != null && actualType.IsPrimitive)
            {
                switch (actualType.FullName)
                {
                    case "System.Int16":
                        {
                            mv.Emit(Emit.OpCodes.Stelem_I2);
                            break;
                        }
                    case "System.Int32":
                        {
                            mv.Emit(Emit.OpCodes.Stelem_I4);
                            break;
                        }
                    case "System.Int64":
                        {
                            mv.Emit(Emit.OpCodes.Stelem_I8);
                            break;
                        }
                    default:
                        {
                            mv.Emit(Emit.OpCodes.Stelem, actualType);
                            break;
                        }
                }
            }
            else
            {
                if (actualType != null && actualType.FullName == "System.Decimal")
                {
                    mv.Emit(Emit.OpCodes.Stobj, typeof(decimal));
                }
                else
                {
                    mv.Emit(Emit.OpCodes.Stelem_Ref);
                }
            }
        }
        /// <summary>
        /// Consumes two values and leaves the int 1 or 0 through a branch pair. With equals true,
        /// Beq jumps to l1 when the values are equal and 1 is pushed there; otherwise 0 is pushed
        /// and Br skips over the 1 to l2. For 4 == 4 the result is 1 and for 4 == 5 it is 0. With
        /// equals false, Bne_Un inverts the test. Both groups of kinds emit the same IL, and any
        /// other kind is rejected.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BinaryEquality(int kind, bool equals)
        {
            Emit.Label l1 = mv.DefineLabel();
            Emit.Label l2 = mv.DefineLabel();
            switch (kind)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 15:
                case 16:
                case 17:
                case 18:
                    {
                        if (equals)
                        {
                            mv.Emit(Emit.OpCodes.Beq, l1);
                        }
                        else
                        {
                            mv.Emit(Emit.OpCodes.Bne_Un, l1);
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                case 9:
                case 10:
                case 11:
                case 12:
                case 19:
                    {
                        if (equals)
                        {
                            mv.Emit(Emit.OpCodes.Beq, l1);
                        }
                        else
                        {
                            mv.Emit(Emit.OpCodes.Bne_Un, l1);
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                default:
                    {
                        // No code node is available in this helper, so the exception is built with
                        // a null node.
                        throw new Code.SolbevanJITBadCodeException((Code.SolbevanJITCode)null);
                    }
            }
        }
        /// <summary>
        /// Turns a relational operator into the int 1 or 0 with the same branch pattern as
        /// BinaryEquality. Operators 13 to 16 map to less-than, less-or-equal, greater-than and
        /// greater-or-equal. Visit(Binary) passes only those four values, so the inner switches
        /// have no default.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void BinaryCompare(int kind, int operat)
        {
            Emit.Label l1 = mv.DefineLabel();
            Emit.Label l2 = mv.DefineLabel();
            switch (kind)
            {
                case 1:
                case 2:
                case 3:
                case 7:
                case 15:
                case 16:
                case 17:
                    {
                        switch (operat)
                        {
                            case 13:
                                {
                                    // Kind 17 takes the unsigned branch forms, so with 0xFFFFFFFF
                                    // and 1 on the stack, Blt_Un finds 4294967295 < 1 false and
                                    // the result is 0, where Blt would read -1 < 1 and give 1.
                                    mv.Emit(kind == 17 ? Emit.OpCodes.Blt_Un : Emit.OpCodes.Blt, l1);
                                    break;
                                }
                            case 14:
                                {
                                    mv.Emit(kind == 17 ? Emit.OpCodes.Ble_Un : Emit.OpCodes.Ble, l1);
                                    break;
                                }
                            case 15:
                                {
                                    mv.Emit(kind == 17 ? Emit.OpCodes.Bgt_Un : Emit.OpCodes.Bgt, l1);
                                    break;
                                }
                            case 16:
                                {
                                    mv.Emit(kind == 17 ? Emit.OpCodes.Bge_Un : Emit.OpCodes.Bge, l1);
                                    break;
                                }
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                case 4:
                case 18:
                    {
                        switch (operat)
                        {
                            case 13:
                                {
                                    // In this group kind 18 uses the unsigned 64-bit comparisons
                                    // and kind 4 the signed ones.
                                    mv.Emit(kind == 18 ? Emit.OpCodes.Blt_Un : Emit.OpCodes.Blt, l1);
                                    break;
                                }
                            case 14:
                                {
                                    mv.Emit(kind == 18 ? Emit.OpCodes.Ble_Un : Emit.OpCodes.Ble, l1);
                                    break;
                                }
                            case 15:
                                {
                                    mv.Emit(kind == 18 ? Emit.OpCodes.Bgt_Un : Emit.OpCodes.Bgt, l1);
                                    break;
                                }
                            case 16:
                                {
                                    mv.Emit(kind == 18 ? Emit.OpCodes.Bge_Un : Emit.OpCodes.Bge, l1);
                                    break;
                                }
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                // The signed branch forms are used for floating values here. An ordered test such
                // as Blt does not branch when either value is NaN, so any comparison with NaN
                // gives 0.
                case 5:
                    {
                        switch (operat)
                        {
                            case 13:
                                {
                                    mv.Emit(Emit.OpCodes.Blt, l1);
                                    break;
                                }
                            case 14:
                                {
                                    mv.Emit(Emit.OpCodes.Ble, l1);
                                    break;
                                }
                            case 15:
                                {
                                    mv.Emit(Emit.OpCodes.Bgt, l1);
                                    break;
                                }
                            case 16:
                                {
                                    mv.Emit(Emit.OpCodes.Bge, l1);
                                    break;
                                }
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                case 6:
                    {
                        switch (operat)
                        {
                            case 13:
                                {
                                    mv.Emit(Emit.OpCodes.Blt, l1);
                                    break;
                                }
                            case 14:
                                {
                                    mv.Emit(Emit.OpCodes.Ble, l1);
                                    break;
                                }
                            case 15:
                                {
                                    mv.Emit(Emit.OpCodes.Bgt, l1);
                                    break;
                                }
                            case 16:
                                {
                                    mv.Emit(Emit.OpCodes.Bge, l1);
                                    break;
                                }
                        }
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        mv.Emit(Emit.OpCodes.Br, l2);
                        mv.MarkLabel(l1);
                        mv.Emit(Emit.OpCodes.Ldc_I4_1);
                        mv.MarkLabel(l2);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException((Code.SolbevanJITCode)null);
                    }
                case 19:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Maps the operator number to one IL instruction, or to a compare sequence for operators
        /// 11 to 16. The operand type's kind is read only by those compare helpers. The arithmetic
        /// opcodes are the signed ones whatever the kind: Div and Rem divide signed, Shr_Un
        /// (operator 6) fills with zeros and Shr (operator 7) keeps the sign. Other operator
        /// numbers throw a bad-code exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITBinary code)
        {
            int opNumber = code.GetOperator();
            SolbevanJITType type = code.GetType();
            int kind = type.GetKind();
            switch (opNumber)
            {
                case 0:
                    {
                        mv.Emit(Emit.OpCodes.Add);
                        break;
                    }
                case 1:
                    {
                        mv.Emit(Emit.OpCodes.Sub);
                        break;
                    }
                case 2:
                    {
                        mv.Emit(Emit.OpCodes.Mul);
                        break;
                    }
                case 3:
                    {
                        mv.Emit(Emit.OpCodes.Div);
                        break;
                    }
                case 4:
                    {
                        mv.Emit(Emit.OpCodes.Rem);
                        break;
                    }
                case 5:
                    {
                        mv.Emit(Emit.OpCodes.Shl);
                        break;
                    }
                case 6:
                    {
                        mv.Emit(Emit.OpCodes.Shr_Un);
                        break;
                    }
                case 7:
                    {
                        mv.Emit(Emit.OpCodes.Shr);
                        break;
                    }
                case 8:
                    {
                        mv.Emit(Emit.OpCodes.And);
                        break;
                    }
                case 9:
                    {
                        mv.Emit(Emit.OpCodes.Or);
                        break;
                    }
                case 10:
                    {
                        mv.Emit(Emit.OpCodes.Xor);
                        break;
                    }
                case 11:
                    {
                        BinaryEquality(kind, true);
                        break;
                    }
                case 12:
                    {
                        BinaryEquality(kind, false);
                        break;
                    }
                case 13:
                case 14:
                case 15:
                case 16:
                    {
                        BinaryCompare(kind, opNumber);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        /// <summary>
        /// Converts the value on the stack from one JIT type to another by a nested switch, first
        /// on the source kind and then on the target kind. Each pair either emits nothing, one conv
        /// instruction, box, unbox.any or castclass, and any unlisted pair throws a bad-code
        /// exception. The checked conversions (Conv_Ovf_*) throw OverflowException at run time when
        /// the value does not fit. For example, from kind 4 to kind 3, 5000000000 throws instead of
        /// wrapping.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITCast code)
        {
            SolbevanJITType fromType = code.GetFromType();
            SolbevanJITType toType = code.GetToType();
            // Both CLR types are resolved before the switch through GetType below, which also
            // builds array types, and only the box, castclass and unbox branches use them.
            Type toJitType = GetType(code.GetToType());
            Type fromJitType = GetType(code.GetFromType());
            int fromKind = fromType.GetKind();
            int toKind = toType.GetKind();
            switch (fromKind)
            {
                case 0:
                    {
                        switch (toKind)
                        {
                            // From kind 0, only the target kind 9 emits anything, a box of the
                            // source's CLR type.
                            case 9:
                                {
                                    mv.Emit(Emit.OpCodes.Box, fromJitType);
                                    break;
                                }
                            case 0:
                                {
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 1:
                    {
                        switch (toKind)
                        {
                            case 2:
                            case 3:
                            // These target kinds take no instruction, so the value is left on the
                            // stack unchanged.
                            case 1:
                            case 7:
                            case 15:
                            case 16:
                            case 17:
                            case 19:
                                {
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 18:
                                {
                                    // Conv_Ovf_U8_Un reads the source as unsigned, so an int32 -1
                                    // on the stack becomes 4294967295 with no overflow.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8_Un);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 15:
                    {
                        switch (toKind)
                        {
                            case 2:
                            case 3:
                            case 1:
                            case 7:
                            case 15:
                            case 16:
                            case 17:
                                {
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8_Un);
                                    break;
                                }
                            case 19:
                                {
                                    mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        switch (toKind)
                        {
                            case 2:
                            case 3:
                            case 1:
                            case 7:
                            case 15:
                            case 16:
                            case 17:
                                {
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8_Un);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 19:
                                {
                                    mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 16:
                    {
                        switch (toKind)
                        {
                           case 2:
                            case 3:
                            case 1:
                            case 7:
                            case 15:
                            case 16:
                            case 17:
                                {
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8_Un);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 19:
                                {
                                    mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 3:
                    {
                        switch (toKind)
                        {
                            case 2:
                            case 3:
                            case 1:
                            case 7:
                            case 15:
                            case 16:
                                {
                                    break;
                                }
                            case 17:
                                {
                                    // Conv_Ovf_U4 reads the source as signed, so -1 throws
                                    // OverflowException instead of becoming 4294967295.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U4);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 18:
                                {
                                    // The signed source makes Conv_Ovf_U8 throw on negative
                                    // values, for example -1.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 19:
                                {
                                    mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                    break;
                                }
                            case 9:
                                {
                                    mv.Emit(Emit.OpCodes.Box, fromJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 17:
                    {
                        switch (toKind)
                        {
                            case 1:
                            case 16:
                            case 17:
                            case 19:
                                {
                                    break;
                                }
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                                {
                                    // Conv_Ovf_U4 reads the stack value as a signed int32, so a
                                    // value with its top bit set throws OverflowException.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U4);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8_Un);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 9:
                                {
                                    mv.Emit(Emit.OpCodes.Box, fromJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 4:
                    {
                        switch (toKind)
                        {
                            case 4:
                            case 19:
                                {
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U4);
                                    break;
                                }
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                                {
                                    // Conv_Ovf_I4 keeps values inside the int32 range and throws
                                    // on anything outside it; 2147483648 throws.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            case 9:
                                {
                                    mv.Emit(Emit.OpCodes.Box, fromJitType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 18:
                    {
                        switch (toKind)
                        {
                            case 18:
                            case 19:
                                {
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    // The _Un forms read the 64-bit source as unsigned. For
                                    // example, 4294967296 throws when converted to a 32-bit
                                    // target, and 5 passes through.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U4_Un);
                                    break;
                                }
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4_Un);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8_Un);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 5:
                    {
                        switch (toKind)
                        {
                            case 5:
                            case 19:
                                {
                                    break;
                                }
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                                {
                                    // Checked conversion from floating point truncates toward
                                    // zero, so 3.7 gives 3. NaN, and values outside the target
                                    // range, throw OverflowException.
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4);
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4_Un);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8_Un);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 6:
                    {
                        switch (toKind)
                        {
                            case 6:
                                {
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4_Un);
                                    break;
                                }
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8_Un);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 7:
                    {
                        switch (toKind)
                        {
                            case 2:
                            case 3:
                            case 7:
                            case 15:
                            case 19:
                                {
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I4_Un);
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_I8);
                                    break;
                                }
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_Ovf_U8);
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R4);
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Conv_R8);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                // For these source kinds nothing is emitted when the source is already a runtime
                // subtype of the target. Otherwise, targets of the listed value kinds are unboxed
                // with Unbox_Any, which throws InvalidCastException when the boxed value has
                // another type and NullReferenceException on null. The reference kinds 9 to 12 are
                // checked with castclass, which throws InvalidCastException on a mismatch and
                // passes null through.
                case 9:
                case 10:
                case 11:
                case 12:
                case 21:
                    {
                        if (!jitReflect.IsRuntimeSubTypeOf(fromType, toType))
                        {
                            switch (toKind)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                case 7:
                                case 15:
                                case 16:
                                case 17:
                                case 18:
                                    {
                                        mv.Emit(Emit.OpCodes.Unbox_Any, toJitType);
                                        break;
                                    }
                                case 9:
                                case 10:
                                case 12:
                                    {
                                        mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                        break;
                                    }
                                case 11:
                                    {
                                        mv.Emit(Emit.OpCodes.Castclass, toJitType);
                                        break;
                                    }
                                default:
                                    {
                                        throw new Code.SolbevanJITBadCodeException(code);
                                    }
                            }
                        }
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }

		/// <summary>
		/// Resolves a JIT type to a CLR type. Array types are built by recursion on the component,
		/// so a two-level array resolves its element and then applies MakeArrayType twice. Other
		/// types come from GetNativeType, and failing that from the type builder that the module
		/// keeps for that JIT type.
		/// </summary>
		public Type GetType(SolbevanJITType jitType)
		{
			if (jitType.IsArray())
			{
				Type compType = GetType(jitType.GetComponentType());
				return compType.MakeArrayType();
			}
			Type actualType = SolbevanMSILClassTranslator.GetNativeType(jitType);
			if (actualType == null)
			{
				actualType = this.moduleBuilder.GetType(jitType).GetTypeBuilder();
			}
			return actualType;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITCheckCast code)
        {
            SolbevanJITType type = code.GetType();
            int stackType = type.GetKind();
            TranslateType(type);
            switch (stackType)
            {
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        /// <summary>
        /// Emits a call to a constructor on an object already on the stack below the arguments,
        /// which is how IL runs a base or same-class constructor inside a constructor body.
        /// Parameter types resolve native-first, with the module's type builders as fallback. The
        /// constructor comes from the module's type builder, matched by parameter types and
        /// translated modifiers, when the declaring type is not native. Otherwise an exact public
        /// match is tried first, then a scan of every instance constructor, public or not.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITConstruct code)
        {
            SolbevanJITConstructor curConstructor = code.GetConstructor();
            // A null result means the declaring type is being built in this module and is not
            // loaded yet.
            Type type = SolbevanMSILClassTranslator.GetNativeType( curConstructor.GetDeclaringType());
            Type[] parameterTypes = new Type[curConstructor.GetParameterCount()];
            {
                int i;
                for (i = 0; i < curConstructor.GetParameterCount(); i++)
                {
                    parameterTypes[i] = SolbevanMSILClassTranslator.GetNativeType(curConstructor.GetParameterTypeAt(i) );
                    if (parameterTypes[i] == null )
                    {
                        parameterTypes[i] = this.moduleBuilder.GetType(curConstructor.GetParameterTypeAt(i) ).GetTypeBuilder();
                    }
                }
            }
            ConstructorInfo constructor = null;
			if (type == null)
			{
				SolbevanMSILTypeBuilder typeBuilder = this.moduleBuilder.GetType(curConstructor.GetDeclaringType());
				constructor = typeBuilder.GetConstructor( parameterTypes, SolbevanMSILConstructorTranslator.TranslateModifier(curConstructor.GetModifiers()) );
			}
        	else
        	{
				constructor = type.GetConstructor( parameterTypes );					
				if (constructor == null)
				{
					// The exact lookup above finds only public constructors with identical
					// parameter types. This scan also accepts non-public ones and assignable
					// parameter types, so a constructor taking object matches a string argument.
					ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Public );
					if (constructors != null)
					{
						// The loop does not stop at a match, so when several constructors are
						// compatible the last one in the returned array is used.
						for (int i = 0; i < constructors.Length; i++)
						{
							ConstructorInfo info = constructors[i];
							ParameterInfo[] parameters = info.GetParameters();
							if (CompatibleParameters(parameterTypes, parameters))
							{
								constructor = info;
							}
						}
					}
				}				
        	}
            mv.Emit( Emit.OpCodes.Call, constructor );
        }

        /// <summary>
        /// Only lists of equal length are checked element by element, and each declared parameter
        /// type must be assignable from the given type. A null parameter list also yields true,
        /// and lists of different length yield false.
        /// </summary>
        private static bool CompatibleParameters(Type[] parameterTypes, ParameterInfo[] parameters)
        {
            if (parameters != null && parameters.Length != parameterTypes.Length)
            {
                return false;
            }
            if (parameters != null && parameters.Length == parameterTypes.Length )
            {
                for (int i = 0; i < parameterTypes.Length; i++)
                {
                    if (!parameters[i].ParameterType.IsAssignableFrom(parameterTypes[i]))
                    {
                        return false;                        
                    }
                }
            }
            return true;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITDup code)
        {
            // Size 2 is one long or double, a single stack entry here, or the array and index pair
            // that the element load right after it reads; that pair is copied through two locals.
            // Size 0 emits nothing.
            switch (code.GetSize())
            {
                case 1:
                    {
                        mv.Emit(Emit.OpCodes.Dup);
                        break;
                    }
                case 2:
                    {
                        // Traces the array case: stack [array, index], then Stloc gives [array],
                        // Dup gives [array, array], Stloc gives [array], Ldloc gives [array,
                        // index], and the final two loads give [array, index, array, index]. The
                        // two temporaries are declared directly on mv with the int and array
                        // types, outside the indexer's scopes.
                        Code.SolbevanJITArrayLoad load = code.GetNext() as Code.SolbevanJITArrayLoad;
                        if (load != null)
                        {
                            Emit.LocalBuilder index = mv.DeclareLocal(typeof(int));
                            Emit.LocalBuilder array = mv.DeclareLocal(SolbevanMSILMethodTranslator.GetType(moduleBuilder, load.GetArrayType()));
                            mv.Emit(Emit.OpCodes.Stloc, index);
                            mv.Emit(Emit.OpCodes.Dup);
                            mv.Emit(Emit.OpCodes.Stloc, array);
                            mv.Emit(Emit.OpCodes.Ldloc, index);
                            mv.Emit(Emit.OpCodes.Ldloc, array);
                            mv.Emit(Emit.OpCodes.Ldloc, index);
                            break;
                        }
                        // When the next node is not an element load, the size-2 value is one stack
                        // entry and a single dup copies it.
                        mv.Emit(Emit.OpCodes.Dup);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
                case 0:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Copies the top value either in place or below the operands of the following store. With
        /// size 1, index 0 is a plain dup and indexes 1 and 2 go through a temporary local. Size 2
        /// is handled only at index 0, and size 0 emits nothing. All other sizes and indexes throw
        /// a bad-code exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITDupAt code)
        {

            int size = code.GetSize();
            switch (size)
            {
                case 1:
                    {
                        int index = code.GetIndex();
                        switch (index)
                        {
                            case 0:
                                {
                                    mv.Emit(Emit.OpCodes.Dup);
                                    break;
                                }
                            case 1:
                            case 2:
                                {
                                    // The copy goes below the object, or the array and index, that
                                    // the field or element store right after consumes, so the value is
                                    // kept in a local across that store, translated here.
                                    Code.SolbevanJITCode store = code.GetNext();
                                    // Traces a field store: stack [obj, value], Dup gives [obj,
                                    // value, value], Stloc gives [obj, value], the store consumes
                                    // both, and Ldloc leaves [value]. The next node has to be an
                                    // ArrayStore or a Put, since any other node fails the cast
                                    // when the local type is looked up.
                                    Emit.LocalBuilder value = mv.DeclareLocal(SolbevanMSILMethodTranslator.GetType(moduleBuilder, store is Code.SolbevanJITArrayStore
                                        ? ((Code.SolbevanJITArrayStore)store).GetArrayType().GetComponentType() : ((Code.SolbevanJITPut)store).GetField().GetType()));
                                    mv.Emit(Emit.OpCodes.Dup);
                                    mv.Emit(Emit.OpCodes.Stloc, value);
                                    store.Accept(this);
                                    mv.Emit(Emit.OpCodes.Ldloc, value);
                                    // The store has already been translated here, so it is
                                    // unlinked from the chain and the loop in TranslateCode goes
                                    // on to the node after it.
                                    code.SetNext(store.GetNext());
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        int index = code.GetIndex();
                        switch (index)
                        {
                            case 0:
                                {
                                    // Two dups turn [x] into [x, x, x], copying the single entry
                                    // that stands for the size-2 value.
                                    mv.Emit(Emit.OpCodes.Dup);
                                    mv.Emit(Emit.OpCodes.Dup);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
                case 0:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Loads a field value. Constant fields are read from the metadata and emitted as literals.
        /// Other fields use Ldsfld or Ldfld on the FieldInfo, chosen by the declaring type's kind
        /// and the static modifier.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITGet code)
        {

			SolbevanJITField field = code.GetField();
			Type declaringType = SolbevanMSILClassTranslator.GetNativeType(field.GetDeclaringType());
			Type fieldType = SolbevanMSILClassTranslator.GetNativeType( field.GetType());
			FieldInfo info = null;
			// A field of a type being built is found by name on the module's type builder. Fields
			// of native types are searched by reflection over public and non-public, instance and
			// static members.
			if (declaringType == null)
			{
				SolbevanMSILTypeBuilder descriptor = moduleBuilder.GetType(field.GetDeclaringType());
				info = descriptor.GetField(field.GetName() );
			}
			else
			{
				info = declaringType.GetField( field.GetName(), BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Public |BindingFlags.Static  );
			}
			if (fieldType == null)
			{
				SolbevanMSILTypeBuilder descriptor = moduleBuilder.GetType(field.GetDeclaringType());
				fieldType = descriptor.GetTypeBuilder();
			}

			// Constants have no storage to load from, so the raw value is inlined. int and char
			// values emit Ldc_I4; for example, a char constant 'A' loads as 65.
			if (IlrModifier.IsConst(field.GetModifiers()))
			{
				object obj = info.GetRawConstantValue();
				if (obj is int)
				{
					int ti = (int) obj;
					mv.Emit(Emit.OpCodes.Ldc_I4, ti);					
				}
				else if (obj is char)
				{
					char ch = (char) obj;
					mv.Emit(Emit.OpCodes.Ldc_I4, (int)ch);
				}
					
				return;
			}
			else
			{
				switch (field.GetDeclaringType().GetKind())
				{
					case 9:
					case 12:
					{
						Emit.OpCode opcode;
						if (SolbevanJITModifier.IsStatic(field.GetModifiers()))
						{
							opcode = Emit.OpCodes.Ldsfld;
						}
						else
						{
							opcode = Emit.OpCodes.Ldfld;						
						}
						mv.Emit(opcode, info);
						break;
					}
					// For declaring kind 10, only fields that are both static and final can be
					// read, through Ldsfld; any other field of that kind throws.
					case 10:
					{
						if (SolbevanJITModifier.IsStatic(field.GetModifiers()) && SolbevanJITModifier.IsFinal(field.GetModifiers()))
						{
							mv.Emit(Emit.OpCodes.Ldsfld, info);
							break;
						}
						else
						{
							throw new Code.SolbevanJITBadCodeException(code);
						}
					}
					default:
					{
						throw new Code.SolbevanJITBadCodeException(code);
					}
				}

			
			}
        }
        /// <summary>
        /// Emits an unconditional long-form branch. The label is shared through GetLabel, so the
        /// target may appear before or after this node.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITGoto code)
        {           
            Code.SolbevanJITTarget target = code.GetTarget();
            Emit.Label label = GetLabel(target);            
            mv.Emit(Emit.OpCodes.Br, label);
        }
        /// <summary>
        /// Only looks up or defines the labels of the entry, start and end targets in
        /// targetToLabel. No instruction is emitted here, and the later Target visits mark those
        /// same labels.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITHandler code)
        {
            SolbevanJITLocal exception = code.GetException();
            Code.SolbevanJITTarget entry = code.GetEntry();
            Code.SolbevanJITTarget start = code.GetStart();
            Code.SolbevanJITTarget end = code.GetEnd();
            Emit.Label lEntry = GetLabel(entry);
            Emit.Label lStart = GetLabel(start);
            Emit.Label lEnd = GetLabel(end);
        }
        /// <summary>
        /// Compares the two top stack values and branches when the test holds. Operators 0 to 5 map
        /// to equal, not-equal, less, less-or-equal, greater and greater-or-equal. For example,
        /// kind 3 with operator 2 emits Blt, which jumps when the first value pushed is less than
        /// the second. Kinds 17 and 18 take the unsigned relational forms, and the reference kinds
        /// allow only equal and not-equal.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITIfTest code)
        {
            Code.SolbevanJITTarget target = code.GetTarget();
            Emit.Label label = GetLabel(target);
            Emit.OpCode opcode;
            switch (code.GetType().GetKind())
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 7:
                case 15:
                case 16:
                case 17:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            case 2:
                                {
                                    opcode = code.GetType().GetKind() == 17 ? Emit.OpCodes.Blt_Un : Emit.OpCodes.Blt;
                                    break;
                                }
                            case 3:
                                {
                                    opcode = code.GetType().GetKind() == 17 ? Emit.OpCodes.Ble_Un : Emit.OpCodes.Ble;
                                    break;
                                }
                            case 4:
                                {
                                    opcode = code.GetType().GetKind() == 17 ? Emit.OpCodes.Bgt_Un : Emit.OpCodes.Bgt;
                                    break;
                                }
                            case 5:
                                {
                                    opcode = code.GetType().GetKind() == 17 ? Emit.OpCodes.Bge_Un : Emit.OpCodes.Bge;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 4:
                case 18:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            case 2:
                                {
                                    opcode = code.GetType().GetKind() == 18 ? Emit.OpCodes.Blt_Un : Emit.OpCodes.Blt;
                                    break;
                                }
                            case 3:
                                {
                                    opcode = code.GetType().GetKind() == 18 ? Emit.OpCodes.Ble_Un : Emit.OpCodes.Ble;
                                    break;
                                }
                            case 4:
                                {
                                    opcode = code.GetType().GetKind() == 18 ? Emit.OpCodes.Bgt_Un : Emit.OpCodes.Bgt;
                                    break;
                                }
                            case 5:
                                {
                                    opcode = code.GetType().GetKind() == 18 ? Emit.OpCodes.Bge_Un : Emit.OpCodes.Bge;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 5:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            case 2:
                                {
                                    opcode = Emit.OpCodes.Blt;
                                    break;
                                }
                            case 3:
                                {
                                    opcode = Emit.OpCodes.Ble;
                                    break;
                                }
                            case 4:
                                {
                                    opcode = Emit.OpCodes.Bgt;
                                    break;
                                }
                            case 5:
                                {
                                    opcode = Emit.OpCodes.Bge;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 6:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            case 2:
                                {
                                    opcode = Emit.OpCodes.Blt;
                                    break;
                                }
                            case 3:
                                {
                                    opcode = Emit.OpCodes.Ble;
                                    break;
                                }
                            case 4:
                                {
                                    opcode = Emit.OpCodes.Bgt;
                                    break;
                                }
                            case 5:
                                {
                                    opcode = Emit.OpCodes.Bge;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 19:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            case 2:
                                {
                                    opcode = Emit.OpCodes.Blt;
                                    break;
                                }
                            case 3:
                                {
                                    opcode = Emit.OpCodes.Ble;
                                    break;
                                }
                            case 4:
                                {
                                    opcode = Emit.OpCodes.Bgt;
                                    break;
                                }
                            case 5:
                                {
                                    opcode = Emit.OpCodes.Bge;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 9:
                case 10:
                case 11:
                case 12:
                case 21:
                    {
                        switch (code.GetOperator())
                        {
                            case 0:
                                {
                                    opcode = Emit.OpCodes.Beq;
                                    break;
                                }
                            case 1:
                                {
                                    opcode = Emit.OpCodes.Bne_Un;
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
            // Every branch that does not throw assigns opcode, so exactly one conditional branch
            // is emitted.
            mv.Emit(opcode, label);
        }
        /// <summary>
        /// Compares the single value on the stack with zero by pushing 0 and using a two-operand
        /// branch. For example, operator 2 with 5 on the stack emits Blt on 5 &lt; 0, which does
        /// not jump. Operators 6 and 7 use Brfalse and Brtrue directly, which also test object
        /// references against null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITIfValue code)
        {
            Code.SolbevanJITTarget target = code.GetTarget();
            Emit.Label label = GetLabel(target);
            Emit.OpCode opcode;
            switch (code.GetOperator())
            {
                case 0:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Beq;
                        break;
                    }
                case 1:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Bne_Un;
                        break;
                    }
                case 2:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Blt;
                        break;
                    }
                case 3:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Ble;
                        break;
                    }
                case 4:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Bgt;
                        break;
                    }
                case 5:
                    {
                        mv.Emit(Emit.OpCodes.Ldc_I4_0);
                        opcode = Emit.OpCodes.Bge;
                        break;
                    }
                case 6:
                    {
                        opcode = Emit.OpCodes.Brfalse;
                        break;
                    }
                case 7:
                    {
                        opcode = Emit.OpCodes.Brtrue;
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
            mv.Emit(opcode, label);
        }
        /// <summary>
        /// Adds a constant to a local in place by loading it, adding and storing it back. The
        /// increment must fit in a short and the local must have an integer number type, so an
        /// increment of 40000 throws a bad-code exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITIncr code)
        {
            SolbevanJITLocal local = code.GetLocal();
            SolbevanJITType type = local.GetType();
            int value = code.GetValue();
            short value_ren = (short)value;
            if (value_ren == value && jitReflect.IsIntNumberType(type))
            {
                EmitLdloc(GetLocalIndex(local));
                // The long Ldc_I4 form is used here even for small increments, not PushInt.
                mv.Emit(Emit.OpCodes.Ldc_I4, value);
                mv.Emit(Emit.OpCodes.Add);
                EmitStloc(GetLocalIndex(local));
            }
            else
            {
                throw new Code.SolbevanJITBadCodeException(code);
            }
        }
        /// <summary>
        /// Leaves 1 when the object on the stack is an instance of the type and 0 otherwise. Isinst
        /// gives the reference or null, and Cgt_Un against null gives 1 only for a non-null result.
        /// A null object therefore gives 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITInstanceOf code)
        {
            Type type = SolbevanMSILClassTranslator.GetNativeType(code.GetType() );
            if (type == null)
            {
                type = this.moduleBuilder.GetType(code.GetType()).GetTypeBuilder();
            }

            switch (code.GetType().GetKind())
            {
                case 1:
                case 3:
                case 4:
                case 7:
                case 9:
                case 10:
                case 11:
                case 12:
                    {
                        mv.Emit(Emit.OpCodes.Isinst, type);
                        mv.Emit(Emit.OpCodes.Ldnull);
                        mv.Emit(Emit.OpCodes.Cgt_Un);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        /// <summary>
        /// Emits a method call. The declaring type resolves native-first and the parameter types
        /// through GetType, so array parameters work. Methods of types being built are found on the
        /// type builder by name and parameter types. For native types, an exact public lookup is
        /// tried, then selectBestMethod over the public static and instance methods with that name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITInvoke code)
        {
            SolbevanJITMethod invoke = code.GetMethod();
            invoke.GetDeclaringType();
            Type type = SolbevanMSILClassTranslator.GetNativeType(invoke.GetDeclaringType() );
            Type[] parameterType = new Type[invoke.GetParameterCount()];
            {
                int i;
                SolbevanJITType inputType;
                for (i = 0; i < invoke.GetParameterCount(); i++)
                {
                    inputType = invoke.GetParameterTypeAt(i);
                    parameterType[i] = GetType(inputType);
                }
            }

            MethodInfo info = null;
            if (type == null)
            {
                SolbevanMSILTypeBuilder typeBuilder = this.moduleBuilder.GetType(invoke.GetDeclaringType());
                info = typeBuilder.GetMethod( invoke.GetName(), parameterType );
            }
            else
            {
                string methodName = invoke.GetName();
                type.GetMethods();
                info = type.GetMethod( methodName, parameterType );
                if (info == null)
                {
                    MemberInfo[] members = type.GetMember( methodName, MemberTypes.Method , BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance  );
                    info = selectBestMethod(members, parameterType);
                }
            }
            Emit.OpCode opcode;
            // Super calls are emitted as call.
            if (code.IsSuper())
            {
                opcode = Emit.OpCodes.Call;
            }
            else
            {
                // Kind 10 declaring types always get callvirt. For kinds 9 and 12, static methods
                // get call and instance methods, private ones included, get callvirt, which also
                // checks the receiver for null.
                switch (code.GetMethod().GetDeclaringType().GetKind())
                {
                    case 10:
                        {
                            opcode = Emit.OpCodes.Callvirt;
                            break;
                        }
                    case 9:
                    case 12:
                        {
                            if (SolbevanJITModifier.IsStatic(invoke.GetModifiers()))
                            {
                                opcode = Emit.OpCodes.Call;
                            }
                            else if (SolbevanJITModifier.IsPrivate(invoke.GetModifiers()))
                            {
                                opcode = Emit.OpCodes.Callvirt;
                            }
                            else
                            {
                                opcode = Emit.OpCodes.Callvirt;
                            }
                            break;
                        }
                    default:
                        {
                            throw new Code.SolbevanJITBadCodeException(code);
                        }
                }
            }
            mv.Emit(opcode, info);
        }

        /// <summary>
        /// Picks the first member whose parameter count equals the argument count and whose
        /// parameter types all match through macth. If no member matches, the result is null.
        /// </summary>
        private MethodInfo selectBestMethod(MemberInfo[] members, Type[] parameterTypes)
        {
            MethodInfo info = null;
            // GetMember was asked for methods only, so each member can be read as a MethodInfo.
            foreach (MethodInfo procurar in members)
            {
                if (procurar.GetParameters().Length == parameterTypes.Length)
                {
                    ParameterInfo[] parameters = procurar.GetParameters();
                    bool matched = true;
                    int a = 0;
                    // The loop checks every parameter even after a mismatch, and the result only
                    // counts when all of them match.
                    foreach (ParameterInfo matching in parameters)
                    {
                        Type currentParameter = parameterTypes[a];
                        bool match = macth(matching.ParameterType, currentParameter);
                        if (!match)
                        {
                            matched = false;
                        }
                        a++;
                    }
                    if (matched)
                    {
						// A type is first inferred per parameter. For an array argument against an
						// array parameter, the element type is used. For a generic argument against
						// a generic parameter, its first type argument is used. Otherwise the
						// argument type itself is used. For example, an int[] argument for a T[]
						// parameter gives T = int. Each inferred type then closes the method's
						// generic argument that its parameter declares.
						if(procurar.IsGenericMethod)
						{
							Type[] methodTypes = new Type[procurar.GetGenericArguments().Length];
							for(int r=0; r<parameterTypes.Length;r++)
							{
								Type argument = parameterTypes[r];
								Type declared = parameters[r].ParameterType;
								if(argument.IsArray && declared.IsArray)
								{
									argument = argument.GetElementType();
									declared = declared.GetElementType();
								}
								else if(argument.IsGenericType && declared.IsGenericType)
								{
									// For a List<T> parameter and a List<string> argument, the
									// first type arguments give T and string, so T is set to
									// string.
									argument = argument.GetGenericArguments()[0];
									declared = declared.GetGenericArguments()[0];
								}
								// A slot is filled only when the compared declared type is one of
								// the method's own generic parameters. The type parameters of a
								// generic declaring type leave the slot untouched.
								if(declared.IsGenericParameter && declared.DeclaringMethod != null)
									methodTypes[declared.GenericParameterPosition] = argument;
							}
							MethodInfo result = procurar.MakeGenericMethod(methodTypes);
							return result;
						}
						else
                        		return procurar;
                    }
                }
            }
            // This is reached only when no member matched, and info is still null here.
            return info;
        }

        /// <summary>
        /// Returns true when the declared type is open generic or is assignable from the argument type.
        /// </summary>
        private bool macth(Type type, Type currentParameter)
        {
            return type.ContainsGenericParameters || type.IsAssignableFrom(currentParameter);
        }
        /// <summary>
        /// Emits a plain branch to the subroutine's label. No return address is pushed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITJsr code)
        {
            Code.SolbevanJITTarget target = code.GetTarget();
            Emit.Label subTarget = GetLabel(target);
            mv.Emit(Emit.OpCodes.Br, subTarget);
        }
        /// <summary>
        /// Loads a local or a parameter. Locals are looked up first; a local index of -1 sends the
        /// lookup to the parameter indices. Parameters 0 to 3 use the one-byte Ldarg forms, and
        /// higher positions use Ldarg_S with a byte operand; for example, position 5 emits Ldarg_S
        /// 5.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITLoad code)
        {
            int localIndex = this.GetLocalIndex(code.GetLocal());
            if (localIndex != -1)
            {
                TranslateType(code.GetLocal().GetType());

                EmitLdloc(localIndex);
                return;
            }
            localIndex = this.GetParameterIndex(code.GetLocal());
            
            switch (localIndex)
            {
                case 0:
                    {
                        mv.Emit(Emit.OpCodes.Ldarg_0);
                        break;
                    }
                case 1:
                    {
                        mv.Emit(Emit.OpCodes.Ldarg_1);
                        break;
                    }
                case 2:
                    {
                        mv.Emit(Emit.OpCodes.Ldarg_2);
                        break;
                    }
                case 3:
                    {
                        mv.Emit(Emit.OpCodes.Ldarg_3);
                        break;
                    }
                default:
                    {
                        mv.Emit(Emit.OpCodes.Ldarg_S, (byte)localIndex);
                        this.GetParameterIndex(code.GetLocal());      
                        break;
                    }
            }
        }

        /// <summary>
        /// Expects the node after New to be a Dup and translates every node after that Dup up to
        /// the matching Construct, which pushes the constructor arguments. New is then linked
        /// straight to the node after the Construct, and the Construct is returned. The Dup is
        /// never visited, since newobj itself leaves the one reference. If the chain ends without a
        /// Construct, current is null and GetNext throws a NullReferenceException.
        /// </summary>
        private Code.SolbevanJITCode SearchPreviousForConstructor(Code.SolbevanJITNew code)
        {
            Code.SolbevanJITCode dup = (Code.SolbevanJITDup)code.GetNext();
            Code.SolbevanJITCode current = dup.GetNext();
            for (; current != null && !(current is Code.SolbevanJITConstruct); current = current.GetNext())
            {
                current.Accept(this);
            }
            code.SetNext(current.GetNext());
            return current;
        }

        /// <summary>
        /// Reorders the JIT sequence new, dup, arguments, construct into the IL order arguments,
        /// newobj that newobj requires. The arguments are emitted during
        /// SearchPreviousForConstructor, and the constructor is taken from the Construct node that
        /// it returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITNew code)
        {
            Type actualType = SolbevanMSILClassTranslator.GetNativeType( code.GetType());            
            Code.SolbevanJITCode next = this.SearchPreviousForConstructor(code);
            Code.SolbevanJITConstruct construct = null;
            Type[] parameterTypes = new Type[0];
            MethodAttributes newConstructorAttributes = MethodAttributes.Public;
			if ( next != null)
			{
				construct = (Code.SolbevanJITConstruct)next;
				SolbevanJITConstructor curConstructor = construct.GetConstructor();
				newConstructorAttributes = SolbevanMSILConstructorTranslator.TranslateModifier(curConstructor.GetModifiers());
				int handlerCount = curConstructor.GetParameterCount();
				parameterTypes = new Type[handlerCount];
				int i;
				for (i = 0; i < handlerCount; i++)
				{
					parameterTypes[i] = SolbevanMSILClassTranslator.GetNativeType(curConstructor.GetParameterTypeAt(i) );
					if (parameterTypes[i] == null )
					{
						parameterTypes[i] = this.moduleBuilder.GetType(curConstructor.GetParameterTypeAt(i) ).GetTypeBuilder();
					}
				}            	
			}
            
            ConstructorInfo cInfo = null;
			if (actualType == null)
			{
				SolbevanMSILTypeBuilder descriptor = this.moduleBuilder.GetType(code.GetType());
				cInfo = descriptor.GetConstructor( parameterTypes, newConstructorAttributes );
			}
			else
			{                
				cInfo = actualType.GetConstructor( parameterTypes );
				// The fallback applies only to parameterless calls and takes the first declared
				// constructor of any visibility.
				if (cInfo == null && parameterTypes.Length == 0)
				{
					ConstructorInfo[] constructors = actualType.GetConstructors(BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Public );
					cInfo = constructors[0];
				}
			}
            switch (code.GetType().GetKind())
            {
                case 9:
                case 12:
                case 19:
                    {
                        // Abstract types cannot be instantiated, so they are rejected before
                        // newobj is emitted.
                        if (IlrModifier.IsAbstract(code.GetType().GetModifiers()))
                        {
                            throw new Code.SolbevanJITBadCodeException(code);
                        }
                        mv.Emit(Emit.OpCodes.Newobj, cInfo);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        /// <summary>
        /// Expects the length on the stack. Newarr takes its element type from the component's
        /// kind: the listed primitive kinds map to fixed CLR types, for example kind 3 to int and
        /// kind 19 to decimal. Kinds 9, 10 and 12 resolve native-first, with the module's type
        /// builder as fallback. Only an array type of kind 11 is accepted.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITNewArray code)
        {

            SolbevanJITType type = code.GetArrayType();
            int kind = type.GetKind();
            switch (kind)
            {
                case 11:
                    {
                        SolbevanJITType arrayType = type.GetComponentType();
                        int arrayTypeKind = arrayType.GetKind();
                        switch (arrayTypeKind)
                        {
                            case 2:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(short));
                                    break;
                                }
                            case 4:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(long));
                                    break;
                                }
                            case 3:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(int));
                                    break;
                                }
                            case 7:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(char));
                                    break;
                                }
                            case 6:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(double));
                                    break;
                                }
                            case 5:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(float));
                                    break;
                                }
                            case 0:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(bool));
                                    break;
                                }
                            case 1:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(byte));
                                    break;
                                }
                            case 19:
                                {
                                    mv.Emit(Emit.OpCodes.Newarr, typeof(System.Decimal));
                                    break;
                                }
							case 15:
								{
									mv.Emit(Emit.OpCodes.Newarr, typeof (sbyte));
									break;											
								}
							case 16:
								{
									mv.Emit(Emit.OpCodes.Newarr, typeof (ushort));
									break;											
								}
							case 17:
								{
									mv.Emit(Emit.OpCodes.Newarr, typeof (uint));
									break;											
								}
							case 18:
								{
									mv.Emit(Emit.OpCodes.Newarr, typeof (ulong));
									break;											
								}
                            case 9:
                            case 10:
                            case 12:
                                {
                                    Type actualType = SolbevanMSILClassTranslator.GetNativeType(arrayType);
                                    if (actualType == null)
                                    {
                                        actualType = this.moduleBuilder.GetType(arrayType).GetTypeBuilder();
                                    }
                                    mv.Emit(Emit.OpCodes.Newarr, actualType);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITNop code)
        {
            mv.Emit(Emit.OpCodes.Nop);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPop code)
        {
            // Size 2 is one long or double, a single stack entry here, so it emits one pop. Sizes 3
            // and 4 emit that many pops, size 0 emits nothing and larger sizes are rejected.
            switch (code.GetSize())
            {
                case 1:
                    {
                        mv.Emit(Emit.OpCodes.Pop);
                        break;
                    }
                case 2:
                    {
                        mv.Emit(Emit.OpCodes.Pop);
                        break;
                    }
                case 3:
                    {
                        mv.Emit(Emit.OpCodes.Pop);
                        mv.Emit(Emit.OpCodes.Pop);
                        mv.Emit(Emit.OpCodes.Pop);
                        break;
                    }
                case 4:
                    {
                        mv.Emit(Emit.OpCodes.Pop);
                        mv.Emit(Emit.OpCodes.Pop);
                        mv.Emit(Emit.OpCodes.Pop);
                        mv.Emit(Emit.OpCodes.Pop);
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
                case 0:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Only the indexer's bookkeeping changes. The IL local stays declared and no instruction
        /// is emitted.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPopLocal code)
        {
            PopLocal();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPopScope code)
        {
            PopScope();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushBoolean code)
        {
            if (code.GetBoolean())
            {
                mv.Emit(Emit.OpCodes.Ldc_I4_1);
            }
            else
            {
                mv.Emit(Emit.OpCodes.Ldc_I4_0);
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushByte code)
        {
            // The byte value is reinterpreted as sbyte before taking the short-form path.
            PushByte((sbyte)code.GetByte());
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushChar code)
        {
            // The char is widened to its code, so 'A' becomes 65, which passes through PushShort
            // and PushByte and ends as Ldc_I4 65.
            PushInt(code.GetChar());
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushDouble code)
        {
            double value_ren = code.GetDouble();
            PushDouble(value_ren);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushFloat code)
        {
            float value_ren = code.GetFloat();
            PushFloat(value_ren);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushInt code)
        {
            PushInt(code.GetInt());
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushLocal code)
        {
            PushLocal(code.GetLocal());
        }
        /// <summary>
        /// Values inside the int32 range are loaded as 32-bit constants and widened with Conv_I8,
        /// which sign-extends. For example, -1 emits Ldc_I4_M1 then Conv_I8, while 5000000000 emits
        /// a single Ldc_I8.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushLong code)
        {
            long val = code.GetLong();
            if (val == 0)
            {
                mv.Emit(Emit.OpCodes.Ldc_I4_0);
                mv.Emit(Emit.OpCodes.Conv_I8);
            }
            else
            {
                if (val == 1)
                {
                    mv.Emit(Emit.OpCodes.Ldc_I4_1);
                    mv.Emit(Emit.OpCodes.Conv_I8);
                }
                else
                {
                    if (val >= System.Int32.MinValue && val <= System.Int32.MaxValue)
                    {
                        PushInt((int)val);
                        mv.Emit(Emit.OpCodes.Conv_I8);
                        return;
                    }
                    mv.Emit(Emit.OpCodes.Ldc_I8, val);
                }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushNull code)
        {
            mv.Emit(Emit.OpCodes.Ldnull);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushScope code)
        {
            PushScope();
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushShort code)
        {
            PushShort(code.GetShort());
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushString code)
        {
            // Ldstr loads the literal string from the module's string metadata.
            mv.Emit(Emit.OpCodes.Ldstr, code.GetString());
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPushThis code)
        {
            // Argument 0 is the instance reference in an instance method.
            mv.Emit(Emit.OpCodes.Ldarg_0);
        }
        /// <summary>
        /// Stores the value on the stack into a field. The stack is the object then the value for
        /// instance fields, and only the value for static ones. Fields of types being built are
        /// found by name on the module's type builder. Native fields use the default reflection
        /// lookup, which sees only public fields. Declaring kinds other than 9 and 12 are rejected.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITPut code)
        {
            SolbevanJITField field = code.GetField();
            SolbevanJITType declaringType = field.GetDeclaringType();
            int declaringTypeKind = declaringType.GetKind();
			
			TranslateType(field.GetDeclaringType());
			TranslateType(field.GetType());
			
            switch (declaringTypeKind)
            {
                case 9:
                case 12:
                    {
                        Type nativeType = SolbevanMSILClassTranslator.GetNativeType(declaringType );
                        FieldInfo info;
						if (nativeType == null)
						{
							SolbevanMSILTypeBuilder type = this.moduleBuilder.GetType(declaringType);
						    info = type.GetField(field.GetName() );
						}
						else
						{
							info = nativeType.GetField(field.GetName() );
						}
                        Emit.OpCode opcode;
                        if (SolbevanJITModifier.IsStatic(field.GetModifiers()))
                        {
                            opcode = Emit.OpCodes.Stsfld;
                        }
                        else
                        {
                            opcode = Emit.OpCodes.Stfld;
                        }
                        mv.Emit(opcode, info);
                        break;
                    }
                case 10:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITRet code)
        {
            SolbevanJITLocal local = code.GetLocal();
            int index = this.GetLocalIndex(local );
            mv.Emit(Emit.OpCodes.Ret);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITReturn code)
        {
            mv.Emit(Emit.OpCodes.Nop);
            // TranslateCode checks whether the last node is a Return like this one to decide
            // whether it still has to append a ret.
            mv.Emit(Emit.OpCodes.Ret);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITStartLocal code)
        {
            // Marks where a local starts being used and emits no IL.
            return;
        }
        /// <summary>
        /// Stores the top of the stack into a local or a parameter. Final locals are rejected
        /// before anything is emitted. A local index is tried first, and a negative one falls back
        /// to the parameter index, which uses Starg_S with a byte operand.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITStore code)
        {            
            SolbevanJITLocal local = code.GetLocal();
            if (SolbevanJITModifier.IsFinal(local.GetModifiers()))
            {
                throw new Code.SolbevanJITBadCodeException(code);
            }
            TranslateType(local.GetType());
            int localIndex = this.GetLocalIndex(local);
            if (localIndex < 0)
            {
                localIndex = this.GetParameterIndex(local);
                if (localIndex >= 0)
                {
                    mv.Emit(Emit.OpCodes.Starg_S, (byte)localIndex);
                }
            }
            else
            {
                EmitStloc(localIndex);
            }
        }

        /// <summary>
        /// Indices 0 to 3 use the one-byte Stloc forms, and larger ones use the long Stloc form
        /// with a 16-bit operand; index 4 emits Stloc 4.
        /// </summary>
        private void EmitStloc(int index)
        {
            switch (index)
            {
                case 0:
                    mv.Emit(Emit.OpCodes.Stloc_0);
                    break;
                case 1:
                    mv.Emit(Emit.OpCodes.Stloc_1);
                    break;
                case 2:
                    mv.Emit(Emit.OpCodes.Stloc_2);
                    break;
                case 3:
                    mv.Emit(Emit.OpCodes.Stloc_3);
                    break;
                default:
                    mv.Emit(Emit.OpCodes.Stloc, (short)index);
                    break;
            }
        }

        /// <summary>
        /// Mirrors EmitStloc: indices 0 to 3 take the one-byte Ldloc forms and others the long
        /// form, so index 10 emits Ldloc 10.
        /// </summary>
        private void EmitLdloc(int index)
        {
            switch (index)
            {
                case 0:
                    mv.Emit(Emit.OpCodes.Ldloc_0);
                    break;
                case 1:
                    mv.Emit(Emit.OpCodes.Ldloc_1);
                    break;
                case 2:
                    mv.Emit(Emit.OpCodes.Ldloc_2);
                    break;
                case 3:
                    mv.Emit(Emit.OpCodes.Ldloc_3);
                    break;
                default:
                    mv.Emit(Emit.OpCodes.Ldloc, (short)index);
                    break;
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITSwitch code)
        {
            // The stack value is compared with each case value in case order and goes to the first
            // matching case. A value matching no case falls through to the br to the default.
            int length = code.GetCaseCount();
            Emit.Label[] keys = new Emit.Label[length];
            int[] values = new int[keys.Length];
            {
                int i;
                for (i = 0; i < values.Length; i++)
                {
                    Code.SolbevanJITSwitch.Case switchCase = code.GetCaseAt(i);
                    values[i] = switchCase.GetValue();
                    keys[i] = GetLabel(switchCase.GetTarget());
                }
            }
            // A fresh label stands in as the default target until a default target node is given.
            Emit.Label defaultTarget = mv.DefineLabel();
            if (code.GetDefaultTarget() != null)
            {
                defaultTarget = GetLabel(code.GetDefaultTarget());
            }
            {
                int i;
                for (i = 0; i < values.Length; i++)
                {
                    Emit.Label next = mv.DefineLabel();
                    // Traces one case: [v], Dup gives [v, v], the pushed case value gives [v, v,
                    // c], Bne_Un leaves [v] and jumps to the next test on a mismatch, and on a
                    // match Pop empties the stack before the jump. For cases 3 and 7 with value 7,
                    // the first test jumps on and the second matches.
                    mv.Emit(Emit.OpCodes.Dup);
                    PushInt(values[i]);
                    mv.Emit(Emit.OpCodes.Bne_Un, next);
                    mv.Emit(Emit.OpCodes.Pop);
                    mv.Emit(Emit.OpCodes.Br, keys[i]);
                    mv.MarkLabel(next);
                }
            }
            // After the last test the copy still on the stack is popped, so the default target is
            // reached with the stack as it was before the switch value.
            mv.Emit(Emit.OpCodes.Pop);
            mv.Emit(Emit.OpCodes.Br, defaultTarget);                        
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITTableSwitch code)
        {            
            int size = code.GetTargetCount();
            // For example, when GetOffset returns -10, offset is 10 and a stack value of 12
            // becomes 12 - 10 = 2, which selects labels[2].
            int offset = -code.GetOffset();
            Emit.Label defaultTarget = mv.DefineLabel();
            if (code.GetDefaultTarget() != null)
            {
                defaultTarget = GetLabel(code.GetDefaultTarget());
            }
            Emit.Label[] labels = new Emit.Label[size];
            {
                int i;
                for (i = 0; i < size; i++)
                {
                    labels[i] = GetLabel(code.GetTargetAt(i));
                }
            }            
            // The first case value is subtracted so the stack value becomes a zero-based index
            // into labels. Out-of-range values fall through to the default branch.
            PushInt(offset);
            mv.Emit(Emit.OpCodes.Sub);
            // Switch reads its index as unsigned, so a negative result is out of range as well and
            // falls through to the default branch, just like an index of size or more.
            mv.Emit(Emit.OpCodes.Switch, labels);            
            mv.Emit(Emit.OpCodes.Br, defaultTarget);
        }
        /// <summary>
        /// Marks the branch destination for this target. If a branch seen earlier already created
        /// the label, marking it here resolves those forward branches. The entry stays in the map
        /// for later backward branches. When the target comes first, a fresh label is defined and stored, so later
        /// backward branches to it reuse the same label.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITTarget code)
        {
            Emit.Label label = new Emit.Label();
            if (targetToLabel.ContainsKey(code))
            {
                label = targetToLabel[code];
				mv.MarkLabel(label);
                return;
            }
            label = mv.DefineLabel();
            ILOG.J2CsMapping.Collections.Generics.Collections.Put(targetToLabel, code, label);
            mv.MarkLabel(label);

        }
 
        /// <summary>
        /// Throws the exception object on the stack. Only kinds 9, 10 and 12 that are runtime
        /// subtypes of the throwable type are accepted; kind 11 and all other kinds throw a
        /// bad-code exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITThrow code)
        {
            switch (code.GetType().GetKind() )
            {
                case 9:
                case 10:
                case 12:
                    {
                        if (this.jitReflect.IsRuntimeSubTypeOf(code.GetType(), jitReflect.GetThrowableType()))
                        {
                            mv.Emit(Emit.OpCodes.Throw);
                        }
                        else
                        {
                            throw new Code.SolbevanJITBadCodeException(code);
                        }
                        break;
                    }
                case 11:
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        /// <summary>
        /// Operator 0 checks that the kind is numeric and emits nothing. Operator 1 emits Neg.
        /// Operator 2 is a bitwise not built as an xor with -1, so 5 becomes -6.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Visit(Code.SolbevanJITUnary code)
        {
            int op = code.GetOperator();
            SolbevanJITType type = code.GetType();
            int kind = type.GetKind();
            TranslateType(type);
            switch (op)
            {
                case 0:
                    {
                        switch (kind)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                            case 15:
                            case 16:
                            case 17:
                            case 18:
                            case 19:
                                {
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 1:
                    {
                        switch (kind)
                        {
                            case 2:
                            case 4:
                            case 3:
                            case 15:
                            case 5:
                            case 16:
                            case 18:
                            case 6:
                            case 7:
                            case 1:
                            case 19:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Neg);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        switch (kind)
                        {
                            case 2:
                            case 15:
                            case 3:
                            case 7:
                                {
                                    mv.Emit(Emit.OpCodes.Ldc_I4_M1);
                                    mv.Emit(Emit.OpCodes.Xor);
                                    break;
                                }
                            case 1:
                            case 16:
                            case 17:
                                {
                                    mv.Emit(Emit.OpCodes.Ldc_I4_M1);
                                    mv.Emit(Emit.OpCodes.Xor);
                                    break;
                                }
                            case 4:
                            case 18:
                                {
                                    mv.Emit(Emit.OpCodes.Ldc_I4_M1);
                                    // For the 64-bit kinds the -1 is widened with Conv_I8 first,
                                    // because Xor needs both operands of the same width.
                                    mv.Emit(Emit.OpCodes.Conv_I8);
                                    mv.Emit(Emit.OpCodes.Xor);
                                    break;
                                }
                            default:
                                {
                                    throw new Code.SolbevanJITBadCodeException(code);
                                }
                        }
                        break;
                    }
                default:
                    {
                        throw new Code.SolbevanJITBadCodeException(code);
                    }
            }
        }
        #endregion

		/// <summary>
		/// Sets the type builder that the next TranslateCode call hands to its new local indexer.
		/// </summary>
		internal void SetCurrentType(SolbevanMSILTypeBuilder cv)
		{
			this.currentTypeBuilder = cv;
		}
    }
}
