using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A site for a component that lives outside any designer (a property grid in a pane): it
	/// serves the services added to it.
	/// </summary>
	public class StandaloneSite : ISite
	{
		private readonly IComponent _component;
		private readonly ServiceContainer _services = new ServiceContainer();

		public StandaloneSite(IComponent component)
		{
			_component = component;
		}

		public void AddService(Type serviceType, object service)
		{
			_services.AddService(serviceType, service);
		}

		public void RemoveService(Type serviceType)
		{
			_services.RemoveService(serviceType);
		}

		public IComponent Component
		{
			get { return _component; }
		}

		public IContainer Container
		{
			get { return null; }
		}

		public bool DesignMode
		{
			get { return false; }
		}

		public string Name { get; set; }

		public object GetService(Type serviceType)
		{
			return _services.GetService(serviceType);
		}
	}
}
