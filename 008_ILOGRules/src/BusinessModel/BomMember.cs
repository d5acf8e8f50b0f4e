using System;
using System.ComponentModel;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Base of the types and the runtime members of a business object model.
	/// </summary>
	public abstract class BomMember : BomElement
	{
		private static readonly BomPropertyHolder MemberProperties;

		protected BomType _declaringType;
		private string _name;

		static BomMember()
		{
			MemberProperties = new BomPropertyHolder();
			AddMemberProperties(MemberProperties);
		}

		protected BomMember()
		{
		}

		protected BomMember(BomType declaringType, string name)
		{
			_declaringType = declaringType;
			_name = name;
		}

		public abstract BomMemberTypes MemberType { get; }

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The type in which this member is declared; null for a top-level type.
		/// </summary>
		public BomType DeclaringType
		{
			get { return _declaringType; }
		}

		public override BomElement Parent
		{
			get { return _declaringType; }
		}

		public override BomModel Model
		{
			get { return _declaringType != null ? _declaringType.Model : null; }
		}

		public override string FullName
		{
			get { return _declaringType != null ? _declaringType.FullName + "." + _name : _name; }
		}

		public bool IsExtended
		{
			get { return (MemberType & BomMemberTypes.Extended) != 0; }
		}

		public override PropertyHolder PropertyHolder
		{
			get { return MemberProperties; }
		}

		/// <summary>
		/// The display text set on this member, or null.
		/// </summary>
		public string DisplayText
		{
			get { return BomMemberProperties.GetDisplayText(this); }
			set { BomMemberProperties.SetDisplayText(this, value); }
		}

		/// <summary>
		/// The display text built from the member's name and parameters.
		/// </summary>
		public string DefaultDisplayText
		{
			get { return DefaultDisplayTextImpl; }
		}

		protected abstract string DefaultDisplayTextImpl { get; }

		/// <summary>
		/// The display text set on this member, or else its default display text.
		/// </summary>
		public string VisibleDisplayText
		{
			get
			{
				string text = DisplayText;
				return String.IsNullOrEmpty(text) ? DefaultDisplayText : text;
			}
		}

		public override string GetComponentName()
		{
			return Name;
		}

		/// <summary>
		/// Registers the properties that all members have.
		/// </summary>
		protected static void AddMemberProperties(BomPropertyHolder propertyHolder)
		{
			Attribute[] design = new Attribute[] { new CategoryAttribute(BomMemberProperties.DesignCategory) };
			Attribute[] vocabulary = new Attribute[] { new CategoryAttribute(BomMemberProperties.VocabularyCategory), BrlPropertyAttribute.Yes, LocalizableAttribute.Yes };
			Attribute[] runtime = new Attribute[] { new CategoryAttribute(BomMemberProperties.RuntimeCategory) };
			Attribute[] hidden = new Attribute[] { BrowsableAttribute.No };

			Add(propertyHolder, BomMemberProperties.VisibleProp, typeof(bool), false, design, false);
			Add(propertyHolder, BomMemberProperties.UnresolvedProp, typeof(bool), false, hidden, false);
			Add(propertyHolder, BomMemberProperties.UpdateObjectStateProp, typeof(bool), false, runtime, false);
			Add(propertyHolder, BomMemberProperties.DisplayTextProp, typeof(string), null, vocabulary, false);
			Add(propertyHolder, BomMemberProperties.AltDisplayTextsProp, typeof(string), null, vocabulary, false);
			Add(propertyHolder, BomMemberProperties.ShortFormatterProp, typeof(string), null, vocabulary, false);
			Add(propertyHolder, BomMemberProperties.TranslationProp, typeof(string), null, runtime, false);
			Add(propertyHolder, BomMemberProperties.TagProp, typeof(string), null, design, false);
			Add(propertyHolder, BomMemberProperties.CategoriesProp, typeof(string[]), null, design, true);
		}

		private static void Add(BomPropertyHolder propertyHolder, string name, Type type, object defaultValue, Attribute[] attributes, bool inherited)
		{
			Attribute[] all = BomPropertyDescriptor.CreateAttributes(name, defaultValue, true, attributes);
			BomPropertyDescriptor property = new BomPropertyDescriptor(name, type, all);
			property.IsInherited = inherited;
			propertyHolder.Descriptors.Add(property);
		}
	}
}
