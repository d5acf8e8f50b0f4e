using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The type descriptor the IDE's property browser sees for a browse object: the public
	/// properties of its owner, with localized names, descriptions and categories; and the owner's
	/// property pages and configurations, where the owner has them.
	/// </summary>
	public class VsTypeDescriptor : CustomTypeDescriptor, ISpecifyPropertyPages, IVsGetCfgProvider
	{
		/// <summary>
		/// A browse object.
		/// </summary>
		public interface IComponent
		{
			string GetComponentName();
		}

		protected IComponent ownerObject;

		/// <summary>The type of the owner, whose properties are shown.</summary>
		protected Type ownerType;

		public VsTypeDescriptor(IComponent owner)
		{
			ownerObject = owner;
			ownerType = owner.GetType();
		}

		public IComponent OwnerObject
		{
			get { return ownerObject; }
		}

		public override string GetComponentName()
		{
			return ownerObject.GetComponentName();
		}

		public override string GetClassName()
		{
			foreach (VsClassNameAttribute attr in ownerObject.GetType().GetCustomAttributes(typeof(VsClassNameAttribute), true))
			{
				return Vs.GetResourceString(attr.ClassName);
			}
			return ownerObject.GetType().Name;
		}

		public override AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(ownerObject, true);
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return ownerObject;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		/// <summary>
		/// The browsable public properties of the owner.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> list = new List<PropertyDescriptor>();
			foreach (PropertyInfo pinfo in ownerType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (pinfo.GetIndexParameters().Length != 0)
				{
					continue;
				}
				BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(pinfo, typeof(BrowsableAttribute));
				if (browsable != null && !browsable.Browsable)
				{
					continue;
				}
				list.Add(new VsPropertyDescriptor(pinfo, Attribute.GetCustomAttributes(pinfo)));
			}
			return new PropertyDescriptorCollection(list.ToArray());
		}

		/// <summary>The owner's property pages; none where it has no pages.</summary>
		public void GetPages(CAUUID[] pPages)
		{
			ISpecifyPropertyPages pages = ownerObject as ISpecifyPropertyPages;
			if (pages != null)
			{
				pages.GetPages(pPages);
			}
			else
			{
				pPages[0].cElems = 0;
				pPages[0].pElems = IntPtr.Zero;
			}
		}

		/// <summary>The owner's configuration provider, where it has one.</summary>
		public int GetCfgProvider(out IVsCfgProvider ppCfgProvider)
		{
			IVsGetCfgProvider provider = ownerObject as IVsGetCfgProvider;
			ppCfgProvider = null;
			return provider != null ? provider.GetCfgProvider(out ppCfgProvider) : Microsoft.VisualStudio.VSConstants.E_NOTIMPL;
		}
	}
}
