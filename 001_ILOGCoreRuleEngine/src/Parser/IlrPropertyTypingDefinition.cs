/*
 * Holds the property typing declarations parsed from one block, each pairing a type expression
 * with a property name, and registers them with the ruleset's property typing factory. The parser
 * creates the object with its keyword, then calls AddPropertyDeclaration once per declaration. The
 * first exploration pass does nothing; the second resolves each type and records it. The factory
 * is created lazily and stored on the ruleset, so every such block in a ruleset shares the same
 * one. Both source support methods return null, so this definition adds no source zones.
 */
using System;
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;


using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary> 
  /// End users must not use this class. 
  /// </summary> 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrPropertyTypingDefinition : IlrDefinition
  {
    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token keyword;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token obrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token cbrace;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ArrayList declarations;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrPropertyTypingDefinition(Token keyword)
    {
      // Starts empty; declarations are kept in the order AddPropertyDeclaration receives them,
      // which is also the order the second pass checks and reports them in.
      this.declarations = new ArrayList();
      this.keyword = keyword;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void AddPropertyDeclaration(IlrTypeExpression type, IlrSimpleTypeExpression property, Token end)
    {
      declarations.Add(new PropertyDeclaration(type, property, end));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
    {
      // Returns null, so no source zone is produced for a property typing block.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
    {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExploreFirstPass(IlrRulesetParser parser)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void ExploreSecondPass(IlrRulesetParser parser)
    {
      IlrRulesetRegistry registry = parser.GetRulesetRegistry();

      IlrRulesetFactory ruleset = parser.ruleset;
      IlrPropertyTypingFactory pptyFactory = ruleset.GetPropertyDeclaration();

      // Reuses the factory already attached to the ruleset if an earlier definition created one;
      // otherwise it creates one here and attaches it, so later blocks find it.
      if (pptyFactory == null)
      {
        pptyFactory = new IlrPropertyTypingFactory(parser.reflect);
        ruleset.SetPropertyDeclaration(pptyFactory);
      }

      IIterator iter = new IteratorAdapter(declarations.GetEnumerator());
      bool used = false;

      while (iter.HasNext())
      {
        PropertyDeclaration decl = (PropertyDeclaration)iter.Next();
        string propertyName = decl.property.GetName();
        object theType = null;

        // The type is resolved as a reflected class first. Only when that fails is its name looked
        // up as a hierarchical property in the registry. If both fail, an error is reported on the
        // type and the declaration is skipped.
        IlrReflectClass rclass = decl.type.GetClass(parser);
        IlrHierarchicalPropertyElement hprop = null;

        if (rclass == null)
        {
          string hpropName = decl.type.GetName();
          hprop = registry.GetHierarchicalProperty(hpropName);

          if (hprop == null)
          {
            string message = IlrMessages.Format("messages.Names.51", decl.type.GetName());
            decl.type.MakeError(parser, message);
            decl.type.InsertError(parser);
            continue;
          }
          theType = hprop;
        }
        else
        {
          theType = rclass;
        }

        // A property that is already typed is accepted silently if the earlier type is the same
        // class or hierarchical property. Otherwise an error is reported on the property name, and
        // the declaration is still passed to AddPropertyDeclaration.
        used = pptyFactory.Contains(propertyName);

        if (used)
        {
          if (CompatibleDefinition(pptyFactory, propertyName, theType))
          {
            continue;
          }
          string message = IlrMessages.Format("messages.PropertyTyping.0", propertyName);
          decl.property.MakeError(parser, message);
          decl.property.InsertError(parser);
        }
        if (rclass == null)
        {
          pptyFactory.AddPropertyDeclaration(hprop, propertyName);
        }
        else
        {
          pptyFactory.AddPropertyDeclaration(rclass, propertyName);
        }
      }

      // After the loop, the package property gets the package hierarchy type unless a declaration
      // already typed it, so it is typed even when the block declares nothing.
      string pkgProp = "ilog.rules.package";
      used = pptyFactory.Contains(pkgProp);

      if (!used)
      {
        IlrHierarchicalPropertyElement hprop = (
              IlrHierarchicalPropertyElement)registry.
                    GetHierarchicalProperty("ilog.rules.PackageHierarchy"
                );
        pptyFactory.AddPropertyDeclaration(hprop, pkgProp);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool CompatibleDefinition(IlrPropertyTypingFactory pptyFactory, string pptyName, object theType)
    {
      // Compares the type already recorded for the name with the new one: both must be the same
      // kind, reflected class or hierarchical property, and must be equal. For example, a name
      // first typed with a class and then with a hierarchical property yields false.
      object theLabel = pptyFactory.GetPropertyType(pptyName);

      if (theType is IlrReflectClass)
      {
        if (!(theLabel is IlrReflectClass))
        {
          return false;
        }
        IlrReflectClass rclass = (IlrReflectClass)theType;
        IlrReflectClass label = (IlrReflectClass)theLabel;

        return label.Equals(rclass);
      }
      else
      {
        if (!(theLabel is IlrHierarchicalProperty))
        {
          return false;
        }

        IlrHierarchicalProperty prop = (IlrHierarchicalProperty)theType;
        IlrHierarchicalProperty label = (IlrHierarchicalProperty)theLabel;

        return prop.Equals(label);
      }
    }

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class PropertyDeclaration
    {
      [EditorBrowsable(EditorBrowsableState.Never)]
      internal IlrTypeExpression type;

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal IlrSimpleTypeExpression property;

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal Token end;

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal PropertyDeclaration(IlrTypeExpression type, IlrSimpleTypeExpression property, Token end)
      {
        this.type = type;
        this.property = property;
        this.end = end;
      }
    }
  }
}
