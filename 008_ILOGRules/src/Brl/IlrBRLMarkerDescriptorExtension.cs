namespace ILOG.Rules.Brl
{
	/// <summary>
	/// The kind of a marker that an extension of the parser adds, with the category of checks it
	/// belongs to (for example <c>template</c>).
	/// </summary>
	public class IlrBRLMarkerDescriptorExtension : IlrBRLMarker.Descriptor
	{
		private readonly string _category;

		public IlrBRLMarkerDescriptorExtension(string id, string category)
			: base(id)
		{
			_category = category;
		}

		public string GetCategory()
		{
			return _category;
		}
	}
}
