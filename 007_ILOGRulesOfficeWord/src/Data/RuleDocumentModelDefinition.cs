/*
 * Gives rule documents a model definition with a fixed user profile and picks property editors by
 * assembly-qualified type name: a package editor for the namespaced Package property, a full
 * date-time editor for DateTime properties, otherwise the base choice.
 */
using System;
using System.Xml;
using ILOG.Rules.ComponentModel.Design;
using ILOG.Rules.Model;
using ILOG.Rules.Model.Forms.Design;

namespace ILOG.Rules.Office.Word.Data
{

    internal class RuleDocumentModelDefinition : RuleModelDefinition
    {

        public RuleDocumentModelDefinition()
        {
            UserProfile = "Business";
        }

        protected override string GetPropertyEditorName(XmlQualifiedName propertyName, System.Type propertyType)
        {
            // Both namespace and name must match, and this test runs first, so a DateTime-typed
            // Package property still gets the package editor.
            if ("http://schemas.ilog.com/Rules/1.1/Properties".Equals(propertyName.Namespace)
                && "Package".Equals(propertyName.Name))
            {
                return typeof(RulePackageEditor).AssemblyQualifiedName;
            }
            else
            {
                if (propertyType==typeof(DateTime)) 
                {
                    return typeof(FullDateTimeEditor).AssemblyQualifiedName;
                }
            }
            // Any other property falls through to the inherited editor lookup.
            return base.GetPropertyEditorName(propertyName, propertyType);
        }


    }

}
