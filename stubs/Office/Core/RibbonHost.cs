// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// The host's side of an add-in's ribbon: it loads the ribbon XML the add-in gives, calls its
	/// onLoad callback with the host's ribbon, and calls a control's callbacks as a user's click would.
	/// </summary>
	public class RibbonHost
	{
		private readonly IRibbonExtensibility _ribbon;

		public RibbonHost(IRibbonExtensibility ribbon, string ribbonId)
		{
			_ribbon = ribbon;
			RibbonUI = new RibbonUI();
			string xml = ribbon.GetCustomUI(ribbonId);
			Xml = string.IsNullOrEmpty(xml) ? null : XElement.Parse(xml);
			string onLoad = Xml == null ? null : (string)Xml.Attribute("onLoad");
			if (onLoad != null)
			{
				Call(onLoad, RibbonUI);
			}
		}

		/// <summary>The ribbon XML the add-in gave.</summary>
		public XElement Xml { get; private set; }

		public RibbonUI RibbonUI { get; private set; }

		/// <summary>
		/// Calls the callback named by a control's attribute (onAction, getLabel, getEnabled...) with the
		/// control and the further arguments; returns its result.
		/// </summary>
		public object Invoke(string controlId, string callback, object context = null, params object[] arguments)
		{
			XElement control = Xml == null ? null : Xml.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == controlId);
			string method = control == null ? null : (string)control.Attribute(callback);
			if (method == null)
			{
				throw new System.ArgumentException("The ribbon has no " + callback + " callback for '" + controlId + "'.");
			}
			object[] all = new object[arguments.Length + 1];
			all[0] = new RibbonControl(controlId, context, (string)control.Attribute("tag"));
			arguments.CopyTo(all, 1);
			return Call(method, all);
		}

		private object Call(string method, params object[] arguments)
		{
			MethodInfo info = _ribbon.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == arguments.Length);
			if (info == null)
			{
				throw new System.MissingMethodException(_ribbon.GetType().Name, method);
			}
			try
			{
				return info.Invoke(_ribbon, arguments);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}
