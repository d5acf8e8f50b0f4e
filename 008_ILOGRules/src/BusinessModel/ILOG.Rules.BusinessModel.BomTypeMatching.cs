using System;
using System.Diagnostics.CodeAnalysis;

namespace ILOG.Rules.BusinessModel {
  /// ILOG Rules .NET supplied types to which the core rule elements can be matched.
  public class BomTypeMatching
  {
    public class InStatement
    {

      // Public Properties

      /// The types to which the corresponding rule element can be matched.
      public BomTypeCollection Bindings
      {
            get {return _bindings;}
      } 

      /// The method of the matching statement.
      public BomMethod MatchingMethod
      {
            get {return _matchingMethod;}
      }

      // Internal methods

      internal InStatement(BomMethod matchingMethod, BomTypeCollection bindings)
      {
        _matchingMethod = matchingMethod;
        _bindings = bindings;
      }

      // Data members
      private BomTypeCollection  _bindings;
      private BomMethod  _matchingMethod;
    }

    public class FromStatement
    {
      // Public properties

      /// The types to which the corresponding rule element can be matched.
      public BomTypeCollection Bindings
      {
        get {return _bindings;}
      }

      /// The method of the matching statement.
      public BomMethod MatchingMethod
      {
        get {return _matchingMethod;}
      }

      // Internal methods

      internal FromStatement(BomMethod matchingMethod, BomTypeCollection bindings)
      {
        _matchingMethod = matchingMethod;
        _bindings = bindings;
      }

      // Data members
      private BomTypeCollection  _bindings;
      private BomMethod  _matchingMethod;
    }

    // Public Proeprties

    /// The .NET type on which the matching rules are defined.
    public BomType TargetType
    {
        get {return _targetType;}
    }

    /// The predicate method.
    public BomMethod Predicate
    {
      get {return _predicate;}
    }

    /// The from statement of the extender.
    public FromStatement From
    {
      get {return _from;}
    }

    /// The in statement of the extender.
    public InStatement In
    {
      get {return _in;}
    }

    // Internal methods

    internal static BomTypeMatching Create(BomTypeExtender extender)
    {
        // retrieve information from BOM
        BomType targetType = extender.ExtendedType;
  			// Matching rules are inherited: the base type's matching, when it has one, is copied
  			// first and then overridden by this extender's own attributes.
  			BomTypeMatching baseMatching = null;
			BomTypeMatching matching = null;
			if (targetType.BaseType != null)
			{
				baseMatching = targetType.BaseType.GetMatching();
			}
			// The copy takes the base type's rules, and its target is then set to the extended type.
			matching = (baseMatching != null) ? new BomTypeMatching(baseMatching) : new BomTypeMatching(targetType);
			matching._targetType = targetType;
			// search for Predicate, In and From methods
      foreach (ILOG.Rules.BusinessObjectModel.ExtenderMethodAttribute attr in extender.MethodAttributes)
      {
        ILOG.Rules.BusinessObjectModel.MatchingCriteriaAttribute matchingAttr = attr as ILOG.Rules.BusinessObjectModel.MatchingCriteriaAttribute;
        if (matchingAttr != null)
        {
          BomMethod method = extender.GetExtenderMethod(matchingAttr);
          // Candidate sets the predicate; any other category builds bindings from the method's
          // parameter types, one entry per parameter in declaration order.
          if (matchingAttr.Category == ILOG.Rules.BusinessObjectModel.MatchingCategory.Candidate)
          {
            matching._predicate = method;
          }
          else
          {
            BomTypeCollection bindings = new BomTypeCollection();
            BomParameterCollection methodParams = method.Parameters;
            for (int i = 0; i < methodParams.Count; ++ i)
            {
              bindings.Add(methodParams[i].TypeRef.Type);
            }
            if (matchingAttr.Category == ILOG.Rules.BusinessObjectModel.MatchingCategory.Collection)
            {
              matching._in = new BomTypeMatching.InStatement(method, bindings);
            } 
            else if (matchingAttr.Category == ILOG.Rules.BusinessObjectModel.MatchingCategory.Resource)
            {
              // A category other than Collection or Resource builds bindings but stores nothing. A
              // later attribute of the same category replaces an earlier one.
              matching._from = new BomTypeMatching.FromStatement(method, bindings);
            }
          } 
        }
      }
      return matching;
    }

    // Private constructors

    private BomTypeMatching(BomType targetType)
    {
      _targetType = targetType;
    }

    /// <summary>
    /// Copies references only, so the In and From statements are shared with the base matching and
    /// are not cloned.
    /// </summary>
    private BomTypeMatching(BomTypeMatching baseMatching)
    {
      _targetType = baseMatching.TargetType;
      _from = baseMatching.From;
      _in = baseMatching.In;
      _predicate = baseMatching.Predicate;
    }

    // Data members
    internal FromStatement _from;
    internal InStatement _in;
    private BomType _targetType;
    internal BomMethod _predicate;
  }
}
