/*
 * Converts between rule-engine values and their text form. Parse turns a string into a value of a
 * given runtime Type or object-model IlrType, Format and its variants turn a value into an
 * escaped, literal-like string, and IsSupported reports whether Parse has any route for a type.
 * Formats are kept in two registries, one keyed by runtime Type and one by IlrType, and each is
 * scanned in registration order for the first key assignable from the requested type. When an
 * IlrType has no format of its own, GetInheritedNativeClass walks its superclass chain to a
 * runtime Type, using the name table that InitDefaultFormats fills, and parsing continues with the
 * Type overload. That overload falls back to built-in parsers, then to a string constructor or a
 * static valueOf found by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Text;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Bom.Util
{ 
    /// <summary>
    /// Holds the format registries for one object model. The parse and support checks lock a shared
    /// Type object around lookups, because GetFormat(IlrType) can change the registries while it
    /// reads them.
    /// </summary>
    [Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrFormat : IlrSerializable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        private const string DateFormat = "M/d/yyyy H:mm";
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrObjectModel objectModel;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<Type> classes;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<IlFormat> formats;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<IlrType> ilrTypes;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IList<IlFormat> ilrFormats;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary<string, IlFormat> classnameToFormat;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IDictionary<string, Object> classnameToJavaClass;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFormat(IlrObjectModel objectModel) 
		{

            // Both dictionaries are created before InitDefaultFormats runs, since that method
            // writes into classnameToJavaClass.
            classnameToJavaClass = new Dictionary<string, Object>();
            classnameToFormat = new Dictionary<string, IlFormat>();

            // The object model must be stored and both Type lists created before
            // InitDefaultFormats. InitDefaultDateFormat reads the model's resources and locale,
            // and SetFormat appends to classes and formats.
            this.objectModel = objectModel;
			classes = new List<Type>();
			formats = new List<IlFormat>();
			InitDefaultFormats();
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitDefaultDateFormat()
        {
            string key = "ilog.rules.engine.dateFormat";
            // The value read under this key, with DateFormat as the fallback argument, becomes the
            // pattern of the DateTime format.
            string val = objectModel.GetResources().GetString(key,
                                                              DateFormat);
            // The formatter is built with the model's locale and registered for DateTime.
            // ApplyDatePattern later changes this same instance in place.
            SimpleDateFormat dateFormat = new SimpleDateFormat(val, objectModel.GetLocale());
            SetFormat(typeof(DateTime), dateFormat);
        }

		/// <summary>
		/// Finds the format for an IlrType in two stages. First, pending name-keyed formats whose
		/// class now resolves are moved into the IlrType registry. Then ilrTypes is scanned in
		/// registration order and the first entry assignable from type wins. For example, if
		/// formats are registered for A and then for its subclass B, a request for B returns A's
		/// format, because A is checked first and is assignable from B. Returns null when nothing
		/// matches.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlFormat GetFormat(IlrType type) 
		{
            // Skipped entirely once the pending map has been drained and nulled.
            if (classnameToFormat != null) 
            {
                // The iteration runs over a ListSet copy of the entries. The entry is removed
                // from the map, and SetFormat runs while the walk is still in progress.
                IIterator<KeyValuePair<string, IlFormat>> clazzIt =
                    new IteratorAdapter<KeyValuePair<string,IlFormat>>(new ListSet<KeyValuePair<string,IlFormat>>(classnameToFormat).GetEnumerator());
                while (clazzIt.HasNext()) 
                {
                    KeyValuePair<string, IlFormat> entry = clazzIt.Next();
                    string className = entry.Key;
                    // Names are resolved against the requested type's object model, not the one
                    // given to the constructor. A name that does not resolve stays pending for a
                    // later call.
                    IlrType ilrType = type.GetObjectModel().GetType(className);
                    if (ilrType != null) 
                    {
                        IlFormat format = entry.Value;
                        // Removing the entry before SetFormat means a moved format is not
                        // registered again on later calls.
                        classnameToFormat.Remove(className);
                        SetFormat(ilrType, format);
                    }
                }
                // Nulling the empty map lets later calls skip the pending stage. This also happens
                // to a map that was empty from the start.
                if (classnameToFormat.Count == 0) 
                {
                    classnameToFormat = null;
                }
            }
            if (ilrTypes != null) 
            {
                int size = ilrTypes.Count;
                for (int i = 0; i < size; i++) 
                {
                    IlrType curType = ilrTypes[i];
                    // IsAssignableFrom lets a format registered for a superclass serve every
                    // subclass. The order of SetFormat calls therefore matters when several
                    // registered types match.
                    if (curType.IsAssignableFrom(type)) 
                    {
                        return ilrFormats[i];
                    }
                }
            }
            return null;
            
		}
        /// <summary>
        /// Registers or replaces the format for an IlrType. An existing entry is matched by
        /// reference identity and replaced in place, so it keeps its scan position. Otherwise the
        /// pair is appended, and both lists are allocated on first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFormat(IlrType type, IlFormat format) 
        {
            if (ilrTypes != null) 
            {
                int size = ilrTypes.Count;
                for (int i = 0; i < size; i++) 
                {
                    IlrType curType = ilrTypes[i];
                    // The casts to object force reference comparison, so two distinct IlrType
                    // objects for the same class count as different keys.
                    if ((object)curType == (object)type) 
                    {
                        ilrTypes[i] = type;
                        ilrFormats[i] = format;
                        return;
                    }
                }
            } 
            else 
            {
                ilrTypes = new List<IlrType>();
                ilrFormats = new List<IlFormat>();
            }
            ilrTypes.Add(type);
            ilrFormats.Add(format);
        }
        /// <summary>
        /// Scans classes in registration order and returns the format of the first entry assignable
        /// from aclass, or null. A format registered for object would match every type, so any
        /// entry behind it would never be reached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlFormat GetFormat(Type aclass) 
        {
            int size = classes.Count;
            for (int i = 0; i < size; i++) 
            {
                Type curClass = classes[i];
                if (curClass.IsAssignableFrom(aclass)) 
                {
                    return formats[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces the format for an equal Type in place, keeping its position, or appends a new
        /// pair to classes and formats.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFormat(Type aclass, IlFormat format) 
        {
            int size = classes.Count;
            for (int i = 0; i < size; i++) 
            {
                Type curClass = classes[i];
                if (curClass == aclass) 
                {
                    classes[i] = aclass;
                    formats[i] = format;
                    return;
                }
            }
            classes.Add(aclass);
            formats.Add(format);
        }
        /// <summary>
        /// Returns the Type-keyed formats as an array in registration order. Formats registered
        /// through the IlrType overload are not included.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlFormat[] GetFormats() 
        {
            int size = formats.Count;
            IlFormat[] result = new IlFormat[size];
            return ILOG.J2CsMapping.Collections.Generics.Collections.ToArray(formats, result);
        }
        /// <summary>
        /// Changes the pattern of the SimpleDateFormat found for DateTime in place, so later
        /// DateTime parsing and formatting through it use the new pattern. The call throws
        /// InvalidCastException if the lookup returns another kind of format, and
        /// NullReferenceException if it returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ApplyDatePattern(string pattern) 
        {
            ((SimpleDateFormat) GetFormat(typeof(DateTime))).ApplyPattern(pattern);
        }
        /// <summary>
        /// Parses source into a value of the given IlrType. A format found for the type itself
        /// comes first. Otherwise the type is mapped to a runtime Type by GetInheritedNativeClass
        /// and parsed with the Type overload. Only IlrMissingFormatException from that overload is
        /// caught, so the error thrown names the IlrType rather than the runtime class. Parser
        /// errors such as FormatException pass through.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Parse(IlrType type, string source)
        {
            // GetFormat(IlrType) may move pending formats into the registry, so the lookup runs
            // under the lock. Monitor locks are reentrant, so the nested Parse(Type) taking the
            // same lock does not block.
            lock (typeof (DateFormat))
            {
                IlFormat format = GetFormat(type);
                if (format != null)
                {
                    return format.ParseObject(source);
                }
                Type fromClass = GetInheritedNativeClass(type);
                if (fromClass != null)
                {
                    try
                    {
                        return Parse(fromClass, source);
                    }
                    catch (IlrMissingFormatException)
                    {
                    }
                }
                throw new IlrMissingFormatException("no format for type "
                                                    + type.GetFullyQualifiedName());
            }
        }
        /// <summary>
        /// Follows the same route as Parse(IlrType). It returns true if the type has its own
        /// format, otherwise the answer for its inherited runtime Type, and false when no runtime
        /// Type is found.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSupported(IlrType type)
        {
            lock (typeof (DateFormat))
            {
                if (GetFormat(type) != null)
                {
                    return true;
                }
                Type fromClass = GetInheritedNativeClass(type);
                if (fromClass != null)
                {
                    return IsSupported(fromClass);
                }
            }
            return false;
        }
        /// <summary>
        /// Reports whether Parse(Type) has a route for aclass, checking in the same order: a
        /// registered format, then built-in primitives and decimal, then the SOAP schema types,
        /// then org.apache.axis types with a one-string constructor, and finally a static
        /// valueOf(string). True does not mean that every string parses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSupported(Type aclass)
        {
            lock (typeof(DateFormat))
            {
                // Only the registry lookup is locked; the later checks read no fields of this
                // object.
                if (GetFormat(aclass) != null) return true;
            }
            if (aclass == typeof(string) || aclass == typeof (bool) ||
                aclass == typeof (byte) || aclass == typeof (char) ||
                aclass == typeof (double) || aclass == typeof (float) ||
                aclass == typeof (int) || aclass == typeof (long) ||
                aclass == typeof(long) || aclass == typeof(short) ||
                aclass == typeof(long) || aclass == typeof(decimal))
            { 
                return true;
            }
            // Array.IndexOf compares with Equals, so aclass must be exactly one of these types.
            if (Array.IndexOf(new Type[] {
                    typeof (SoapDuration), typeof (SoapDateTime), typeof (SoapTime),
                    typeof (SoapYearMonth), typeof (SoapDay), typeof (SoapMonth),
                    typeof (SoapMonthDay), typeof (SoapDate), typeof (SoapYear),
                    typeof (SoapNonPositiveInteger), typeof (SoapNegativeInteger),
                    typeof (SoapNonNegativeInteger), typeof (SoapPositiveInteger),
                    typeof (SoapNormalizedString), typeof (SoapToken), typeof (SoapLanguage),
                    typeof (SoapName), typeof (SoapNcName), typeof (SoapId), typeof (SoapIdref),
                    typeof (SoapEntity), typeof (SoapNmtokens), typeof (SoapIdrefs),
                    typeof (SoapEntities), typeof (SoapAnyUri), typeof (SoapQName),
                    typeof (SoapNotation), typeof (SoapHexBinary), typeof (SoapBase64Binary)
                }, aclass) >= 0)
            {
                return true;
            }
            // Types whose full name starts with org.apache.axis are accepted when they have a
            // constructor taking one string. Without one, the valueOf check below still runs.
            if (aclass.FullName.StartsWith("org.apache.axis"))
            {
                ConstructorInfo cons = GetConstructorWithString(aclass);
                if (cons != null)
                {
                    return true;
                }

            }
            return GetValueOfMethod(aclass) != null;
        }
        /// <summary>
        /// Delegates to Anonymous_C3, whose wrapper turns an ambiguous match into null instead of
        /// an exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private MethodInfo GetValueOfMethod(Type aClass)
        {
            return new Anonymous_C3(aClass).Run();
            
        }
        /// <summary>
        /// Captures the type to search. Run asks Helper for a method named valueOf with a single
        /// string parameter, and only AmbiguousMatchException is caught and turned into null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C3
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly Type f_class1;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public MethodInfo Run()
            {
                try
                {
                    return Helper.GetMethod(
                        f_class1, "valueOf",
                        new[]
                            {typeof (string)});
                }
                catch (AmbiguousMatchException)
                {
                    return null;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C3(Type aClass)
            {
                f_class1 = aClass;
            }
            
        }
        /// <summary>
        /// Finds a one-string constructor through Anonymous_C2. Both IsSupported(Type) and
        /// Parse(Type) use it for org.apache.axis types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ConstructorInfo GetConstructorWithString(Type aClass)
        {
            return new Anonymous_C2(aClass).Run();
            
        }
        /// <summary>
        /// Same pattern as Anonymous_C3, but for constructors. Run returns what Helper finds for a
        /// single string parameter, and null on an ambiguous match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C2
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly Type f_class1;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ConstructorInfo Run()
            {
                try
                {
                    return Helper.GetConstructor(
                        f_class1,
                        new[]
                            {typeof (string)});
                }
                catch (AmbiguousMatchException)
                {
                    return null;
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C2(Type aClass)
            {
                f_class1 = aClass;
            }
            
        }
        /// <summary>
        /// Looks up the type's fully qualified name in classnameToJavaClass. A Type value is
        /// returned as is. A string value is loaded through the type's native binding with this
        /// object's model's class loader, and a TypeLoadException gives null. Any other value gives
        /// null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Type GetNativeClass(IlrType type)
        {
            object nativeClassOrName =
                ILOG.J2CsMapping.Collections.Generics.Collections.Get(classnameToJavaClass,
                                                     type.
                                                         GetFullyQualifiedName());
            if (nativeClassOrName is Type)
            {
                return (Type) nativeClassOrName;
            }
            // String values name a type to load on demand. None are added by InitDefaultFormats,
            // whose values are all Type objects.
            if (nativeClassOrName is string)
            {
                string nativeName = (string) nativeClassOrName;
                try
                {
                    return
                        type.GetObjectModel().GetNativeBinding().LoadClass(
                            objectModel.GetClassLoader(), nativeName);
                }
                catch (TypeLoadException)
                {
                }
            }
            return null;

        }

        
        /// <summary>
        /// Maps an IlrType to the runtime Type that carries its values. Primitives map directly: by
        /// type tag in a business model, otherwise via the type's own native class. A class walks
        /// up its superclass chain and returns the first runtime Type found. Other kinds of type,
        /// and chains that end without a match, give null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type GetInheritedNativeClass(IlrType type)
        {
            // Business mode is read from the starting type's model and applies to the whole walk.
            // Yet in the business branch, each class in the chain loads through its own model.
            bool isBusiness = type.GetObjectModel().IsBusiness();
            if (type.IsPrimitiveType())
            {
                if (isBusiness)
                {
                    return GetPrimitiveClass(type);
                }
                else
                {
                    return type.GetNativeClass();
                }
            }
            if (type is IlrClass)
            {
                IlrClass current = (IlrClass) type;
                while (current != null)
                {
                    // In a business model the class's own native class is not consulted. The class
                    // is resolved by the name table, then by loading the runtime name that the
                    // native binding derives from the class name. Every exception from loading is
                    // swallowed, so the walk can go on to the superclass.
                    if (isBusiness)
                    {
                        IlrObjectModel model = current.GetObjectModel(); 
                        Type res = GetNativeClass(current);
                        if (res == null)
                        {
                            string nativeClassName =
                                model.GetNativeBinding().
                                    NativeLanguageToRuntimeName(
                                        current.GetFullyQualifiedName());
                            Assembly loader = model.GetClassLoader();
                            try
                            {
                                res =
                                    model.GetNativeBinding().LoadClass(loader,
                                                                       nativeClassName);
                             }
                            catch (Exception)
                            {
                            }
                        }
                        if (res != null)
                        {
                            return res;
                        }
                    } 
                    else
                    {
                        // Outside business mode, the class's own native class wins over the name
                        // table.
                        if (current.GetNativeClass() != null)
                        {
                            return current.GetNativeClass();
                        }
                        Type nativeClass = GetNativeClass(current);
                        if (nativeClass != null)
                        {
                            return nativeClass;
                        }
                    }
                    
                    // Moves to the first superclass, unless it is the object class; then the
                    // second superclass is taken if there is one. For example, superclasses
                    // [Object, I] continue with I, while [Object] alone ends the loop and the
                    // method returns null. A missing or empty superclass list returns null at
                    // once.
                    IList superclasses = current.GetSuperclasses();
                    if (superclasses != null && superclasses.Count > 0) 
                    {
                        // Superclasses are cast to IlrClass, so a list holding another kind of
                        // type throws InvalidCastException.
                        IlrClass firstSuperClass = (IlrClass)superclasses[0];
                        if (type.GetObjectModel().IsObjectClass(firstSuperClass)) 
                        {
                            if (superclasses.Count > 1) 
                            {
                                current = (IlrClass)superclasses[1];
                            } 
                            else 
                            {
                                current = null;
                            }
                        } 
                        else 
                        {
                            current = firstSuperClass;
                        }
                    } else 
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Trims source, drops one leading plus sign and trims again. For example, ' + 42 ' becomes
        /// '+ 42', then ' 42', then '42'.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string RemovePlus(string source)
		{
			source = source.Trim();
			if(source.StartsWith("+")) return source.Substring(1).Trim();
			return source;
		}
        /// <summary>
        /// Formats obj with the IlrType's own format and wraps the result as a quoted, escaped
        /// string literal. A result of say "hi" comes back with outer double quotes and each inner
        /// quote preceded by a backslash. Without a format, it falls back to the runtime-type path
        /// without a class name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Format(IlrType type, Object obj) 
        {
            IlFormat format = GetFormat(type);
            if (format != null) 
            {
                string res = format.Format(obj);
                // The extra 10 only sizes the buffer ahead for quotes and escapes; the builder
                // grows if more room is needed.
                StringBuilder buffer = new StringBuilder(res.Length + 10);
                PrintString(buffer, res);
                return buffer.ToString();
            } 
            else 
            {
                return FormatWithoutClassname(obj);
            }
        }
        /// <summary>
        /// Writes FullName, then the escaped format result in quotes inside parentheses. For
        /// example, a value of type N.T whose format yields 12 becomes N.T("12"). Null gives the
        /// text null, and a type with no registered format gets the literal-style default. The
        /// format is chosen by the runtime type of obj, not by any IlrType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FormatWithClassname(object obj) 
        {
            if (obj == null) 
            {
                return "null";
            }
            Type aClass = obj.GetType();
            IlFormat format = GetFormat(aClass);
            if (format != null) 
            {
                string res = format.Format(obj);
                StringBuilder buffer = new StringBuilder(res.Length + 10);
                buffer.Append(aClass.FullName);
                buffer.Append('(');
                PrintString(buffer, res);
                buffer.Append(')');
                return buffer.ToString();
            } 
            else 
            {
                return InternalDefaultFormat(obj);
            }
        }
        /// <summary>
        /// Same lookup as FormatWithClassname, but it emits only the quoted, escaped format result,
        /// so formatted values appear as bare string literals.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FormatWithoutClassname(object obj) 
        {
            if (obj == null) 
            {
                return "null";
            }
            Type aClass = obj.GetType();
            IlFormat format = GetFormat(aClass);
            if (format != null) 
            {
                string res = format.Format(obj);
                StringBuilder buffer = new StringBuilder(res.Length + 10);
                PrintString(buffer, res);
                return buffer.ToString();
            } 
            else 
            {
                return InternalDefaultFormat(obj);
            }
        }
        /// <summary>
        /// Object values get the class-name form; the bare form is FormatWithoutClassname.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Format(object obj) 
        {
            return FormatWithClassname(obj);
        }
        /// <summary>
        /// Renders a value with no registered format in a literal-like form, adding the numeric
        /// suffixes that Parse(Type) strips again. Chars go in single quotes, IlrTypes print by
        /// fully qualified name, and strings go in double quotes, each escaped. Other values use
        /// ToString(). Number text comes from the value's ToString(), so the decimal separator
        /// follows the current culture.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string InternalDefaultFormat(Object obj) 
        {
            if (obj is char) 
            {
                StringBuilder buffer = new StringBuilder(10);
                PrintChar(buffer, ((char)(obj)));
                return buffer.ToString();
            }
            if (obj is float) {
                // The f suffix is added only when the model's double mode for literals is on. A
                // float 1.5 prints as 1.5f in that mode and as 1.5 outside it, and
                // Parse(typeof(float)) accepts both.
                if (objectModel.GetDoubleModeForLiterals()) 
                {
                    return obj + "f";
                } 
                else 
                {
                    return obj.ToString();
                }
            }
            // A double 2.5 becomes 2.5d and a long 7 becomes 7l. Parse(Type) strips one such
            // suffix before parsing.
            if (obj is double) {
                return obj + "d";
            }
            if (obj is long) {
                return obj + "l";
            }
            if (obj is IlrType) 
            { 
                return ((IlrType)obj).GetFullyQualifiedName();
            }
            // Any non-string value reaching here is written by ToString() with no quoting or
            // escaping.
            if (!(obj is string)) 
            {
                return obj.ToString();
            }
            string objString = obj.ToString();
            StringBuilder aBuffer = new StringBuilder(objString.Length + 10);
            PrintString(aBuffer, objString);
            return aBuffer.ToString();
        }
        /// <summary>
        /// Appends c, replacing newline, tab, backspace, carriage return, form feed, backslash and
        /// both quote marks with a backslash escape. For example, a tab becomes the two characters
        /// backslash and t. Other characters, including other control characters, are appended
        /// unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void PrintCharEscape(StringBuilder buffer, char c) 
        {
            switch (((int)(c))) {
                case '\n':
                    buffer.Append("\\n");
                    break;
                case '\t':
                    buffer.Append("\\t");
                    break;
                case '\b':
                    buffer.Append("\\b");
                    break;
                case '\r':
                    buffer.Append("\\r");
                    break;
                case '\f':
                    buffer.Append("\\f");
                    break;
                case '\\':
                    buffer.Append("\\\\");
                    break;
                case '\'':
                    buffer.Append("\\'");
                    break;
                case '\"':
                    buffer.Append("\\\"");
                    break;
                default:
                    buffer.Append(c);
                    break;
            }
        }
        /// <summary>
        /// Writes c as a char literal, so a single quote becomes the four characters '\''.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void PrintChar(StringBuilder buffer, char c) 
        {
            buffer.Append('\'');
            PrintCharEscape(buffer, c);
            buffer.Append('\'');
        }
        /// <summary>
        /// Writes s between double quotes with each character escaped, so an empty string yields
        /// just two quote marks. A null s throws NullReferenceException when its length is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void PrintString(StringBuilder buffer, String s) 
        {
            int l = s.Length;
            buffer.Append('\"');
            for (int i = 0; i < l; i++) 
            {
                PrintCharEscape(buffer, s[i]);
            }
            buffer.Append('\"');
        }

        /// <summary>
        /// Parses source into an instance of aclass. A format from the Type registry takes
        /// precedence. Otherwise built-in parsers cover string, bool, byte, char, the floating and
        /// integer types, decimal and the SOAP schema types. After those come a string constructor
        /// for org.apache.axis types and a static valueOf(string). IlrMissingFormatException is
        /// thrown only when every route fails; errors from the parsers themselves are not caught.
        /// </summary>
        public object Parse(Type aclass, string source)
        {
            lock (typeof (DateFormat))
            {
                IlFormat format = GetFormat(aclass);
                if (format == null)
                {
                    if (aclass == typeof (string))
                    {
                        return ILOG.CoreRuleEngine.Util.IlrParserUtilities.
                            ParseStringLiteral(source);
                    }
                    if (aclass == typeof (bool) || aclass == typeof (bool))
                    {
                        return BooleanUtil.ValueOf(source);
                    }
                    if (aclass == typeof (byte) || aclass == typeof (byte))
                    {
                        // Byte.Parse accepts only 0 to 255, so '300' and '-1' both throw
                        // OverflowException.
                        return Byte.Parse(source);
                    }
                    if (aclass == typeof (char) || aclass == typeof (char))
                    {
                        return ILOG.CoreRuleEngine.Util.IlrParserUtilities.
                            ParseCharacterLiteral(source);
                    }
                    if (aclass == typeof (double) || aclass == typeof (double))
                    {
                        // One trailing d or D, as InternalDefaultFormat writes, is stripped first,
                        // so '2.5d' parses as 2.5. A null source throws NullReferenceException
                        // here, before any parse.
                        if (source.EndsWith("d") || source.EndsWith("D"))
                        {
                            source = source.Substring(0, source.Length - 1);
                        }
                        return Double.Parse(source,
                                            NumberFormatProvider.
                                                NumberFormat);
                    }
                    if (aclass == typeof (float) || aclass == typeof (float))
                    {

                        // One trailing f or F is stripped, so 1.5f and 1.5 parse to the same
                        // float.
                        if (source.EndsWith("f") || source.EndsWith("F"))
                        {
                            source = source.Substring(0, source.Length - 1);
                        }
                        return Single.Parse(source,
                                            NumberFormatProvider.NumberFormat);
                    }
                    if (aclass == typeof (int) || aclass == typeof (int))
                    {
                        // Int32.Parse takes integer text in the current culture, so '2.0' throws
                        // FormatException and a value beyond the int range throws
                        // OverflowException.
                        return Int32.Parse(source);
                    }
                    if (aclass == typeof (long) || aclass == typeof (long))
                    {
                        // One trailing l or L is stripped, matching the suffix
                        // InternalDefaultFormat adds, so '7l' parses as 7.
                        if (source.EndsWith("l") || source.EndsWith("L"))
                        {
                            source = source.Substring(0, source.Length - 1);
                        }
                        return Int64.Parse(source);
                    }
                    if (aclass == typeof (short) || aclass == typeof (short))
                    {
                        return Int16.Parse(source);
                    }
                    if (aclass == typeof (long))
                    {
                        return Int64.Parse(RemovePlus(source));
                    }
                    if (aclass == typeof (decimal))
                    {
                        return Decimal.Parse(source);
                    }
                    // Each SOAP schema type that IsSupported(Type) accepts is parsed by its own
                    // static Parse.
                    if (aclass == typeof (SoapDuration))
                    {
                        return SoapDuration.Parse(source);
                    }
                    if (aclass == typeof (SoapDateTime))
                    {
                        return SoapDateTime.Parse(source);
                    }
                    if (aclass == typeof (SoapTime))
                    {
                        return SoapTime.Parse(source);
                    }
                    if (aclass == typeof (SoapYearMonth))
                    {
                        return SoapYearMonth.Parse(source);
                    }
                    if (aclass == typeof (SoapDay))
                    {
                        return SoapDay.Parse(source);
                    }
                    if (aclass == typeof (SoapMonth))
                    {
                        return SoapMonth.Parse(source);
                    }
                    if (aclass == typeof (SoapMonthDay))
                    {
                        return SoapMonthDay.Parse(source);
                    }
                    if (aclass == typeof (SoapDate))
                    {
                        return SoapDate.Parse(source);
                    }
                    if (aclass == typeof (SoapYear))
                    {
                        return SoapYear.Parse(source);
                    }
                    if (aclass == typeof (SoapNonPositiveInteger))
                    {
                        return SoapNonPositiveInteger.Parse(source);
                    }
                    if (aclass == typeof (SoapNegativeInteger))
                    {
                        return SoapNegativeInteger.Parse(source);
                    }
                    if (aclass == typeof (SoapNonNegativeInteger))
                    {
                        return SoapNonNegativeInteger.Parse(source);
                    }
                    if (aclass == typeof (SoapPositiveInteger))
                    {
                        return SoapPositiveInteger.Parse(source);
                    }
                    if (aclass == typeof (SoapNormalizedString))
                    {
                        return SoapNormalizedString.Parse(source);
                    }
                    if (aclass == typeof (SoapToken))
                    {
                        return SoapToken.Parse(source);
                    }
                    if (aclass == typeof (SoapLanguage))
                    {
                        return SoapLanguage.Parse(source);
                    }
                    if (aclass == typeof (SoapName))
                    {
                        return SoapName.Parse(source);
                    }
                    if (aclass == typeof (SoapNcName))
                    {
                        return SoapNcName.Parse(source);
                    }
                    if (aclass == typeof (SoapId))
                    {
                        return SoapId.Parse(source);
                    }
                    if (aclass == typeof (SoapIdref))
                    {
                        return SoapIdref.Parse(source);
                    }
                    if (aclass == typeof (SoapEntity))
                    {
                        return SoapEntity.Parse(source);
                    }
                    if (aclass == typeof (SoapNmtokens))
                    {
                        return SoapNmtokens.Parse(source);
                    }
                    if (aclass == typeof (SoapIdrefs))
                    {
                        return SoapIdrefs.Parse(source);
                    }
                    if (aclass == typeof (SoapEntities))
                    {
                        return SoapEntities.Parse(source);
                    }
                    if (aclass == typeof (SoapNmtokens))
                    {
                        return SoapNmtokens.Parse(source);
                    }
                    if (aclass == typeof (SoapAnyUri))
                    {
                        return SoapAnyUri.Parse(source);
                    }
                    if (aclass == typeof (SoapQName))
                    {
                        return SoapQName.Parse(source);
                    }
                    if (aclass == typeof (SoapNotation))
                    {
                        return SoapNotation.Parse(source);
                    }
                    if (aclass == typeof (SoapHexBinary))
                    {
                        return SoapHexBinary.Parse(source);
                    }
                    if (aclass == typeof (SoapBase64Binary))
                    {
                        return SoapBase64Binary.Parse(source);
                    }
                    // For org.apache.axis types the string constructor is tried first. If the call
                    // yields null, including after an exception that Anonymous_C1 swallows,
                    // parsing falls through to valueOf.
                    if (aclass.FullName.StartsWith("org.apache.axis"))
                    {
                        ConstructorInfo ctor = GetConstructorWithString(aclass);
                        if (ctor != null)
                        {
                            string sourceForValueOf = source;
                            Object res = new Anonymous_C1(ctor, sourceForValueOf).Run();
                            if (res != null)
                            {
                                return res;
                            }
                        }
                    }
                    // A null result here, including one from a swallowed invocation error, leads
                    // to IlrMissingFormatException.
                    MethodInfo valueOf = GetValueOfMethod(aclass);
                    if (valueOf != null)
                    {
                        string sourceForValueOf = source;
                        Object res = new Anonymous_C0(valueOf, sourceForValueOf).Run();
                        if (res != null)
                        {
                            return res;
                        }
                    }
                    throw new IlrMissingFormatException(
                        "no format for class " + aclass.FullName);
                }
                return format.ParseObject(source);
            }
        }
        /// <summary>
        /// Calls the captured string constructor with the source text through Helper.Invoke.
        /// MemberAccessException, TargetInvocationException (an error thrown inside the
        /// constructor) and TargetException become null, so Parse can try the next route. Any other
        /// exception propagates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C1
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly ConstructorInfo f_ctor;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly string f_forValueOf;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                try
                {
                    return Helper.Invoke(f_ctor, new object[] { f_forValueOf });
                }
                catch (MemberAccessException)
                {
                }
                catch (TargetInvocationException)
                {
                }
                catch (TargetException)
                {
                }
                return null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C1(ConstructorInfo ctor, string sourceForValueOf)
            {
                f_ctor = ctor;
                f_forValueOf = sourceForValueOf;
            }
            
        }
        /// <summary>
        /// Calls the captured valueOf method with a null target, that is as a static method,
        /// passing the source text. MemberAccessException and TargetInvocationException become
        /// null; TargetException is not among the caught types here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Anonymous_C0
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly MethodInfo f_of;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly string f_forValueOf;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                try
                {
                    return Helper.Invoke(f_of, null, new object[] { f_forValueOf });
                }
                catch (MemberAccessException)
                {
                }
                catch (TargetInvocationException)
                {
                }
                return null;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(MethodInfo valueOf, string sourceForValueOf)
            {
                f_of = valueOf;
                f_forValueOf = sourceForValueOf;
            }
            
        }
        /// <summary>
        /// Registers the DateTime format, then fills classnameToJavaClass with the runtime type
        /// that GetNativeClass returns for each XML schema wrapper class name, in both the xsd and
        /// jaxrpc families. Indexer assignment overwrites, so a repeated key keeps its last type.
        /// It runs from the constructor, so it sees only the fields set before the call.
        /// </summary>
        protected void InitDefaultFormats() 
        {
            InitDefaultDateFormat();
            Type byteArray = typeof (byte[]);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdInteger"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdInt"] = typeof(int);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdString"] = typeof(string);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdBoolean"] = typeof(bool);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdDecimal"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdFloat"] = typeof(float);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdDouble"] = typeof(double);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdLong"] = typeof(long);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdShort"] = typeof(short);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdByte"] = typeof(byte);
            // Unsigned kinds map to a wider signed type or to decimal whose range holds the
            // unsigned maximum. 18446744073709551615 fits decimal, 4294967295 fits long, 65535
            // fits int and 255 fits short.
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdUnsignedLong"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdUnsignedInt"] = typeof(long);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdUnsignedShort"] = typeof(int);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdUnsignedByte"] = typeof(short);
            // The date, time and string-derived schema names map to the SOAP wrapper types, which
            // Parse(Type) handles through their static Parse methods.
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdDuration"] = typeof(SoapDuration);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdDateTime"] = typeof(SoapDateTime);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdTime"] = typeof(SoapTime);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdGYearMonth"] = typeof(SoapYearMonth);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdGDay"] = typeof(SoapDay);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdGMonth"] = typeof(SoapMonth);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdGMonthDay"] = typeof(SoapMonthDay);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdDate"] = typeof(SoapDate);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdGYear"] = typeof(SoapYear);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNonPositiveInteger"] = typeof(SoapNonPositiveInteger);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNegativeInteger"] = typeof(SoapNegativeInteger);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNonNegativeInteger"] = typeof(SoapNonNegativeInteger);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdPositiveInteger"] = typeof(SoapPositiveInteger);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNormalizedString"] = typeof(SoapNormalizedString);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdToken"] = typeof(SoapToken);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdLanguage"] = typeof(SoapLanguage);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdName"] = typeof(SoapName);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNCName"] = typeof(SoapNcName);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdID"] = typeof(SoapId);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdIDREF"] = typeof(SoapIdref);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdENTITY"] = typeof(SoapEntity);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNMTOKEN"] = typeof(SoapNmtokens);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdIDREFS"] = typeof(SoapIdrefs);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdENTITIES"] = typeof(SoapEntities);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNMTOKENS"] = typeof(SoapNmtokens);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdAnyURI"] = typeof(SoapAnyUri);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdQName"] = typeof(SoapQName);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdNOTATION"] = typeof(SoapNotation);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdHexBinary"] = typeof(SoapHexBinary);
            classnameToJavaClass["ilog.rules.xml.types.xsd.XsdBase64Binary"] = typeof(SoapBase64Binary);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdBoolean"] = typeof(bool);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdDecimal"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdLong"] = typeof(long);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdFloat"] = typeof(float);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdInt"] = typeof(int);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdShort"] = typeof(short);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdByte"] = typeof(byte);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdInteger"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdNOTATION"] = typeof(string);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdString"] = typeof(string);
            // In this family, the base64 name maps to a plain byte array rather than
            // SoapBase64Binary, and the any-type name maps to object.
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdBase64Binary"] = byteArray;
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.XsdAnyType"] = typeof(object);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapInt"] = typeof(int);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapBoolean"] = typeof(bool);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapDecimal"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapFloat"] = typeof(float);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapLong"] = typeof(long);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapShort"] = typeof(int);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapByte"] = typeof(byte);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapInteger"] = typeof(decimal);
            classnameToJavaClass["ilog.rules.xml.types.jaxrpc.SoapString"] = typeof(string);
        }
        /// <summary>
        /// Asks the platform native binding for the runtime Type of a primitive by its type tag. It
        /// is called only for primitive types in a business model. type must be an IlrDynamicClass,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        private Type GetPrimitiveClass(IlrType type) 
        {
            return Platform.IlrNativeBinding.GetPrimitiveClass(((IlrDynamicClass) type).GetTypeTag());
        }
    }

}
