using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.BusinessModel.Value
{
	/// <summary>
	/// Makes the value descriptors of the business types that name a type converter, from their
	/// "valueDescriptor" property "§Converter:type§Description:{description}"; any other
	/// descriptor text goes to the factory it replaces. A converter that cannot be loaded is
	/// reported to the message log and the replaced factory is used.
	/// </summary>
	internal class BomValueDescriptorFactory : IlrValueDescriptorFactory
	{
		private readonly IlrValueDescriptorFactory _default;
		private readonly RuleExtensionLoader _loader = new RuleExtensionLoader();

		public BomValueDescriptorFactory(IlrValueDescriptorFactory defaultFactory)
		{
			_default = defaultFactory;
		}

		public ErrorMessageLog MessageLog { get; set; }

		public override IlrValueDescriptor CreateValueDescriptor(IlrConcept concept, string valueDescriptor, Assembly assembly)
		{
			if (valueDescriptor != null && valueDescriptor.StartsWith(BomValueExtensionManager.ConverterPrefix))
			{
				string converterName = valueDescriptor.Substring(BomValueExtensionManager.ConverterPrefix.Length);
				string description = null;
				int index = converterName.IndexOf(BomValueExtensionManager.DescriptionPrefix);
				if (index >= 0)
				{
					description = converterName.Substring(index + BomValueExtensionManager.DescriptionPrefix.Length);
					converterName = converterName.Substring(0, index);
				}
				try
				{
					TypeConverter converter = _loader.CreateExtension(RuleExtensionCategory.General, converterName, RuleExtensionContext.Instance, true) as TypeConverter;
					if (converter == null)
						throw new TypeLoadException("The type converter '" + converterName + "' cannot be loaded.");
					IValueDescription valueDescription = null;
					if (!string.IsNullOrEmpty(description) && description.StartsWith("{") && description.EndsWith("}"))
						valueDescription = DefaultValueDescription.FromString(description.Substring(1, description.Length - 2));
					return new BomValueDescriptor(concept, converter, valueDescription);
				}
				catch (Exception e)
				{
					if (MessageLog != null)
						MessageLog.Add(this, new ErrorMessage(ErrorMessageSeverity.Error, concept.GetIdentifier(), e.Message) { Exception = e });
				}
			}
			return _default == null ? null : _default.CreateValueDescriptor(concept, valueDescriptor, assembly);
		}
	}
}
