/*
 * Copies a dictionary into a Hashtable that, once built, rejects Add and indexer assignment by
 * throwing.
 */
using System;
using System.Collections;
/// <summary>
/// Summary description for ReadOnlyHashtable
/// </summary>
namespace ILOG.Rules
{
    internal class ReadOnlyHashtable : Hashtable
    {
        private bool _bReadonly;

        public ReadOnlyHashtable(IDictionary dict)
            : base(dict)
        {
            // Set after the base constructor has filled the table, so entries copied from dict are
            // not blocked.
            _bReadonly = true;
        }

        public override bool IsReadOnly
        {
            get
            {
                return _bReadonly;
            }
        }

        public override void Add(object key, object value)
        {
            if (IsReadOnly)
                throw new Exception("Readonly Collection");

            base.Add(key, value);
        }

        public override object this[object key]
        {
            set
            {
                // Only the setter is overridden; reads by key still use the base Hashtable getter.
                if (IsReadOnly)
                    throw new Exception("Readonly Collection");

                base[key] = value;
            }
        }
    }
}
