using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Virtual rule service request.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract()]
    class DecisionServiceRequest : ILOG.Rules.ExecutionServer.Session.IInputData
    {
      /// <summary>
      /// Fields are set only by the constructor or by deserialization, so a request never changes
      /// once built; the array is stored as given, not copied.
      /// </summary>
      String _ruleFlowname;
      String[] _parameters;
      String _ruleSetPath;

      /// <summary>
      /// No argument is checked, so any of the three may be null and is passed on as such.
      /// </summary>
      public DecisionServiceRequest(String rulesetPath, String ruleFlowname, String[] parameters)
      {
          _ruleSetPath = rulesetPath;
          _ruleFlowname = ruleFlowname;
          _parameters = parameters;
      }

      /// <summary>
      /// Exposed as a data member although internal, so the flow name travels with the serialized
      /// request.
      /// </summary>
      [System.Runtime.Serialization.DataMember()]
      internal String RuleFlowname
      {
          get { return _ruleFlowname; }
          private set { _ruleFlowname = value; }
      }

      [System.Runtime.Serialization.DataMember()]
      internal String[] Parameters
      {
          get { return _parameters; }
          private set { _parameters = value; }
      }

      [System.Runtime.Serialization.DataMember()]
      public String RuleSetPath
      {
          get { return _ruleSetPath; }
          private set { _ruleSetPath = value; }
      }

    }
}
