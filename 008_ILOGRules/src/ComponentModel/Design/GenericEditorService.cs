using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ILOG.Rules.ComponentModel.Design
{
	/// <summary>
	/// Runs a <see cref="UITypeEditor"/> outside a property grid: it is the editor's
	/// <see cref="IWindowsFormsEditorService"/>, showing drop-down controls under the edited value
	/// and modal editor forms over the editor host.
	/// </summary>
	public class GenericEditorService : IWindowsFormsEditorService, IServiceProvider, IDisposable
	{
		private GenericEditorContext _context;
		private Form _dropDown;
		private bool _cancelled;

		/// <summary>
		/// A descriptor context for instance and property (property may be null).
		/// </summary>
		public static ITypeDescriptorContext CreateDescriptorContext(object instance, PropertyDescriptor property)
		{
			return new DescriptorContext(instance, property);
		}

		/// <summary>
		/// Edits the value of context with its type editor; the new value is stored back unless
		/// the edit was cancelled.
		/// </summary>
		public void Edit(GenericEditorContext context)
		{
			if (context.TypeEditor == null)
				return;
			_context = context;
			_cancelled = false;
			try
			{
				object oldValue = context.Value;
				object newValue = context.TypeEditor.EditValue(new DescriptorContext(context.DescriptorContext, this), this, oldValue);
				if (!_cancelled && !Equals(oldValue, newValue))
					context.Value = newValue;
			}
			finally
			{
				_context = null;
			}
		}

		/// <summary>
		/// Ends the edit under way without storing its value.
		/// </summary>
		public void CancelEditing()
		{
			_cancelled = true;
			CloseDropDown();
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			if (_context != null && _context.DescriptorContext != null)
				return _context.DescriptorContext.GetService(serviceType);
			return null;
		}

		public void DropDownControl(Control control)
		{
			_dropDown = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.Manual,
				KeyPreview = true
			};
			control.Dock = DockStyle.Fill;
			_dropDown.ClientSize = control.Size;
			_dropDown.Controls.Add(control);
			Rectangle bounds = _context != null ? _context.EditorBounds : Rectangle.Empty;
			Control host = _context != null && _context.EditorHost != null ? Control.FromHandle(_context.EditorHost.Handle) : null;
			Point location = new Point(bounds.Left, bounds.Bottom);
			_dropDown.Location = host != null ? host.PointToScreen(location) : location;
			_dropDown.Deactivate += delegate { CloseDropDown(); };
			_dropDown.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape)
					CancelEditing();
			};
			_dropDown.Show(_context != null ? _context.EditorHost : null);
			while (_dropDown != null && _dropDown.Visible)
			{
				Application.DoEvents();
			}
			if (_dropDown != null)
			{
				_dropDown.Controls.Remove(control);
				_dropDown.Dispose();
				_dropDown = null;
			}
		}

		public void CloseDropDown()
		{
			if (_dropDown != null)
				_dropDown.Hide();
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return _context != null && _context.EditorHost != null ? dialog.ShowDialog(_context.EditorHost) : dialog.ShowDialog();
		}

		public void Dispose()
		{
			CancelEditing();
		}

		/// <summary>
		/// An instance and one of its properties, with services from an outer context or provider.
		/// </summary>
		private class DescriptorContext : ITypeDescriptorContext
		{
			private readonly object _instance;
			private readonly PropertyDescriptor _property;
			private readonly ITypeDescriptorContext _outer;
			private readonly IServiceProvider _services;

			public DescriptorContext(object instance, PropertyDescriptor property)
			{
				_instance = instance;
				_property = property;
			}

			public DescriptorContext(ITypeDescriptorContext outer, IServiceProvider services)
				: this(outer != null ? outer.Instance : null, outer != null ? outer.PropertyDescriptor : null)
			{
				_outer = outer;
				_services = services;
			}

			public IContainer Container
			{
				get { return _outer != null ? _outer.Container : null; }
			}

			public object Instance
			{
				get { return _instance; }
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get { return _property; }
			}

			public bool OnComponentChanging()
			{
				return _outer == null || _outer.OnComponentChanging();
			}

			public void OnComponentChanged()
			{
				if (_outer != null)
					_outer.OnComponentChanged();
			}

			public object GetService(Type serviceType)
			{
				if (_services != null && serviceType == typeof(IWindowsFormsEditorService))
					return _services.GetService(serviceType);
				if (_outer != null)
					return _outer.GetService(serviceType);
				return _instance is IServiceProvider ? ((IServiceProvider)_instance).GetService(serviceType) : null;
			}
		}
	}
}
