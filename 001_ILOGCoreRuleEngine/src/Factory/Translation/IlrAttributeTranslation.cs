/*
 * Holds a named attribute's getter and setter bodies together with a translated flag that starts
 * true. All members are plain accessors with no checks.
 */
using System;

namespace ILOG.CoreRuleEngine.Factory.Translation
{
	[Serializable]
	public class IlrAttributeTranslation
	{
		private IlrBody getter;
		private IlrBody setter;
		private System.String name;
		/// <summary>
		/// Set to true by the constructor; getter, setter and name stay null until assigned.
		/// </summary>
		private bool translated;

		public IlrAttributeTranslation()
		{
			translated = true;
		}

		public IlrBody GetGetter()
		{
			return getter;
		}

		public void SetGetter(IlrBody getter)
		{
			this.getter = getter;
		}

		public IlrBody GetSetter()
		{
			return setter;
		}

		public void SetSetter(IlrBody setter)
		{
			this.setter = setter;
		}

		public System.String GetName()
		{
			return name;
		}

		public void SetName(System.String name)
		{
			this.name = name;
		}

		public bool IsTranslated()
		{
			return translated;
		}

		public void SetTranslated(bool translated)
		{
			this.translated = translated;
		}
	}
}
