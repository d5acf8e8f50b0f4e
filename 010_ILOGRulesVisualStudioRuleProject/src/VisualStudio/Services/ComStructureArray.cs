using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An array of structures in unmanaged memory (CoTaskMem), to hand to COM callers who free it.
	/// </summary>
	public class ComStructureArray
	{
		private readonly IntPtr _pointer;
		private readonly Type _type;
		private readonly int _size;

		public ComStructureArray(int count, Type type)
		{
			_type = type;
			_size = Marshal.SizeOf(type);
			_pointer = Marshal.AllocCoTaskMem(_size * count);
		}

		public object this[int index]
		{
			get { return Marshal.PtrToStructure(new IntPtr(_pointer.ToInt64() + index * _size), _type); }
			set { Marshal.StructureToPtr(value, new IntPtr(_pointer.ToInt64() + index * _size), false); }
		}

		/// <summary>The unmanaged memory; its receiver frees it with CoTaskMemFree.</summary>
		public IntPtr Pointer
		{
			get { return _pointer; }
		}
	}
}
