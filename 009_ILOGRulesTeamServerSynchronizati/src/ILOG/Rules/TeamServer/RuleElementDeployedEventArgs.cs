using System;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
  /// <summary>
  /// Arguments of the rule element deployed event.
  /// </summary>
  public class RuleElementDeployedEventArgs : EventArgs
  {
    private readonly RuleProperties _properties;
    private readonly Guid _guid = Guid.Empty;
    
    internal RuleElementDeployedEventArgs(RuleProperties properties)
    {
      _properties = properties;
      // A missing or empty Uuid gives Guid.Empty; text that is not a GUID makes the Guid
      // constructor throw FormatException.
      String uuid = (String)_properties["Uuid"];
      _guid = string.IsNullOrEmpty(uuid) ? Guid.Empty : new Guid(uuid);
    }

    /// <summary>
    /// The identifier of the rule element deployed on the execution point.
    /// </summary>
    public Guid Uuid
    {
      get { return _guid; }
    }

    /// <summary>
    /// The fully qualified name of the rule element deployed on the execution point (identifier that was used to store the elemnet into RTS server).
    /// </summary>
    public String FullName
    {
      get
      {
        // Package "a.b" and Name "R" give "a.b.R"; with no package the bare Name is returned.
        string package = Package;
        string name = Name;
        if (!string.IsNullOrEmpty(package))
        {
          return package + "." + name;
        }
        return name;
      }
    }

    /// <summary>
    /// The package where is stored the rule element deployed on the execution point.
    /// </summary>
    public String Package
    {
      get
      {
        // The value is cast to String, so a non-string property throws InvalidCastException.
        return (String)_properties["Package"];
      }
    }

    /// <summary>
    /// The name of the rule element deployed on the execution point.
    /// </summary>
    public String Name
    {
      get
      {
        return (String)_properties["Name"];
      }
    }

    /// <summary>
    /// Full set of all properties.
    /// </summary>
    public RuleProperties Properties
    {
      get
      {
        return _properties;
      }
    }
  }
}
