/*
 * Holds the settings of a compiled sequential rule set. SEQProperties keeps them in a Hashtable
 * keyed by the string constants it declares: the matcher class name, the matched class names, the
 * firing mode and limit, and byte arrays for metadata, the class driver pool and the structural
 * program. Getters supply defaults when a key is absent, and the byte-array setters remove the key
 * on null, so an absent key and a null value read the same. IlrExecSequentialJarRunner reads the
 * firing settings and the matched classes from these properties.
 */
using System;
using System.Collections;
using System.IO;
 
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform {
	public class IlrSEQJarFile {
		public static String PROPERTIES = "meta-inf/properties.bin";
		public IlrSEQJarFile() {
		}
		public object NewManifest() {
			return null;
		}
		public String GetSpecificationVersion() {
			return "";
		}
		public String GetImplementationVersion() {
			return "";
		}
		public void PutProperties(IlrSEQJarFile.SEQProperties properties) {}
		public IlrSEQJarFile.SEQProperties GetProperties() {
			return null;
		}
		public class SEQProperties {
			public static String MATCHER_CLASS_NAME = "ilog.rules.engine.sequential.matcher.class";
			public static String MATCHED_CLASSES_NAMES = "ilog.rules.engine.sequential.matchedclasses";
			public static String FIRING_ALL = "ilog.rules.engine.sequential.firingall";
			public static String FIRING_LIMIT = "ilog.rules.engine.sequential.firinglimit";
			public static String RULESET_META_DATA = "ilog.rules.engine.ruleset.metadata";
			public static String CLASS_DRIVER_POOL = "ilog.rules.engine.sequential.classdriver";
			public static String STRUCTURAL_PROGRAM = "ilog.rules.engine.sequential.structural.program";
			/// <summary>
			/// This Hashtable yields null for a missing key, so the name and byte getters return
			/// null and the firing getters fall back to defaults.
			/// </summary>
			private IDictionary map;
			public SEQProperties() {
				map = new Hashtable();
			}
			public String GetMatcherClassName() {
				return ((String) map[MATCHER_CLASS_NAME]);
			}
			public void SetMatcherClassName(String name) {
				map[MATCHER_CLASS_NAME] = name;
			}
			public String[] GetMatchedClassesNames() {
				// The cast requires the stored value to be a string array; SetMatchedClassesNames
				// stores the array reference as given.
				return ((String[]) map[MATCHED_CLASSES_NAMES]);
			}
			public void SetMatchedClassesNames(String[] names) {
				map[MATCHED_CLASSES_NAMES] = names;
			}
			/// <summary>
			/// Resolves each stored name through reflect and keeps the stored order; if no names
			/// were stored, reading Length on null throws NullReferenceException.
			/// </summary>
			public IlrReflectClass[] GetMatchedClasses(IlrReflect reflect) {
				String[] names = GetMatchedClassesNames();
				int count = names.Length;
				IlrReflectClass[] classes = new IlrReflectClass[count];
				for (int loop_0 = 0; loop_0 < count; loop_0++) {
					String name = names[loop_0];
					IlrReflectClass clazz = reflect.FindClassByName(name);
					classes[loop_0] = clazz;
				}
				return classes;
			}
			/// <summary>
			/// Stores fully qualified names, so GetMatchedClasses can restore only the classes that
			/// its reflect finds under those names.
			/// </summary>
			public void SetMatchedClasses(IlrReflectClass[] classes) {
				int count = classes.Length;
				String[] names = new String[count];
				for (int loop_0 = 0; loop_0 < count; loop_0++) {
					IlrReflectClass clazz = classes[loop_0];
					String name = clazz.GetFullyQualifiedName();
					names[loop_0] = name;
				}
				SetMatchedClassesNames(names);
			}
			/// <summary>
			/// Defaults to true when unset; the unboxing cast needs a boxed bool, which
			/// SetFiringAll stores.
			/// </summary>
			public bool GetFiringAll() {
				object b = map[FIRING_ALL];
				if (b == null) {
					return true;
				}
				else {
					return (bool) b;
				}
			}
			public void SetFiringAll(bool mode) {
				map[FIRING_ALL] = mode;
			}
			/// <summary>
			/// Defaults to 0 when unset; the unboxing cast needs a boxed int, as SetFiringLimit
			/// stores.
			/// </summary>
			public int GetFiringLimit() {
				object n = map[FIRING_LIMIT];
				if (n == null) {
					return 0;
				}
				else {
					return (int) n;
				}
			}
			public void SetFiringLimit(int limit) {
				map[FIRING_LIMIT] = limit;
			}
			/// <summary>
			/// Returns the stored array itself, not a copy, so a caller that modifies it changes
			/// the stored properties.
			/// </summary>
			public byte[] GetRulesetMetaDataPoolBytes() {
				return ((byte[]) map[RULESET_META_DATA]);
			}
			public void SetRulesetMetaDataPoolBytes(byte[] data) {
				if (data == null) {
					map.Remove(RULESET_META_DATA);
				}
				else {
					map[RULESET_META_DATA] = data;
				}
			}
			public IlrRulesetMetaDataPool GetRulesetMetaDataPool(IlrReflect reflect) {
				byte[] bytes = GetRulesetMetaDataPoolBytes();
				if (bytes == null) {
					return null;
				}
				else {
                    return null;
				}
			}
			public void SetRulesetMetaDataPool(IlrRulesetMetaDataPool pool) {
				byte[] data = null;
				SetRulesetMetaDataPoolBytes(data);
			}
			public byte[] GetClassDriverPoolBytes() {
				return ((byte[]) map[CLASS_DRIVER_POOL]);
			}
			public void SetClassDriverPoolBytes(byte[] data) {
				if (data == null) {
					map.Remove(CLASS_DRIVER_POOL);
				}
				else {
					map[CLASS_DRIVER_POOL] = data;
				}
			}
			public IlrJitterClassDriverPool GetClassDriverPool(IlrReflect reflect) {
				byte[] bytes = GetClassDriverPoolBytes();
				if (bytes == null) {
					return null;
				}
				else {
                    return null;
				}
			}
			public void SetClassDriverPool(IlrJitterClassDriverPool pool) {
				byte[] data = null;
				SetClassDriverPoolBytes(data);
			}
			public byte[] GetStructuralProgramBytes() {
				return ((byte[]) map[STRUCTURAL_PROGRAM]);
			}
			public void SetStructuralProgramBytes(byte[] data) {
				if (data == null) {
					map.Remove(STRUCTURAL_PROGRAM);
				}
				else {
					map[STRUCTURAL_PROGRAM] = data;
				}
			}
			public IlrSEQRTProgram GetStructuralProgram(IlrReflect reflect) {
				byte[] bytes = GetStructuralProgramBytes();
				if (bytes == null) {
					return null;
				}
				else {
                    return null;
				}
			}
			public void SetStructuralProgram(IlrSEQRTProgram program) {
                byte[] data = null;
				SetStructuralProgramBytes(data);
			}
			public void Read(byte[] bytes) {
			}
			public byte[] Write() {
				return null;
			}
			public void Read(StreamReader stream) {
			}
			public void Write(StreamWriter stream) {
			}
		}
	}
}
