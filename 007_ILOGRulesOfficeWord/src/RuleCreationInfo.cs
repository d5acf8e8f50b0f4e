using ILOG.Rules.Model;
using ILOG.Rules.Office.Common.Data;

namespace ILOG.Rules.Office.Word
{
   /// <summary>
   /// Utility structure for new rule creation.
   /// </summary>
   public struct RuleCreationInfo
   {
      /// <summary>
      /// For default rule creation.
      /// </summary>
      public RuleCreationInfo(RuleArtifactType artifactType)
         : this()
      {
         ArtifactType = artifactType;
      }

      /// <summary>
      /// From a brl template.
      /// </summary>
      public RuleCreationInfo(BrlTemplate template)
         : this()
      {
         // The template must not be null; its artifact supplies the type.
         ArtifactType = template.Artifact.ArtifactType;
         Template = template;
      }

      public RuleArtifactType ArtifactType
      {
         get;
         private set;
      }
      public BrlTemplate Template
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets default rule creation information value.
      /// </summary>
      public static RuleCreationInfo Default
      {
         get
         {
            // Template stays null; only the artifact type is set.
            return new RuleCreationInfo
            {
               ArtifactType = RuleArtifactType.BalRule,
            };
         }
      }

      /// <summary>
      /// Gets default ruleflow creation information value.
      /// </summary>
      public static RuleCreationInfo DefaultRuleflow
      {
         get
         {
            return new RuleCreationInfo
            {
               ArtifactType = RuleArtifactType.Ruleflow,
            };
         }
      }
   }
}
