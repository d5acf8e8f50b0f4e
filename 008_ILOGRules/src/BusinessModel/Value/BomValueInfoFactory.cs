using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Brl.Value.Info;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.BusinessModel.Value
{
	/// <summary>
	/// Makes the value information of the business types whose "valueInfo" property names a
	/// converter descriptor ("§ConceptID:id§DescID:§Converter:..."; '#' written "ILOG.£");
	/// any other concept goes to the factory it replaces.
	/// </summary>
	internal class BomValueInfoFactory : IlrValueInfoFactory
	{
		private readonly IlrValueInfoFactory _default;

		public BomValueInfoFactory(IlrValueInfoFactory defaultFactory)
		{
			_default = defaultFactory;
		}

		public ErrorMessageLog MessageLog { get; set; }

		public override IlrValueInfo CreateValueInfo(IlrConcept concept, string valueInfo)
		{
			int index = valueInfo == null ? -1 : valueInfo.IndexOf(BomValueExtensionManager.DescriptorIDPrefix);
			if (index >= 0)
			{
				string descriptorId = valueInfo.Substring(index + BomValueExtensionManager.DescriptorIDPrefix.Length).Replace(BomValueExtensionManager.PoundSymbol, "#");
				BomValueDescriptor descriptor = IlrValueDescriptorFactory.GetFactory().CreateValueDescriptor(concept, descriptorId, null) as BomValueDescriptor;
				if (descriptor != null)
					return new BomValueInfo(concept, descriptorId, descriptor);
				if (MessageLog != null)
					MessageLog.Add(this, new ErrorMessage(ErrorMessageSeverity.Warning, concept.GetIdentifier(), "No value descriptor for '" + descriptorId + "'."));
			}
			return _default == null ? null : _default.CreateValueInfo(concept, valueInfo);
		}
	}
}
