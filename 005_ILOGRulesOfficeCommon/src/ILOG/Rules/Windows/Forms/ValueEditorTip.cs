using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.ComponentModel.Design;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A small drop-down button shown at the right of a value being edited in place; clicking it
	/// (or <see cref="StartEdit"/>) opens the value's type editor through a
	/// <see cref="GenericEditorService"/>.
	/// </summary>
	public class ValueEditorTip : ToolStripDropDown
	{
		#region Fields

		private readonly ServiceContainer _serviceContainer;
		private readonly ToolStripButton _button = new ToolStripButton("\u25BC");
		private GenericEditorContext _context;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a tip with the default renderer and its own services.
		/// </summary>
		public ValueEditorTip()
			: this(null, new ServiceContainer())
		{
		}

		/// <summary>
		/// Creates a tip drawn by <paramref name="renderer"/> whose editors get their services
		/// from <paramref name="serviceContainer"/>.
		/// </summary>
		public ValueEditorTip(ToolStripRenderer renderer, ServiceContainer serviceContainer)
		{
			_serviceContainer = serviceContainer;
			if (renderer != null)
				Renderer = renderer;
			AutoClose = false;
			DropShadowEnabled = false;
			Padding = Padding.Empty;
			_button.Margin = Padding.Empty;
			_button.Click += delegate { StartEdit(); };
			Items.Add(_button);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The services given to the type editors.
		/// </summary>
		public ServiceContainer ServiceContainer
		{
			get { return _serviceContainer; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Shows the tip beside the value of <paramref name="context"/>.
		/// </summary>
		public void ShowTip(GenericEditorContext context)
		{
			_context = context;
			UpdateTipBounds();
			Show();
		}

		/// <summary>
		/// Hides the tip and forgets its value.
		/// </summary>
		public void HideTip()
		{
			Hide();
			_context = null;
		}

		/// <summary>
		/// Moves the tip to the right of the value's bounds, as high as they are.
		/// </summary>
		public void UpdateTipBounds()
		{
			if (_context == null)
				return;
			Rectangle bounds = _context.EditorBounds;
			Control host = _context.EditorHost as Control
				?? (_context.EditorHost != null ? Control.FromHandle(_context.EditorHost.Handle) : null);
			if (host != null)
				bounds = host.RectangleToScreen(bounds);
			Size size = GetPreferredSize(new Size(0, bounds.Height));
			Bounds = new Rectangle(bounds.Right, bounds.Top, size.Width, size.Height);
		}

		/// <summary>
		/// Opens the type editor of the value.
		/// </summary>
		public void StartEdit()
		{
			GenericEditorContext context = _context;
			if (context == null)
				return;
			Hide();
			using (GenericEditorService editorService = new GenericEditorService())
			{
				editorService.Edit(new TipEditorContext(context, _serviceContainer));
			}
			if (_context == context)
			{
				UpdateTipBounds();
				Show();
			}
		}

		#endregion

		#region Nested classes

		/// <summary>
		/// The context of the edited value, whose type editor also gets the tip's services.
		/// </summary>
		private class TipEditorContext : GenericEditorContext
		{
			private readonly GenericEditorContext _inner;

			public TipEditorContext(GenericEditorContext inner, IServiceProvider services)
				: base(inner.EditorHost, inner.TypeEditor, inner.TypeConverter, new ServiceDescriptorContext(inner.DescriptorContext, services))
			{
				_inner = inner;
			}

			public override object Value
			{
				get { return _inner.Value; }
				set { _inner.Value = value; }
			}

			public override RightToLeft RightToLeft
			{
				get { return _inner.RightToLeft; }
			}

			public override Rectangle EditorBounds
			{
				get { return _inner.EditorBounds; }
			}

			public override object GetEditorResource(string name)
			{
				return _inner.GetEditorResource(name);
			}

			public override void RequestHelp()
			{
				_inner.RequestHelp();
			}
		}

		/// <summary>
		/// A descriptor context whose services come first from a service provider.
		/// </summary>
		private class ServiceDescriptorContext : ITypeDescriptorContext
		{
			private readonly ITypeDescriptorContext _inner;
			private readonly IServiceProvider _services;

			public ServiceDescriptorContext(ITypeDescriptorContext inner, IServiceProvider services)
			{
				_inner = inner;
				_services = services;
			}

			public IContainer Container
			{
				get { return _inner != null ? _inner.Container : null; }
			}

			public object Instance
			{
				get { return _inner != null ? _inner.Instance : null; }
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get { return _inner != null ? _inner.PropertyDescriptor : null; }
			}

			public bool OnComponentChanging()
			{
				return _inner == null || _inner.OnComponentChanging();
			}

			public void OnComponentChanged()
			{
				if (_inner != null)
					_inner.OnComponentChanged();
			}

			public object GetService(Type serviceType)
			{
				object service = _services != null ? _services.GetService(serviceType) : null;
				return service ?? (_inner != null ? _inner.GetService(serviceType) : null);
			}
		}

		#endregion
	}
}
