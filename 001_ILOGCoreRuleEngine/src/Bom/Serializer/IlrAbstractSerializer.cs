/*
 * Defines the shared base for object-model serializers. Reading and writing models through text
 * readers and writers, header checks, lookahead size and naming are left abstract for subclasses.
 * Three settings are kept here: an assembly used for class loading, a native class lookup flag and
 * a compact-mode flag. Each setting starts as null or false and changes only through its setter,
 * so subclasses see whatever value the caller set last.
 */
using System.IO;
using System.Reflection;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Serializer {
    public abstract class IlrAbstractSerializer : IlrSerializer 
    {

        /// <summary>
        /// Assembly returned by GetClassLoader; it is null until SetClassLoader is called, and it
        /// can be set back to null.
        /// </summary>
        private Assembly classLoader;
        private bool classLookupEnabled;
        private bool compactMode;

        public abstract ICollection ReadPartialObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s, IlrProperties ilrproperties);

        public abstract ICollection ReadPartialObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s);

        public abstract void ReadObjectModel(IlrMutableObjectModel ilrmutableobjectmodel, TextReader s);

        public abstract IlrDynamicObjectModel ReadObjectModel(TextReader s);

        public abstract void WritePartialObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector);

        public abstract void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector, IIterator iterator);

        public abstract void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer, IlrSelector ilrselector);

        public abstract void WriteObjectModel(IlrObjectModel ilrobjectmodel, TextWriter writer);

        public abstract bool CheckStreamHeader(TextReader reader);

        public abstract int GetMaximumLookahead();

        public abstract void NativeClassNotFound(string str);

        public abstract string GetName();

        /// <summary>
        /// These defaults match the ones C# already gives the fields, so a new serializer has no
        /// assembly and both modes turned off.
        /// </summary>
        public IlrAbstractSerializer() 
        {
            classLoader = null;
            classLookupEnabled = false;
            compactMode = false;
        }

        public Assembly GetClassLoader() 
        {
            return classLoader;
        }

        public void SetClassLoader(Assembly classLoader) 
        {
            this.classLoader = classLoader;
        }

        public bool IsNativeClassLookupEnabled() 
        {
            return classLookupEnabled;
        }

        public void SetNativeClassLookupEnabled(bool classLookupEnabled) 
        {
            this.classLookupEnabled = classLookupEnabled;
        }

        public bool IsCompactMode() {
            return compactMode;
        }

        public void SetCompactMode(bool compactMode) {
            this.compactMode = compactMode;
        }
    }
}
