/*
 * Registry that assigns small integer indices to reflected fields, methods, constructors and
 * classes. It stores the reader, writer, invoker, constructor or tester for each in growable
 * arrays, so callers can fetch them later by index. One Hashtable serves both as the index map for
 * these reflect objects and as a store of named functions keyed by string. Each kind keeps its own
 * counter, so indices start at 0 per kind, and a repeated registration returns its earlier index.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using System.Collections;
    using ILOG.J2CsMapping.Collections;

    public sealed class IlrExecXOMSupport
    {
        /// <summary>
        /// Shared by AddFunction, which stores functions under string ids, and by the Add methods,
        /// which map reflect objects to their boxed indices.
        /// </summary>
        internal Hashtable table;
        internal int fieldIndex;
        internal IlrClassDriver_Constants.Reader[] readers;
        internal IlrClassDriver_Constants.Writer[] writers;
        internal int methodIndex;
        internal IlrClassDriver_Constants.Invoker[] invokers;
        internal int constructorIndex;
        internal IlrClassDriver_Constants.Constructor[] constructors;
        internal int testerIndex;
        internal IlrClassDriver_Constants.ClassTester[] testers;

        public IlrExecXOMSupport()
        {
            table = new Hashtable();
            fieldIndex = 0;
            // Readers and writers share fieldIndex and start at 20 slots; the other arrays start
            // at 10.
            readers = new IlrClassDriver_Constants.Reader[20];
            writers = new IlrClassDriver_Constants.Writer[20];
            methodIndex = 0;
            invokers = new IlrClassDriver_Constants.Invoker[10];
            constructorIndex = 0;
            constructors = new IlrClassDriver_Constants.Constructor[10];
            testerIndex = 0;
            testers = new IlrClassDriver_Constants.ClassTester[10];
        }

        /// <summary>
        /// Allocates an array of the same element type with index + 20 slots and copies arr into
        /// it. For index 20 on a 20-slot array, the new length is 40. The caller must cast the
        /// result back to its array type.
        /// </summary>
        private object[] Extend(int index, object[] arr)
        {
            object[] newarr = (object[])System.Array.CreateInstance(arr.GetType().GetElementType(), index + 20);
            System.Array.Copy(arr, 0, newarr, 0, arr.Length);
            return newarr;
        }

        private void SetField(int index, IlrReflectField field)
        {
            // Readers and writers are grown together so the same index stays valid in both.
            if (index >= readers.Length)
            {
                readers = (IlrClassDriver_Constants.Reader[])Extend(index, readers);
                writers = (IlrClassDriver_Constants.Writer[])Extend(index, writers);
            }

            readers[index] = field.GetReader();
            writers[index] = field.GetWriter();
        }

        private void SetMethod(int index, IlrReflectMethod method)
        {
            if (index >= invokers.Length)
            {
                invokers = (IlrClassDriver_Constants.Invoker[])Extend(index, invokers);
            }

            invokers[index] = method.GetInvoker();
        }

        private void SetConstructor(int index, IlrReflectConstructor cons)
        {
            if (index >= constructors.Length)
            {
                constructors = (IlrClassDriver_Constants.Constructor[])Extend(index, constructors);
            }

            constructors[index] = cons.GetCreator();
        }

        private void SetTester(int index, IlrReflectClass clazz)
        {
            if (index >= testers.Length)
            {
                testers = (IlrClassDriver_Constants.ClassTester[])Extend(index, testers);
            }

            testers[index] = clazz.GetTester();
        }

        public void AddFunction(string fid, object function)
        {
            ILOG.J2CsMapping.Collections.Collections.Put(table, fid, function);
        }

        public object GetFunction(string fid)
        {
            return table[fid];
        }

        /// <summary>
        /// A field seen before keeps its index, but its reader and writer are fetched again and
        /// overwrite the stored ones. A new field takes the next fieldIndex value, so the first
        /// three distinct fields get 0, 1 and 2.
        /// </summary>
        public int AddField(IlrReflectField field)
        {
            int? i = (int?)table[field];
            if (!i.HasValue)
            {
                i = fieldIndex++;
                ILOG.J2CsMapping.Collections.Collections.Put(table, field, i);
            }

            int value = i.Value;
            SetField(value, field);
            return value;
        }

        public int AddMethod(IlrReflectMethod method)
        {
            int? i = (int?)table[method];
            if (!i.HasValue)
            {
                i = methodIndex++;
                ILOG.J2CsMapping.Collections.Collections.Put(table, method, i);
            }

            int value = i.Value;
            SetMethod(value, method);
            return value;
        }

        public int AddConstructor(IlrReflectConstructor cons)
        {
            int? i = (int?)table[cons];
            if (!i.HasValue)
            {
                i = constructorIndex++;
                ILOG.J2CsMapping.Collections.Collections.Put(table, cons, i);
            }

            int value = i.Value;
            SetConstructor(value, cons);
            return value;
        }

        public int AddTester(IlrReflectClass clazz)
        {
            int? i = (int?)table[clazz];
            if (!i.HasValue)
            {
                i = testerIndex++;
                ILOG.J2CsMapping.Collections.Collections.Put(table, clazz, i);
            }

            int value = i.Value;
            SetTester(value, clazz);
            return value;
        }

        /// <summary>
        /// Only the array's own bounds check applies: an in-range index never returned by AddField
        /// gives null, and a larger one throws IndexOutOfRangeException.
        /// </summary>
        public IlrClassDriver_Constants.Reader GetReader(int index)
        {
            return readers[index];
        }

        public IlrClassDriver_Constants.Writer GetWriter(int index)
        {
            return writers[index];
        }

        public IlrClassDriver_Constants.Invoker GetInvoker(int index)
        {
            return invokers[index];
        }

        public IlrClassDriver_Constants.Constructor GetConstructor(int index)
        {
            return constructors[index];
        }

        public IlrClassDriver_Constants.ClassTester GetTester(int index)
        {
            return testers[index];
        }
    }
}
