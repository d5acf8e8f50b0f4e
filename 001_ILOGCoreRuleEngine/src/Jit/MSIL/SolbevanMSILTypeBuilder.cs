/*
 * Wraps one TypeBuilder being emitted, along with lookup tables that let later passes find the
 * fields, constructors and methods defined on it. Fields are keyed by name. Methods and
 * constructors are keyed by a string made of a name followed by each parameter type's FullName,
 * with constructors using <init> or <init>Static as the name. The same class can also stand for an
 * array of an emitted type: it then keeps the element's TypeBuilder, a rank and, for arrays of
 * arrays, a component view, and builds the array Type on demand. Finalize calls CreateType once
 * all members are in place.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    public class SolbevanMSILTypeBuilder
    {       
        private TypeBuilder typeBuilder;

        private IDictionary<string, FieldBuilder> fieldsStore;

        private IDictionary<string, ConstructorBuilder> constsStore;

        private IDictionary<string, MethodBuilder> methodsStore;

        public SolbevanMSILTypeBuilder(TypeBuilder typeBuilder)
        {
            this.typeBuilder = typeBuilder;
            fieldsStore = new Dictionary<string, FieldBuilder>();
            constsStore = new Dictionary<string, ConstructorBuilder>();
            methodsStore = new Dictionary<string, MethodBuilder>();
        }
        /// <summary>

        /// Rank of the type -1 if it's not an array type     
        /// </summary>

        private int rank = -1;

        /// <summary>
        /// Array view that is the component of this one, for an array of arrays; null otherwise.
        /// </summary>
        private SolbevanMSILTypeBuilder component;


        /// <summary>
        /// Array view: componentType is the element builder, and rank replaces the default of -1.
        /// </summary>
        public SolbevanMSILTypeBuilder(TypeBuilder componentType, int rank)
        {
            this.typeBuilder = componentType;
            fieldsStore = new Dictionary<string, FieldBuilder>();
            constsStore = new Dictionary<string, ConstructorBuilder>();
            methodsStore = new Dictionary<string, MethodBuilder>();
            this.rank = rank;
        }


        public bool IsArray()
        {
            return (rank != -1);
        }


        public Type GetTypeBuilder()
        {      
            // Example: element T with rank 1 gives T[]. Calling MakeArrayType(2) on that view sets
            // it as the component, which gives a two-dimensional array whose elements are T[].
            if (rank != -1)
            {
                Type element = component != null ? component.GetTypeBuilder() : typeBuilder;
                return rank == 1 ? element.MakeArrayType() : element.MakeArrayType(rank);
            }
            else
            {
                return typeBuilder;
            }
        }


        public FieldBuilder GetField(string name)
        {
            // Throws KeyNotFoundException for a name that was never added.
            return fieldsStore[name];
        }

        public void AddField(FieldBuilder fBuilder)
        {
            fieldsStore[fBuilder.Name] = fBuilder;
        }

        public Type GetSuperClass()
        {
            return typeBuilder.BaseType;
        }


        internal void AddMethod(MethodBuilder mBuidler, Type[] parameterTypes)
        {
            // A later method with the same name and parameter types replaces the earlier entry,
            // because the return type is not part of the key.
            methodsStore[buildSignature(mBuidler.Name, parameterTypes)] = mBuidler;
        }

        internal void AddConstructor(ConstructorBuilder cBuidler, MethodAttributes attrs, Type[] parameterTypes)
        {
            // A static constructor gets its own key, so it does not collide with an instance
            // constructor that has the same parameters.
            if ((attrs & MethodAttributes.Static) == MethodAttributes.Static)
            {
                constsStore[buildSignature("<init>Static", parameterTypes)] = cBuidler;
            }
            else
            {
                constsStore[buildSignature("<init>", parameterTypes)] = cBuidler;
            }

        }

        internal MethodInfo GetMethod(string name, Type[] parameterTypes)
        {
            return methodsStore[buildSignature(name, parameterTypes)];
        }

        private string buildSignature(string name, Type[] parameterTypes)
        {
            // Parts are joined with no separator, so Run with Int32 and String gives
            // RunSystem.Int32System.String. An empty array gives just the name.
            string strSignature = name;
            foreach (Type t in parameterTypes)
            {
                strSignature += t.FullName;
            }
            return strSignature;
        }

        private string buildSignature(string name, ParameterInfo[] parameterInfos)
        {
            // Copies the parameter types out so the key matches one built from a Type array.
            Type[] paramTypes = new Type[parameterInfos.Length];
            int i = 0;
            foreach (ParameterInfo paramInfo in parameterInfos)
            {
                paramTypes[i++] = paramInfo.ParameterType;
            }
            return buildSignature(name, paramTypes);
        }
   
        /// <summary>
        /// Returns null when nothing matches. An instance lookup falls back to the static key, so
        /// it can return a static constructor with the same parameter types.
        /// </summary>
        internal ConstructorInfo GetConstructor(Type[] parameterTypes, MethodAttributes attrs)
        {
            if ((attrs & MethodAttributes.Static) == MethodAttributes.Static)
            {
                string signature = buildSignature("<init>Static", parameterTypes);
                if (constsStore.ContainsKey(signature))
                    return constsStore[signature];
            }
            else
            {
                string signature = buildSignature("<init>", parameterTypes);
                if (constsStore.ContainsKey(signature))
                    return constsStore[signature];
                signature = buildSignature("<init>Static", parameterTypes);
                if (constsStore.ContainsKey(signature))
                    return constsStore[signature];
                else return null;
            }           

            return null;
        }

        internal void Finalize()
        {
            try
            {
                // Any exception from CreateType is written to the console and not rethrown.
                typeBuilder.CreateType();
            }
            catch (TypeLoadException exc)
            {
                System.Console.WriteLine(exc);
            }
            catch (Exception exc)
            {
                System.Console.WriteLine(exc);
            }
        }

        internal SolbevanMSILTypeBuilder MakeArrayType(int p)
        {
           // The new view shares this view's element TypeBuilder and gets rank p. If this view is
           // itself an array, it becomes the component, which gives an array of arrays.
           SolbevanMSILTypeBuilder array = new SolbevanMSILTypeBuilder(typeBuilder, p);
           if (rank != -1) array.component = this;
           return array;
        }
    }
}
