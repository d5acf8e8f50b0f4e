using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Utility methods to deal with Business Object Model member properties.
    /// </summary>
    public sealed class BomMemberProperties
    {
        /// <summary>
        /// This separator joins the alternative display texts into a single stored string.
        /// </summary>
        internal const char DisplayTextDelimiter = '\u2029';

        internal const char StaticMethodTranslationPrefix = '@';

        internal const string DesignCategory = "Design";

        internal const string RuntimeCategory = "Runtime";

        internal const string VocabularyCategory = "Vocabulary";

        private BomMemberProperties()
        {
        }

        /// <summary>
        /// Visibility of a member.
        /// </summary>
        public static readonly String VisibleProp = "Visible";

        /// <summary>
        /// Indicates wheter a property must update the execution object state
        /// or simply the execution model type.
        /// This property is not available depending on the BOM member provider. 
        /// </summary>
        public static readonly String UpdateObjectStateProp = "UpdateObjectState";

        /// <summary>
        /// Display text of the member in the user interface.
        /// DisplayText is optional without designer. The translation must be used when designer does not define display text.
        /// </summary>
        public static readonly String DisplayTextProp = "DisplayText";

        /// <summary>
        /// Short display text of a member in the user interface.
        /// ShortFormatter is optional without designer.
        /// </summary>
        public static readonly String ShortFormatterProp = "ShortFormatter";

        /// <summary>
        /// Translation of the member in the execution object model.
        /// </summary>
        public static readonly String TranslationProp = "Translation";

        /// <summary>
        /// This property is reserved for tagging element without visitor pattern.
        /// (Tag property is considered as a translation property, it will not shown in
        /// the generic properties editor). Some providers can have a representation of
        /// it with settheir private API.
        /// </summary>
        public static readonly String TagProp = "Tag";

        /// <summary>
        /// Name of the converter to use for an expression of this member.
        /// </summary>
        public static readonly String ValueConverterProp = "ValueConverter";

        /// <summary>
        /// Name of the value editor to use for an expression of this member.
        /// </summary>
        public static readonly String ValueEditorProp = "ValueEditor";

        /// <summary>
        /// A description of the value held by this member.
        /// </summary>
        public static readonly String ValueDescriptorProp = "ValueDescriptor";

        /// <summary>
        /// Indicates wheter a property or member element can not be resolved from its member provider.
        /// (don't use TypeDescriptor.GetProperties or ReflectionMemberProvider.GetProperties but rule category provider)
        /// </summary>
        public static readonly String UnresolvedProp = "Unresolved";

        /// <summary>
        /// Optional list of categories that can be used to filtered elements in the currently active
        /// rule project. 
        /// If this property is set, the associated member must be also be tagged with a category attribute
        /// matching one of the member provider categories (checked with RuleCategoryUtil.IsAvailable method).
        /// Classes holding member marked with the category design attribute must be visible.
        /// </summary>
        public static readonly String CategoriesProp = "Categories";

        /// <summary>
        /// Element is an element from a collection of objects.
        /// </summary>
        public static readonly String ElementTypeProp = "ElementType";

        /// <summary>
        /// Alternative text used to display all the possible terms used in a natural language context
        /// to reference this member. 
        /// The last term returned is always the main term accessible in the <c>DisplayText</c> property.
        /// It might be <c>null</c> depending on the member provider.
        /// </summary>
        public static readonly String AltDisplayTextsProp = "AltDisplayTexts";

        /// <summary>
        /// Gets the visibility of a member.
        /// </summary>
        public static bool IsVisible(BomMember member)
        {
            // The cast throws if the property value is null or not a bool. Callers rely on the
            // member provider to supply a value.
            return (bool)member.GetProperty(VisibleProp);
        }

        /// <summary>
        /// Sets the visibility of a member.
        /// </summary>
        public static void SetVisible(BomMember member, bool isVisible)
        {
            member.SetProperty(VisibleProp, isVisible);
        }

        /// <summary>
        /// Gets whether a member has been resolved.
        /// </summary>
        /// <param name="member">the member to test</param>
        /// <returns>True, if the member has been resolved, false otherwise</returns>
        public static bool IsUnresolved(BomMember member)
        {
            // The cast has the same requirement as in IsVisible: a non-bool or null value throws.
            return (bool)member.GetProperty(UnresolvedProp);
        }

        /// <summary>
        /// Sets whether a member has been resolved.
        /// </summary>
        /// <param name="member">The member that can be resolved</param>
        /// <param name="unresolved">True, if the member has not been resolved, false otherwise</param>
        public static void SetUnresolved(BomMember member, bool unresolved)
        {
            member.SetProperty(UnresolvedProp, unresolved);
        }


        /// <summary>
        /// Gets the list of categories where this member must be visible.
        /// </summary>
        /// <param name="member"></param>
        /// <returns>an array of categories</returns>
        public static string[] GetCategories(BomMember member)
        {
            return (string[])member.GetProperty(CategoriesProp);
        }

        /// <summary>
        /// Sets a list of categories where this member must be visible.
        /// </summary>
        /// <param name="member"></param>
        /// <param name="categories"></param>
        public static void SetCategories(BomMember member, string[] categories)
        {
            member.SetProperty(CategoriesProp, categories);
        }

        /// <summary>
        /// Sets whether a property must update the execution object state or simply the execution model type.
        /// </summary>
        /// <param name="member">The member to update.</param>
        /// <param name="update">True if the execution object state must be updated.</param>
        public static void SetUpdateObjectState(BomMember member, bool update)
        {
            member.SetProperty(UpdateObjectStateProp, update);
        }

        /// <summary>
        /// Indicates whether a property must update the execution object state or simply the execution model type.
        /// This method returns <code>false</code> when the member does not define this property.
        /// </summary>
        /// <param name="member">The member to check.</param>
        public static bool GetUpdateObjectState(BomMember member)
        {
            // The documented false-when-undefined result depends on GetProperty returning a bool
            // default. A null value would throw.
            return (bool)member.GetProperty(UpdateObjectStateProp);
        }

        /// <summary>
        /// Gets the display text of the member in the user interface.
        /// </summary>
        public static string GetDisplayText(BomMember member)
        {
            return (string)member.GetProperty(DisplayTextProp);
        }

        /// <summary>
        /// Sets the display text of the member in the user interface.
        /// </summary>
        public static void SetDisplayText(BomMember member, string text)
        {
            member.SetProperty(DisplayTextProp, text);
        }

        /// <summary>
        /// Gets the all the alternative display texts of the member in the user interface.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "Inherited from .Net version")]
        public static string[] GetAltDisplayTexts(BomMember member)
        {
            string altDisplay = (string)member.GetProperty(AltDisplayTextsProp);
            if (altDisplay == null)
            {
                return null;
            }
            // The last item is the main term, the same as DisplayText, according to the
            // AltDisplayTextsProp contract.
            return altDisplay.Split(DisplayTextDelimiter);
        }

        /// <summary>
        /// Gets the short display text of a member that can be used in Business Object Model browser.
        /// </summary>
        public static string GetShortFormatter(BomMember member)
        {
            return (string)member.GetProperty(ShortFormatterProp);
        }

        /// <summary>
        /// Sets the short display text of a member that can be used in Business Object Model browser.
        /// </summary>
        public static void SetShortFormatter(BomMember member, string text)
        {
            member.SetProperty(ShortFormatterProp, text);
        }

        /// <summary>
        /// Gets the translation.
        /// </summary>
        public static string GetTranslation(BomMember member)
        {
            return (string)member.GetProperty(TranslationProp);
        }

        /// <summary>
        /// Sets the translation.
        /// </summary>
        public static void SetTranslation(BomMember member, string translation)
        {
            member.SetProperty(TranslationProp, translation);
        }

        /// <summary>
        /// Gets the name of the classification converter for the member.
        /// </summary>
        public static string GetValueConverter(BomMember member)
        {
            return (string)member.GetProperty(ValueConverterProp);
        }

        /// <summary>
        /// Sets the name of the classification converter for the member.
        /// </summary>
        internal static void SetValueConverter(BomMember member, string converterName)
        {
            member.SetProperty(ValueConverterProp, converterName);
        }

        /// <summary>
        /// Gets the name of the value editor for the member.
        /// </summary>
        public static string GetValueEditor(BomMember member)
        {
            return (string)member.GetProperty(ValueEditorProp);
        }

        /// <summary>
        /// Sets the name of the value editor for the member.
        /// </summary>
        internal static void SetValueEditor(BomMember member, string editorName)
        {
            member.SetProperty(ValueEditorProp, editorName);
        }

        /// <summary>
        /// Tests if a member has been annotated via properties or a GenericConfigurator. 
        /// </summary>
        public static bool IsAnnotated(BomMember member)
        {
            // Visible is ignored, so changing visibility alone does not count as an annotation.
            foreach (PropertyDescriptor property in member.PropertyHolder.GetProperties())
            {
                if (!VisibleProp.Equals(property.Name))
                {
                    if (property.ShouldSerializeValue(member))
                    {
                        return true;
                    }
                }
            }
            BomProperty bomProperty = member as BomProperty;
            if (bomProperty != null)
            {
                // A property counts as annotated when either accessor is annotated, checked
                // recursively. Null accessors are skipped.
                return (bomProperty.GetMethod != null && IsAnnotated(bomProperty.GetMethod)) || (bomProperty.SetMethod != null && IsAnnotated(bomProperty.SetMethod));
            }
            return false;
        }

        /// <summary>
        /// Gets whether a member is visible and has been resolved.
        /// </summary>
        /// <param name="member">the member to test</param>
        /// <returns>True, if the member is visible and has been resolved, false otherwise</returns>
        public static bool IsAvailable(BomMember member)
        {
            // A null member is reported as unavailable instead of failing in IsVisible.
            return member != null && IsVisible(member) && !IsUnresolved(member);
        }

        /// <summary>
        /// Gets whether a member is visible and has been resolved.
        /// </summary>
        /// <param name="member">the member to test</param>
        /// <param name="categories">Not used.</param>
        /// <returns><c>True</c>, if the member is visible and has been resolved, <c>false</c> otherwise</returns>
        public static bool IsAvailable(BomMember member, string[] categories)
        {
            // The categories argument is ignored, so the result matches the one-argument overload.
            return IsAvailable(member);
        }
    }
}
