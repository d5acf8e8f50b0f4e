/*
 * Declares a serializable exception for business-model checking errors and two vocabulary helpers.
 * GetService looks up a service container stored as a vocabulary property and asks it for the
 * requested service. GetAvailableCategories reads the vocabulary's category manager and returns
 * its labels as a sorted array. The extension method of the same name just forwards to it.
 */
#pragma warning disable 1591

namespace ILOG.Rules.BusinessModel {

  using System;
  using System.Runtime.CompilerServices;

  [Serializable]
  public class CheckBomException : BomException {

    public CheckBomException () : base () {
    }

    public CheckBomException (string message) : base (message) {
    }

    public CheckBomException (string message, System.Exception innerException) : base (message, innerException) {
    }

    /// <summary>
    /// Lets a formatter rebuild the exception from serialized data, as the Serializable attribute
    /// requires.
    /// </summary>
    protected CheckBomException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context) {
    }

   }
}

namespace ILOG.Rules.Vocabulary {

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;

  public static class VocabularyExtensions {

    public static object GetService (this ILOG.Rules.Vocabulary.Model.IlrVocabulary voc, Type serviceType) {
      // The property key is the container interface's simple type name, "IServiceContainer". A
      // stored value of any other type makes the cast throw.
      System.ComponentModel.Design.IServiceContainer container = (System.ComponentModel.Design.IServiceContainer)(voc.GetProperty (typeof(System.ComponentModel.Design.IServiceContainer).Name));
      if (container == null) {
        return null;
      }
      // Asking for the container type returns the container itself instead of going through
      // GetService.
      if (serviceType == typeof(System.ComponentModel.Design.IServiceContainer)) {
        return container;
      }
      return container.GetService (serviceType);
    }

    public static string[] GetAvailableCategories (this ILOG.Rules.Vocabulary.Model.IlrVocabulary voc) {
      return VocabularyUtilities.GetAvailableCategories (voc);
    }
  }

  public static class VocabularyUtilities {

    public static string[] GetAvailableCategories (ILOG.Rules.Vocabulary.Model.IlrVocabulary vocabulary) {
      if (vocabulary != null) {
        System.Collections.ICollection categories = vocabulary.GetController ().GetCategoryManager ().GetCategories ();
        System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string> ();
        foreach (ILOG.Rules.Vocabulary.Model.IlrCategory category in categories) {
          // The comparison is by reference, so only the manager's own ANY_CATEGORY instance is
          // shown as "Any".
          if (object.ReferenceEquals (category, ILOG.Rules.Vocabulary.Model.IlrCategoryManager.ANY_CATEGORY)) {
            labels.Add ("Any");
          }
          else if (!"SYSTEM".Equals (category.GetLabel ())) {
            labels.Add (category.GetLabel ());
          }
        }
        // For example, the categories SYSTEM, Pricing and ANY_CATEGORY give ["Any", "Pricing"].
        labels.Sort ();
        return labels.ToArray ();
      }
      // A null vocabulary yields an empty array, never null.
      return new string[0];
    }
  }
}
