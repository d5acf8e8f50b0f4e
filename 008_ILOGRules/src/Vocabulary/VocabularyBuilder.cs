using System;
using System.Resources;
using System.Globalization;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Impl;
using ILOG.Rules.Vocabulary.Model.Bom;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Vocabulary.Model.Bom.Generator;
using System.Reflection;
using ILOG.Rules.BusinessModel.Value;

namespace ILOG.Rules.Vocabulary
{
  /// <summary>
  /// The static class that builds the BRL vocabularies from the BOMModel
  /// and the dynamic object model.
  /// This class can be used as a reference of writing its own VocabularyBuilder.
  /// </summary>
  public class VocabularyBuilder
  {
    /// <summary>
    /// Cached copy of the registry exception messages; rebuilt lazily by GetErrors and dropped by
    /// ClearErrors.
    /// </summary>
    private static string[] _errors;

    /// <summary>
    /// Runs once before first use, so the boot vocabulary factory, sentence policies and BOM
    /// decorator are in place before any vocabulary is created.
    /// </summary>
    static VocabularyBuilder()
    {
      // BOML corresponding to the default BOM.
      IlrBootVocabularyFactory.SetFactory(new BootVocabularyProvider());
      // Extended policies for sentence generation.
      IlrSentenceCategoryManager.SetInstance(new SentencePolicies.Manager());
      IlrVocabularyBOMDecoratorRegistry.GetDefault().Install(new IlrBOMPropertiesDecorator());
      BomValueExtensionManager.Initialize();
    }

    /// <summary>
    /// Gets whether the current error list is empty or not.
    /// </summary>
    public static bool HasErrors
    {
      get
      {
        // Reads the registry directly rather than _errors, so it reflects exceptions raised since
        // the last GetErrors call.
        ArrayList list = IlrBRLDFRegistry.GetBRLDFRegistryExceptions();
        return list != null && list.Count > 0;
      }
    }

    /// <summary>
    /// Clears the error list.
    /// </summary>
    public static void ClearErrors()
    {
      _errors = null;
      IlrBRLDFRegistry.ResetBRLDFRegistryExceptions();
    }

    /// <summary>
    /// Gets the current error list.
    /// </summary>
    /// <returns>The current error list.</returns>
    public static string[] GetErrors()
    {
      // Once built, the array is not refreshed until ClearErrors runs, so later registry
      // exceptions are not seen here. It stays null if the registry returns no list.
      if (_errors == null)
      {
        ArrayList list = IlrBRLDFRegistry.GetBRLDFRegistryExceptions();
        if (list != null)
        {
          _errors = new string[list.Count];
          for (int i = 0; i < list.Count; i++)
            _errors[i] = ((Exception)list[i]).Message;
        }
      }
      return _errors;
    }

    /// <summary>
    /// Loads the verbalizer for the culture and reports success only if no new registry exception
    /// appeared. Any thrown exception means unsupported.
    /// </summary>
    public static bool IsCultureInfoSupported(System.Globalization.CultureInfo ci)
    {
      try
      {
        // Counts existing exceptions first, because earlier errors may already be in the list and
        // only growth matters.
        ArrayList before = IlrBRLDFRegistry.GetBRLDFRegistryExceptions();
        int size = before == null ? 0 : before.Count;
        IlrBRLDFRegistry.LoadRegisteredVerbalizer(ci);
        ArrayList after = IlrBRLDFRegistry.GetBRLDFRegistryExceptions();
        return (after == null ? 0 : after.Count) == size;
      }
      catch { }
      return false;
    }
    
    /// <summary>
    /// Builds one <see cref="IlrVocabulary"/> from the business model.
    /// </summary>
    /// <param name="model">The business model.</param>
    /// <param name="culture">Localization.</param>
    /// <returns>One vocabulary.</returns>
    public static IlrVocabulary CreateVocabulary(BomModel model, CultureInfo culture)
    {
      // The verbalizer for the culture must be loaded before the object model and vocabulary are
      // built for it.
      IlrBRLDFRegistry.LoadRegisteredVerbalizer(culture);
      model.VerbalizerLanguage = culture;
      IlrObjectModel objectModel = DynamicObjectModelBuilder.CreateDynamicObjectModel(model);
      IlrVocabulary voc = IlrBOMVocabularyFactory.CreateBOMVocabulary(culture, objectModel);
      IlrGlossary gl = model.Glossary;
      if(gl!=null)
      {
        // LCID 127 is the invariant culture and 1033 is en-US. Other cultures get a copy of the
        // glossary with localized resources loaded, leaving the model's own glossary untouched.
        if (culture != null && culture.LCID != 127 && culture.LCID != 1033)
        {
          gl = new IlrGlossaryImpl();
          foreach (IlrTerm t in model.Glossary.TermSet())
            gl.AddTerm(t);
          // With tryParents false no fallback culture is used, so a culture without its own
          // resources keeps only the copied terms.
          ResourceSet resourceSet = BomResourceHelper.BootResourceManager.GetResourceSet(culture, false, false);
          if(resourceSet!=null)
          {
            GlossaryHelper.LoadResources(gl, resourceSet, false);
          }
        }
        voc.SetGlossary(gl);
      }

      // Selects every class and member kind. The configuration subclass still filters out the
      // System class.
      IlrVocabularyGeneratorConfiguration conf = new IlrVocabularyGeneratorConfiguration1();
      conf.SelectAllClasses(true);
      conf.SelectGetter(true);
      conf.SelectInstances(true);
      conf.SelectOthers(true);
      conf.SelectSetter(true);
      IlrVocabularyGeneratorNoGenerics g = new IlrVocabularyGeneratorNoGenerics(voc, objectModel, conf);
      g.ConsiderAlternateAsBOMTemplate(true);
      g.FillVocabulary();
      // Caching is switched on only after FillVocabulary so that generation does not populate the
      // cache mid-build.
      voc.GetController().GetCacheManager().SetCachingEnabled(true);
      return voc;
    }

    private static void ReleaseObjectModel(IlrVocabulary voc)
    {
      // Detaches the object model so the vocabulary no longer holds it. Vocabulary sets are walked
      // recursively.
      if(voc is IlrBOMVocabularyImpl)
        ((IlrBOMVocabularyImpl)voc).SetObjectModel(null);

      if(voc is IlrBOMVocabularySet)
      {
        foreach(IlrBOMVocabulary vv in ((IlrBOMVocabularySetImpl)voc).GetVocabularies())
        {
          ReleaseObjectModel(vv);
        }
      }
    }

    /// <summary>
    /// The specific provider of the boot vocabularies.
    /// </summary>
    public class BootVocabularyProvider : IlrBootVocabularyFactory
    {
      protected override IlrVocabulary
      CreateBootVocabulary(CultureInfo cultureInfo, System.Reflection.Assembly assembly)
      {
        // Boot vocabularies come from an empty BomModel, so they hold only what the boot factory
        // and generator supply.
        BomModel model = new BomModel();
        IlrVocabulary voc = VocabularyBuilder.CreateVocabulary(model, cultureInfo);
        voc.GetController().GetCacheManager().SetCachingEnabled(true);
        return voc;
      }
    }
  }
}
