using System;
using System.Linq;
using System.Xml;

using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.BusinessModel {

	public static class RuntimeModel {

		private static readonly BomModel Model;

		/// <summary>
		/// The embedded model is loaded once per process, when the type is first used.
		/// </summary>
		static RuntimeModel() {
			Model = new BomModel();
			var type = typeof (RuntimeModel);
			var stream = type.Assembly.GetManifestResourceStream(type, "RuntimeModel.bmx");
			Model.LoadModel(new XmlTextReader(stream));
		}

		/// <summary>
		/// Create a bom model based on an existing one with new artifact properties.
		/// </summary>
		/// <param name="bomModel"> An existing Bom model to use as a reference. </param>
		/// <param name="ruleModel"> A rule model with artifact declared per rule. </param>
		/// <returns> A new bom model containing artifact properties. </returns>
		public static BomModel GetModel(BomModel bomModel, RuleModel ruleModel) {

			// Load ruleset Bom model
			var type = typeof (RuntimeModel);
			var runtimeModel = new XmlDocument();
			// The resource is parsed again on each call so the shared static model is never
			// modified.
			var stream = type.Assembly.GetManifestResourceStream(type, "RuntimeModel.bmx");
			runtimeModel.Load(stream);

			// Look for rule class element
			var element = runtimeModel.DocumentElement.Element("Types")
				.Elements().FirstOrDefault(e => e.LocalName == "Class" && e.GetAttribute("Name") == "ILOG.Rules.Rule");

			// Add/retrieve a Members element
			var members = element.Element("Members");
			if (members == null) {
				// A Members element is created when the rule class has none; a missing rule class
				// throws here.
				members = (XmlElement) element.AppendChild(element.CreateElementNS("Members"));
			}

			foreach (var descriptor in ruleModel.ModelDefinition.SelectAllDescriptors()) {
				// Only browsable descriptors become properties; every descriptor must be a
				// RulePropertyDescriptor or the cast throws.
				// A property the rule class already shows (its name, package...) is kept as it is.
				if (descriptor.IsBrowsable && !members.Elements().Any(e => e.GetAttribute("Name") == descriptor.DisplayName)) {
					AddArtifactProperty(bomModel, members, (RulePropertyDescriptor)descriptor);
				}
			}

			// Build the resulting model from the completed document
			var result = new BomModel();
			result.LoadModel(runtimeModel);
			return result;
		}

		private static void AddArtifactProperty(BomModel bomModel, XmlElement members, System.ComponentModel.PropertyDescriptor descriptor) {

			// Append property to members
			var m = (XmlElement) members.AppendChild(members.CreateElementNS("Property"));
			// Properties are named by display name and made read-only; the Tag property below
			// keeps the descriptor name.
			m.SetAttribute("Name", descriptor.DisplayName);
			m.SetAttribute("CanWrite", "false");
			var properties = m.AppendChild(members.CreateElementNS("Properties"));

			var declaredType = m.AppendChild(members.CreateElementNS("DeclaredType"));
			// Types not found in the given BOM are declared as System.Object.
			var declaredBom = bomModel.FindType(descriptor.PropertyType.FullName);
			if (declaredBom != null) {
				((XmlElement)declaredType).SetAttribute("TypeRef", declaredBom.FullName);
			}
			else {
				((XmlElement)declaredType).SetAttribute("TypeRef", "System.Object");
			}

			var tagProperty = properties.AppendChild(members.CreateElementNS("Property"));
			((XmlElement)tagProperty).SetAttribute("Name", "Tag");
			tagProperty.InnerText = descriptor.Name;
		}

	}

}
