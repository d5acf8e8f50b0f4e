using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ILOG.Rules.ComponentModel.Design
{
	/// <summary>
	/// The context of a value edit: the window hosting the editor, the type editor or converter
	/// that edits the value, the property being edited, the value and where the editor goes.
	/// </summary>
	public class GenericEditorContext : IEditorContext
	{
		private readonly IWin32Window _editorHost;
		private readonly UITypeEditor _typeEditor;
		private readonly TypeConverter _typeConverter;
		private readonly ITypeDescriptorContext _descriptorContext;

		public GenericEditorContext(IWin32Window editorHost, UITypeEditor typeEditor, TypeConverter typeConverter, ITypeDescriptorContext descriptorContext)
		{
			_editorHost = editorHost;
			_typeEditor = typeEditor;
			_typeConverter = typeConverter;
			_descriptorContext = descriptorContext;
		}

		public IWin32Window EditorHost
		{
			get { return _editorHost; }
		}

		public UITypeEditor TypeEditor
		{
			get { return _typeEditor; }
		}

		public TypeConverter TypeConverter
		{
			get { return _typeConverter; }
		}

		public ITypeDescriptorContext DescriptorContext
		{
			get { return _descriptorContext; }
		}

		/// <summary>
		/// Gets or sets the edited value; by default the value of the context's property.
		/// </summary>
		public virtual object Value
		{
			get
			{
				if (_descriptorContext == null || _descriptorContext.PropertyDescriptor == null)
					return null;
				return _descriptorContext.PropertyDescriptor.GetValue(_descriptorContext.Instance);
			}
			set
			{
				if (_descriptorContext != null && _descriptorContext.PropertyDescriptor != null)
					_descriptorContext.PropertyDescriptor.SetValue(_descriptorContext.Instance, value);
			}
		}

		/// <summary>
		/// Gets the reading direction of the editor; by default that of the host control.
		/// </summary>
		public virtual RightToLeft RightToLeft
		{
			get
			{
				Control host = _editorHost as Control ?? (_editorHost != null ? Control.FromHandle(_editorHost.Handle) : null);
				return host != null ? host.RightToLeft : RightToLeft.No;
			}
		}

		/// <summary>
		/// Gets the bounds of the editor, in the host's client coordinates; by default the host's
		/// client area.
		/// </summary>
		public virtual Rectangle EditorBounds
		{
			get
			{
				Control host = _editorHost as Control ?? (_editorHost != null ? Control.FromHandle(_editorHost.Handle) : null);
				return host != null ? host.ClientRectangle : Rectangle.Empty;
			}
		}

		/// <summary>
		/// The resource of that name: by default the edited instance's, when it is itself an
		/// editor context, else null.
		/// </summary>
		public virtual object GetEditorResource(string name)
		{
			IEditorContext inner = _descriptorContext != null ? _descriptorContext.Instance as IEditorContext : null;
			return inner != null && inner != this ? inner.GetEditorResource(name) : null;
		}

		public virtual void RequestHelp()
		{
			IEditorContext inner = _descriptorContext != null ? _descriptorContext.Instance as IEditorContext : null;
			if (inner != null && inner != this)
				inner.RequestHelp();
		}
	}
}
