using System;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
   /// <summary>
    /// Extended event argument class that store data about rule properties.
   /// This class is used when a team server synchronization manager raise an event
   /// to get rule properties.
   /// </summary>
   public class RuleElementDeployingEventArgs : EventArgs
   {
      private readonly RuleProperties _properties;

      /// <summary>
      /// UUID of the rule.
      /// </summary>
      private readonly Guid _guid = Guid.Empty;

      /// <summary>
      /// Indicates if the rule can be deployed.
      /// </summary>
      private bool _canDeploy = true;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="properties">Rule properties</param>
      internal RuleElementDeployingEventArgs(RuleProperties properties)
      {
         _properties = properties;
         // "Uuid" must hold a string; null or empty gives Guid.Empty, and any other text must
         // parse as a Guid or the constructor throws FormatException.
         string uuid = (string)properties["Uuid"];
         _guid = String.IsNullOrEmpty(uuid) ? Guid.Empty : new Guid(uuid);
      }

      /// <summary>
      /// Gets or sets a value that indicate if the rule can be deployed.
      /// If a false value is set, the event marks the deployment as cancelled.
      /// </summary>
      public bool CanDeploy
      {
         get
         {
            return _canDeploy;
         }
         set
         {
            // Once false, it stays false: later attempts to set true are ignored, so any one
            // handler can veto deployment.
            if (_canDeploy)
            {
               _canDeploy = value;
            }
         }
      }

      /// <summary>
      /// Gets the UUID of the rule.
      /// </summary>
      public Guid Uuid
      {
         get
         {
            return _guid;
         }
      }

      /// <summary>
      /// Gets the full name of the rule.
      /// </summary>
      public string FullName
      {
         get
         {
            // Joins package and name with a dot: package "a.b" and name "R" give "a.b.R"; with no
            // package the name alone is returned.
            string package = Package;
            string name = Name;
            if (!String.IsNullOrEmpty(package))
            {
               return package + "." + name;
            }
            else
            {
               return name;
            }
         }
      }

      /// <summary>
      /// Gets the package of the rule.
      /// </summary>
      public string Package
      {
         get
         {
            return (string)_properties["Package"];
         }
      }

      /// <summary>
      /// Gets the class name of the rule.
      /// </summary>
      public string Name
      {
         get
         {
            return (string)_properties["Name"];
         }
      }

      /// <summary>
      /// Gets the rule properties.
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
