/*
 * Describes a reflect model that runs on .NET but names its types in Java style. ALIASES maps .NET
 * type names to their Java-side spellings. LoadPath builds the model from the caller's readers and
 * then from an embedded boot resource, and afterwards resolves every reference still recorded as
 * missing. Collection and set classes are found by their Java names, the class lookup is created
 * lazily, and the default imports are java.lang, java.util and ilog.rules.engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.J2CsMapping.Collections; 

namespace ILOG.CoreRuleEngine.Factory
{
  public class IlrJRules2DotNetReflect : IlrReflect
  {
    /// <summary>
    /// Filled once by the static constructor and shared by all instances; several names share one
    /// alias, for example System.Int64 and System.Long both give "long", and System.Byte,
    /// System.SByte and sbyte all give "byte".
    /// </summary>
    public static IDictionary ALIASES;

    static IlrJRules2DotNetReflect()
    {
      ALIASES = new Hashtable();
      ALIASES["System.Double"] = "double";
      ALIASES["System.Long"] = "long";
      ALIASES["System.Single"] = "float";
      ALIASES["System.Int16"] = "short";
      ALIASES["System.Int32"] = "int";
      ALIASES["System.Int64"] = "long";
      ALIASES["System.Boolean"] = "boolean";
      ALIASES["System.Byte"] = "byte";
      ALIASES["System.SByte"] = "byte";
      ALIASES["sbyte"] = "byte";
      ALIASES["System.Object"] = "object";
      ALIASES["System.String"] = "java.lang.String";
      ALIASES["string"] = "java.lang.String";
      ALIASES["System.Char"] = "java.lang.Character";
      ALIASES["IlrContext"] = "ilog.rules.engine.IlrContext";
      ALIASES["ILOG.CoreRuleEngine.Engine.IlrDefaultCollector"] = "ilog.rules.engine.IlrDefaultCollector";
    }

    #region IlrReflect Members

    override public void LoadPath(System.IO.TextReader[] readers)
    {
      IlrJavaSerializer parser = new IlrJavaSerializer();
      for (int i = 0; i < readers.Length; i++)
      {
        parser.ReadPartialObjectModel(this, readers[i]);
        // Each reader is closed right after it is parsed, so the caller must not read from it
        // afterwards.
        readers[i].Close();
      }

      // The boot resource is parsed after the caller's readers, and each entry value is cast to
      // string.
      System.IO.Stream stream = GetResources().GetResourceAsStream(BOOT_BOM);

      ResourceReader rr = new ResourceReader(stream);
      foreach (DictionaryEntry entry in rr)
      {
          parser.ReadPartialObjectModel(this, new System.IO.StringReader((string) entry.Value));
      }

      // Missing references are turned off once all input is read; the ones already recorded are
      // resolved below by mapping each name to a native type.
      supportMissingReferences = false;
      {
        // The iterator is drained into a list first, so MapNativeType runs over a fixed snapshot
        // rather than while GetMissingReferences is being walked.
        IList references = new ArrayList();
        {
          IIterator it = GetMissingReferences();

          while (it.HasNext())
          {
            IlrMissingReference ref_rn = (IlrMissingReference) it.Next();
            Collections.Add(references, ref_rn);
          }
          {
            {
              int n = references.Count;

              for (int i = 0; i < n; i++)
              {
                IlrMissingReference ref_rn = (IlrMissingReference) references[i];
                MapNativeType(ref_rn.GetFullyQualifiedName());
              }
            }
          }
        }
      }
    }

	override public IlrReflectClass CollectionClass()
	{
	  return FindClassByName("java.util.Collection");
	}

	override public IlrReflectClass SetClass()
	{
	  return FindClassByName("java.util.Set");
	}

    /// <summary>
    /// Created on the first call and cached in classLookup, so later calls return the same lookup.
    /// </summary>
    override public IlrClassLookup GetClassLookup()
    {
      if (classLookup == null)
      {
        classLookup = new IlrJRules2DotNetLookup(this);
      }
      return classLookup;
    }

    override public string GetLengthTerm()
    {
      return "length";
    }

    override public void AddDefaultIncludes(IList imports)
    {
      string include = "java.lang";
      Collections.Add(imports, include);
      include = "java.util";
      Collections.Add(imports, include);
      include = "ilog.rules.engine";
      Collections.Add(imports, include);
    }

    override public IlrClass GetPrimitiveType(string name)
    {
		return (IlrClass) IlrModelUtilities.GetModelElement(GetPrimitiveTypes(), name);
    }

    #endregion
  }
}
