/*
 * Assigns IL slot numbers to the JIT locals and parameters of the method whose ILGenerator it
 * wraps. A local gets a LocalBuilder declared on the generator and is found again through a
 * dictionary. Parameters are simply numbered in the order they are pushed. A lookup of an unknown
 * local or parameter returns -1. Clear resets both maps for a new method, and SetStatic must run
 * before the first PushParameter.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    public class SolbevanMSILLocalVariableIndexer
    {
        private ILGenerator generator;

        private IDictionary<SolbevanJITLocal, LocalBuilder> locals;

        private IDictionary<SolbevanJITLocal, int> parameters;

        /// <summary>
        /// Argument 0 of an instance method is this, so declared parameters start at 1.
        /// </summary>
        private int parameterIndex = 1;

        private SolbevanMSILTypeBuilder typeBuilder;

        private SolbevanMSILModuleBuilder moduleBuilder;


        public SolbevanMSILLocalVariableIndexer(ILGenerator generator, SolbevanMSILTypeBuilder typeBuilder, SolbevanMSILModuleBuilder moduleBuilder)
        {
            this.generator = generator;
            this.typeBuilder = typeBuilder;
            this.moduleBuilder = moduleBuilder;
            locals = new Dictionary<SolbevanJITLocal, LocalBuilder>();
            parameters = new Dictionary<SolbevanJITLocal, int>();
        }

        internal void Clear()
        {
            locals = new Dictionary<SolbevanJITLocal, LocalBuilder>();
            parameters = new Dictionary<SolbevanJITLocal, int>();
            // Numbering restarts at the instance default, so a following static method needs
            // SetStatic again.
            parameterIndex = 1;
        }

        internal void PushScope()
        {
            // Each PushScope must be matched by a PopScope so the generator's scopes stay properly
            // nested.
            generator.BeginScope();
        }

        internal void PopScope()
        {
            generator.EndScope();
        }

        internal int PushLocal(SolbevanJITLocal local)
        {           
            Type t = SolbevanMSILClassTranslator.GetNativeType(local.GetType());
            if (t == null)
            {
                // An array resolves its component type first and then wraps it. Rank 1 uses
                // MakeArrayType() to get a single-dimension zero-based vector such as T[], while
                // rank 2 gives T[,]. MakeArrayType(1) would produce a different, non-vector array
                // type.
                if (local.GetType().IsArray())
                {
                    int rank = local.GetType().GetDimensionCount();
                    t = SolbevanMSILClassTranslator.GetNativeType(local.GetType().GetComponentType());
                    if (t == null) t = moduleBuilder.GetType(local.GetType().GetComponentType()).GetTypeBuilder();
                    t = rank == 1 ? t.MakeArrayType() : t.MakeArrayType(rank);
                }
                else
                {
                    t = SolbevanMSILClassTranslator.GetNativeType(local.GetType());
                    if (t == null) t = moduleBuilder.GetType(local.GetType()).GetTypeBuilder();

                }
            }


            // The local is not pinned. Pushing the same local again declares a new slot, and the
            // map then points at the newer one.
            LocalBuilder builder = generator.DeclareLocal(t, false);
            locals[local] = builder;
            return builder.LocalIndex;
        }

        internal int GetLocalIndex(SolbevanJITLocal local)
        {
            try
            {
                // A missing key throws, and that exception is turned into the -1 result.
                return locals[local].LocalIndex;
            }
            catch (Exception)
            {
                return -1;
            }
            
        }

        internal SolbevanJITLocal PopLocal()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int PushParameter(SolbevanJITLocal local)
        {
            // Post-increment: in an instance method the first parameter gets 1 and the second gets
            // 2. After SetStatic the first gets 0.
            parameters[local] = parameterIndex++;
            return parameters[local];
        }

        internal int GetParameterIndex(SolbevanJITLocal local)
        {
            try
            {
                return parameters[local];
            }
            catch (Exception)
            {
                return -1;
            }

        }

        /// <summary>
        /// A static method has no this argument, so numbering starts at 0. The bool argument is not
        /// read.
        /// </summary>
        internal void SetStatic(bool p)
        {
            parameterIndex = 0;
        }
    }
}
