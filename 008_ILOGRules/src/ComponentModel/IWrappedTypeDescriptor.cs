using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A type descriptor whose properties belong to another object, the owner object.
	/// </summary>
	public interface IWrappedTypeDescriptor : ICustomTypeDescriptor
	{
		object OwnerObject { get; }
	}
}
