/*
 * Looks up localized ribbon strings in the resource set named after this class. Each key is
 * "controlId#resourceName", and some TabInsert keys are redirected to Rso.Write keys, so those
 * controls share one text. The ResourceManager is created lazily, once, on first access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace ILOG.Rules.Office.Word
{
  static class WordRibbonMessages
  {
    /// <summary>
    /// Filled only by the static constructor and only read afterwards; it maps a built key to the
    /// key actually looked up.
    /// </summary>
    private static readonly Dictionary<string, string> ResourcesAliases;
    private static ResourceManager _resources;

    static WordRibbonMessages()
    {
      ResourcesAliases = new Dictionary<string, string>();
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Default#Label", "Rso.Write.InsertNewRule.Default#Label");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Default#Supertip", "Rso.Write.InsertNewRule.Default#Supertip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.Default#Label", "Rso.Write.InsertNewRule.Menu.Default#Label");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.Default#Screentip", "Rso.Write.InsertNewRule.Menu.Default#Screentip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.Default#Supertip", "Rso.Write.InsertNewRule.Menu.Default#Supertip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.FromTemplate#Label", "Rso.Write.InsertNewRule.Menu.FromTemplate#Label");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.FromTemplate#Screentip", "Rso.Write.InsertNewRule.Menu.FromTemplate#Screentip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRule.Menu.FromTemplate#Supertip", "Rso.Write.InsertNewRule.Menu.FromTemplate#Supertip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRuleflow.Default#Label", "Rso.Write.InsertNewRuleflow.Default#Label");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRuleflow.Default#Supertip", "Rso.Write.InsertNewRuleflow.Default#Supertip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRuleflow.Menu.Default#Label", "Rso.Write.InsertNewRuleflow.Menu.Default#Label");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRuleflow.Menu.Default#Screentip", "Rso.Write.InsertNewRuleflow.Menu.Default#Screentip");
      ResourcesAliases.Add("TabInsert.Rso.InsertNewRuleflow.Menu.Default#Supertip", "Rso.Write.InsertNewRuleflow.Menu.Default#Supertip");
    }

    public static ResourceManager Resources
    {
      get
      {
        // Double-checked locking avoids taking the lock on every access, while the second check
        // inside the lock stops two threads from both creating a manager.
        if (_resources == null)
        {
          Type t = typeof(WordRibbonMessages);
          lock (t)
          {
            if (_resources == null)
            {
              // The base name is the class's full name, so the embedded resources in this assembly
              // must be named to match.
              _resources = new ResourceManager(t.FullName, t.Assembly);
            }
          }
        }
        return _resources;
      }
    }

    public static string GetResource(string controlId, string resourceName)
    {
      // For example, "TabInsert.Rso.InsertNewRule.Default" with "Label" gives
      // "TabInsert.Rso.InsertNewRule.Default#Label", which the alias table redirects to
      // "Rso.Write.InsertNewRule.Default#Label". Invariant culture keeps the key format
      // independent of the user's locale.
      string key = string.Format(CultureInfo.InvariantCulture, "{0}#{1}", controlId, resourceName);
      string alias;
      if (!ResourcesAliases.TryGetValue(key, out alias))
      {
        // Keys without an alias are looked up directly; ResourceManager.GetString returns null
        // when the key is not found.
        return Resources.GetString(key);
      }
      else
      {
        return Resources.GetString(alias);
      }
    }
  }
}
