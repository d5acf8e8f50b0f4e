namespace ILOG.CoreRuleEngine.Util.Resources
{
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.IO;
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using ICollection = System.Collections.ICollection;
    using Specialized = System.Collections.Specialized;

    /// <summary>
    /// Settings store. Values live in table under string keys. names keeps each distinct meta.name
    /// value seen, in the order it was first loaded. The parser and the assembly used for resource
    /// lookup are not serialized.
    /// </summary>
    [Serializable]
    public sealed class IlrResources
    {
        const string NameProperty = "meta.name";
        const string SystemProperty = "ilog.rules.engine.config.file";
        const string TheFileName = "engine.conf";
        /// <summary>
        /// Shared instance. GetCurrentConfiguration creates it on the first call; later calls
        /// return the same object.
        /// </summary>
        static IlrResources current = null;
        IDictionary<string, string> currentConfiguration = new Dictionary<string, string>();
        ArrayList names;
        Hashtable table;
        /// <summary>
        /// ReadObject recreates the parser after deserialization, because it is not serialized.
        /// </summary>
        [NonSerialized]
        IlrPropertyParser parser;
        [NonSerialized]
        Assembly classLoader;
        public IlrResources()
            : this(true)
        {
        }
        /// <summary>
        /// Passing false gives an empty store that reads no embedded or external file.
        /// </summary>
        public IlrResources(bool init)
        {
            this.names = new ArrayList();
            this.table = new Hashtable();
            this.parser = new IlrPropertyParser();
            if (init)
            {
                InitResources();
            }
        }
        public IlrResources(TextReader reader)
        {
            this.names = new ArrayList();
            this.table = new Hashtable();
            this.parser = new IlrPropertyParser();
            this.Load(reader);
        }
        /// <summary>
        /// Hashtable.Clone and ArrayList.Clone are shallow, so stored arrays are shared with
        /// initial. currentConfiguration is not copied; the copy starts with an empty one.
        /// </summary>
        public IlrResources(IlrResources initial)
        {
            this.names = (ArrayList)initial.names.Clone();
            this.table = (Hashtable)initial.table.Clone();
            this.parser = new IlrPropertyParser();
            this.classLoader = initial.classLoader;
        }
        /// <summary>
        /// The encoding comes from the ilog.rules.engine.encoding entry. Without it the reader uses
        /// the StreamReader default, while CreateWriter uses UTF-16. An unknown encoding name makes
        /// Encoding.GetEncoding throw.
        /// </summary>
        public StreamReader CreateReader(Stream stream)
        {
            string name = GetString("ilog.rules.engine.encoding", null);
            if (name == null)
            {
                return new StreamReader(stream);
            }
            else
            {
                return new StreamReader(stream, System.Text.Encoding.GetEncoding(name));
            }
        }
        public StreamWriter CreateWriter(Stream stream)
        {
            string name = GetString("ilog.rules.engine.encoding", null);
            if (name == null)
            {
                return new StreamWriter(stream, System.Text.Encoding.Unicode);
            }
            else
            {
                return new StreamWriter(stream, System.Text.Encoding.GetEncoding(name));
            }
        }
        /// <summary>
        /// Looks in the assembly set by SetClassLoader, or else in this one. Returns null when no
        /// resource has that name.
        /// </summary>
        public Stream GetResourceAsStream(String name)
        {
            Stream str = null;
            Assembly cl = null;
            if (classLoader == null)
            {
                cl = Assembly.GetExecutingAssembly();
            }
            else
            {
                cl = classLoader;
            }
            str = cl.GetManifestResourceStream(name);
            return str;
        }
        public Assembly GetClassLoader()
        {
            return classLoader;
        }
        public void SetClassLoader(Assembly cl)
        {
            classLoader = cl;
        }
        /// <summary>
        /// Loads the embedded defaults. A failure is only printed to standard error and never
        /// rethrown.
        /// </summary>
        private void LoadPrivatePackage()
        {
            Stream str = GetResourceAsStream("/ilog/rules/engine/" + TheFileName);
            if (str != null)
            {
                try
                {
                    System.IO.TextReader reader = new StreamReader(str, System.Text.Encoding.GetEncoding("ASCII"));
                    InternalLoad(reader);
                    reader.Close();
                    str.Close();
                }
                catch (System.Exception e)
                {
                    System.Console.Error.WriteLine(e.StackTrace);
                }
            }
        }
        /// <summary>
        /// The embedded defaults are parsed first, then the external file into the same table. The
        /// file path comes from app settings. Only when that is null or empty is the value set by
        /// SetToCurrentConfiguration used. During construction that dictionary is still empty, so
        /// the second branch matters only when this is called again later. A missing file throws
        /// here.
        /// </summary>
        public void InitResources()
        {
            LoadPrivatePackage();

            string file = GetFromAppSettings(SystemProperty);
            if (file != null && file != (""))
            {
                System.IO.TextReader reader = new StreamReader(file);
                InternalLoad(reader);
                reader.Close();
            }
            else
            {
                file = GetFromCurrentConfiguration(SystemProperty);
                if (file != null && file != (""))
                {
                    System.IO.TextReader reader = new StreamReader(file);
                    InternalLoad(reader);
                    reader.Close();
                }
            }
        }
        /// <summary>
        ///  Write the entire resources to the stream.
        /// </summary>
        internal void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
        }
        /// <summary>
        /// Read the entire resources from the stream.
        /// </summary>
        internal void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            this.parser = new IlrPropertyParser();
        }
        public void Clear()
        {
            this.names.Clear();
            this.table.Clear();
        }
        /// <summary>
        /// Only the embedded defaults are reloaded; the external file is not read again.
        /// </summary>
        public void ClearToDefaults()
        {
            this.Clear();
            this.LoadPrivatePackage();
        }
        /// <summary>
        /// Names are merged without duplicates. Hashtable.Add throws ArgumentException for a key
        /// already present here, and the keys copied before it stay.
        /// </summary>
        public void PutAll(IlrResources resources)
        {
            for (int i = 0; i < resources.names.Count; i++)
            {
                String name = (String)resources.names[i];

                if (!names.Contains(name))
                    names.Add((System.Object)(name));
            }

            foreach (System.Object o in resources.table.Keys)
                table.Add(o, resources.table[o]);
        }
        public ICollection EntrySet()
        {
            return this.table.Values;
        }
        public ICollection KeySet()
        {
            return this.table.Keys;
        }
        /// <summary>
        /// meta.name is read from the whole table after parsing. If the new file lacks it, the
        /// earlier name is seen again and skipped as a duplicate. The reader is always closed here.
        /// </summary>
        private bool InternalLoad(TextReader reader)
        {
            bool ok = parser.Parse(reader, table);
            String name = GetString(IlrResources.NameProperty, null);

            if (name != null && !names.Contains(name))
                names.Add(name);

            reader.Close();

            return ok;
        }
        /// <summary>
        /// Only IOException becomes false; other exceptions reach the caller.
        /// </summary>
        public bool Load(TextReader reader)
        {
            try
            {
                return this.InternalLoad(reader);
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        public bool Load(Stream str)
        {
            try
            {
                TextReader reader = this.CreateReader(str);
                bool result = this.InternalLoad(reader);
                str.Close();
                return result;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        public bool Load(System.String filename)
        {
            try
            {
                FileStream istr = File.OpenRead(filename);
                TextReader reader = this.CreateReader(istr);
                bool ok = Load(reader);
                istr.Close();
                return ok;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
        /// <summary>
        /// Maps a dotted name to a resource path, e.g. "a.b.c" gives "/a/b/c/engine.conf". pkg must
        /// be non-empty. Returns false when no such resource exists.
        /// </summary>
        public bool ForPackage(System.String pkg)
        {
            char[] name = pkg.ToCharArray();
            int len = name.Length;

            StringBuilder sb = new StringBuilder(len + 20);

            if (name[0] != '/')
            {
                sb.Append('/');
            }

            for (int i = 0; i < len; i++)
            {
                sb.Append((name[i] == '.') ? '/' : name[i]);
            }

            if (name[len - 1] != '/')
            {
                sb.Append('/');
            }

            sb.Append(TheFileName);
            Stream str = GetResourceAsStream(sb.ToString());

            if (str == null)
            {
                return false;
            }

            return Load(str);
        }
        public bool ForClass(Type cl)
        {
            return true;
        }
        public bool ForObject(System.Object obj)
        {
            return ForClass(obj.GetType());
        }
        public System.String[] GetNames()
        {
            int len = names.Count;
            String[] result = new String[len];

            names.CopyTo(result);
            return result;
        }
        /// <summary>
        /// Returns the most recently added name, or null when none was loaded.
        /// </summary>
        public System.String GetName()
        {
            int n = this.names.Count;

            if (n != 0)
                return (String)this.names[(n) - 1];
            return null;
        }
        public bool ContainsName(System.String name)
        {
            return this.names.Contains(name);
        }
        public static IlrResources GetCurrentConfiguration()
        {
            if (current == null)
            {
                current = new IlrResources();
            }
            return current;
        }
        /// <summary>
        /// Drops every value set through SetToCurrentConfiguration.
        /// </summary>
        public void Init()
        {

            this.currentConfiguration = new Dictionary<String, System.String>();
        }
        public void SetToCurrentConfiguration(String key, String value)
        {
            this.currentConfiguration[key] = value;
        }
        public String GetFromCurrentConfiguration(String key)
        {
            if (this.currentConfiguration.ContainsKey(key))
                return this.currentConfiguration[key];
            return null;
        }

        public String GetFromCurrentConfiguration(String key, System.String defvalue)
        {
            return GetFromCurrentConfiguration(key) ?? defvalue;
        }
        /// <summary>
        /// Lookup order is app settings, then current configuration, then defvalue; table is not
        /// consulted.
        /// </summary>
        public String GetFromConfiguration(String key, System.String defvalue)
        {
            String value = GetFromAppSettings(key);
            if (value == null)
                return GetFromCurrentConfiguration(key) ?? defvalue;
            return value;
        }
        public String GetFromAppSettings(String key)
        {
            return ConfigurationManager.AppSettings.Get(key);
        }
        /// <summary>
        /// An empty value counts as unset. Boolean.Parse accepts only true or false,
        /// case-insensitive, and throws FormatException otherwise.
        /// </summary>
        public Boolean GetBoolFromAppSettings(String key, bool def)
        {
            String str = GetFromAppSettings(key);
            if (str != null && !str.Equals(""))
            {
                return Boolean.Parse(str);
            }
            return def;
        }
        public System.Object Get(String key, System.Object def)
        {
            System.Object result = this.table[key];
            return result ?? def;
        }
        /// <summary>
        /// Returns a copy, so callers cannot alter the stored array. The stored value must be an
        /// object[], or the cast throws.
        /// </summary>
        public System.Object[] GetArray(String key, System.Object[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;

            System.Object[] copy = new System.Object[len];
            System.Array.Copy(value, 0, copy, 0, len);
            return copy;
        }
        public System.String GetString(String key, String def)
        {
            String result = (String)this.table[key];
            return result ?? def;
        }
        public System.String[] GetStringArray(String key, System.String[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;

            System.String[] copy = new System.String[len];
            System.Array.Copy(value, 0, copy, 0, len);
            return copy;
        }
        /// <summary>
        /// App settings are read only when the key is absent from table. A stored value must be a
        /// boxed bool.
        /// </summary>
        public bool GetBoolean(String key, bool def)
        {
            System.Object result = this.table[key];

            if (result == null)
            {
                String str = GetFromAppSettings(key);
                if (str != null && !str.Equals(""))
                    return Boolean.Parse(str);
            }

            return (result != null) ? (bool)result : def;
        }
        public bool[] GetBooleanArray(String key, bool[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            bool[] copy = new bool[len];

            for (int i = 0; i < len; i++)
            {
                // Only elements equal to boxed true give true; the string "true" gives false.
                copy[i] = true.Equals(value[i]);
            }
            return copy;
        }
        public char GetChar(String key, char def)
        {
            // The scalar getters unbox, so the stored type must match exactly. A value stored with
            // PutInt and read with GetLong throws InvalidCastException.
            System.Object result = this.table[key];
            return (result != null) ? (char)result : def;
        }
        public char[] GetCharArray(String key, char[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            char[] copy = new char[len];

            for (int i = 0; i < len; i++)
            {
                copy[i] = (char)value[i];
            }
            return copy;
        }
        public int GetInt(String key, int def)
        {
            System.Object result = this.table[key];
            return (result != null) ? (int)result : def;
        }
        public int[] GetIntArray(String key, int[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            int[] copy = new int[len];

            for (int i = 0; i < len; i++)
            {
                // The array getters use Convert, so mixed numeric types and numeric strings are
                // accepted.
                copy[i] = System.Convert.ToInt32(value[i]);
            }
            return copy;
        }
        public long GetLong(String key, long def)
        {
            System.Object result = this.table[key];
            return (result != null) ? (long)result : def;
        }
        public long[] GetLongArray(String key, long[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            long[] copy = new long[len];

            for (int i = 0; i < len; i++)
            {
                copy[i] = System.Convert.ToInt64(value[i]);
            }
            return copy;
        }
        public float GetFloat(String key, float def)
        {
            System.Object result = this.table[key];
            return (result != null) ? (float)result : def;
        }
        public float[] GetFloatArray(String key, float[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            float[] copy = new float[len];

            for (int i = 0; i < len; i++)
            {
                copy[i] = Convert.ToSingle(value[i]);
            }
            return copy;
        }
        public double GetDouble(String key, double def)
        {
            System.Object result = this.table[key];
            return (result != null) ? (double)result : def;
        }
        public double[] GetDoubleArray(String key, double[] def)
        {
            System.Object[] value = (System.Object[])this.table[key];
            if (value == null)
            {
                return def;
            }

            int len = value.Length;
            double[] copy = new double[len];

            for (int i = 0; i < len; i++)
            {
                copy[i] = System.Convert.ToDouble(value[i]);
            }
            return copy;
        }
        public System.Object Remove(String key)
        {
            return Collections.Remove(this.table, key);
        }
        public bool ContainsKey(System.String key)
        {
            return this.table.ContainsKey(key);
        }
        public void Put(String key, System.Object value)
        {
            this.table[key] = value;
        }
        public void PutString(String key, String value)
        {
            this.table[key] = value;
        }
        public void PutBoolean(String key, bool value)
        {
            this.table[key] = value ? true : false;
        }
        public void PutChar(String key, char value)
        {
            this.table[key] = value;
        }
        public void PutInt(String key, int value)
        {
            this.table[key] = value;
        }
        public void PutLong(String key, long value)
        {
            this.table[key] = value;
        }
        public void PutFloat(String key, float value)
        {
            this.table[key] = value;
        }
        public void PutDouble(String key, double value)
        {
            this.table[key] = value;
        }
        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            // Writes the same fields as WriteObject: all but the non-serialized ones.
            MemberInfo[] members = FormatterServices.GetSerializableMembers(typeof(IlrResources), ctx);
            object[] values = FormatterServices.GetObjectData(this, members);
            for (int i = 0; i < members.Length; i++)
                info.AddValue(members[i].Name, values[i]);
        }
    }
}
