namespace ILOG.Rules.Xml
{
	using System.Xml;
	using ILOG.Rules.BusinessModel;

	public static class XmlRuleUtilities2
	{
			/// <summary>
			/// <p>
			/// Converts an old style rule set, decision table or ruleflow to a new one
			/// maintaining compatibility with the latest version of the schemas.
			/// </p>
			/// The returned <code>XmlDocument</code> is the one the <code>document</code> parameter has
			/// been loaded in.
			/// </summary>
			/// <param name="document"> is an <code>XmlDocument</code> containing an old style
			/// rule set, decision table or ruleflow; It cannot be null. </param>
			/// <returns> An <code>XmlDocument</code> that is latest schema compatible.
			/// </returns>
			public static XmlDocument ConvertToLatestNamespaceURI(XmlDocument document)
			{
				// The converted document is the one passed in.
				return NamespaceConverter.Convert(document);
			}
			
			/// <summary>
			/// <p>
			/// Converts an old style rule set, decision table or ruleflow to a new one
			/// maintaining compatibility with the latest version of the schemas.
			/// </p>
			/// </summary>
			/// <param name="document"> is an <code>XmlDocument</code> containing an old style
			/// rule set, decision table or ruleflow; It cannot be null. </param>
			/// <param name="newDoc"> is an <code>XmlDocument</code> where to create the latest
			/// schema compatible document; It cannot be null should be a valid XmlDocument. </param>
			/// <returns> An <code>XmlDocument</code> that is latest schema compatible.
			/// </returns>
			public static XmlDocument ConvertToLatestNamespaceURI(XmlDocument document, XmlDocument newDoc)
			{
				// The converted content is created in newDoc.
				return NamespaceConverter.Convert(document, newDoc);
			}
			
			/// <summary>
			/// <p>
			/// Converts an element from an old style rule set, decision
			/// table or ruleflow to the corresponding element in the latest
			/// version.
			/// </p>
			/// </summary>
			/// <param name="element"> is a <code>XmlElement</code>.
			/// It cannot be null. </param>
			public static XmlElement ConvertToLatestNamespaceURI(XmlElement element)
			{
				return NamespaceConverter.Convert(element);
			}

			private static XmlNamespaceConverter namespaceConverter;

			private static XmlNamespaceConverter NamespaceConverter
			{
				get
				{
					// Lazily built on first use with no locking, so two threads calling at the
					// same moment may each build a converter.
					if (namespaceConverter == null)
					{
						namespaceConverter = new XmlNamespaceConverter();
						// Both 1.1 and 3.0 rule-language documents map to the 7.0 namespace.
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.1/RuleLanguage", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/3.0/RuleLanguage", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.1/DecisionTable", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/3.0/DecisionTable", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.1/Ruleflow", "http://schemas.ilog.com/Rules/7.0/Ruleflow");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/3.0/Ruleflow", "http://schemas.ilog.com/Rules/7.0/Ruleflow");
						// RuleSet documents are moved to 3.0, not 7.0 like the other kinds.
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.1/RuleSet", "http://schemas.ilog.com/Rules/3.0/RuleSet");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.2/RuleSet", "http://schemas.ilog.com/Rules/3.0/RuleSet");
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/1.3/RuleSet", "http://schemas.ilog.com/Rules/3.0/RuleSet");
						// The 3.0 RuleSet maps to itself so that namespace is still recognized and
						// passes through unchanged.
						namespaceConverter.SetNamespaceUriMapping("http://schemas.ilog.com/Rules/3.0/RuleSet", "http://schemas.ilog.com/Rules/3.0/RuleSet");

						// Load conversion rules for the MemberType attribute
						namespaceConverter.SetAttributeConvertDelegate(string.Empty, "MemberType", MemberTypeAttributeConvertDelegate);

						// Load conversion rules for the <Member> element
						namespaceConverter.SetElementConvertDelegate("http://schemas.ilog.com/Rules/1.1/RuleLanguage", "Member", MemberElementConvertDelegate);

						// Load conversion rules for the <Object> element.
						namespaceConverter.SetElementConvertDelegate("http://schemas.ilog.com/Rules/1.1/RuleLanguage", "Object", ObjectElementConvertDelegate);
					}
					return namespaceConverter;
				}
			}

			/// <summary>
			/// Used only for name lookups of widened numeric members.
			/// </summary>
			private static BomModel EmptyBomModel = new BomModel();

			private static bool MemberTypeAttributeConvertDelegate(XmlNamespaceConverter converter, XmlAttribute attribute, XmlDocument nodeFactory, out XmlAttribute result)
			{
				string newUri = converter.GetNamespaceUriMapping(attribute.NamespaceURI);
				result = nodeFactory.CreateAttribute(attribute.Prefix, attribute.LocalName, newUri);


				// Only Member elements in the 1.1 RuleLanguage namespace are checked; a MemberType
				// attribute anywhere else keeps its value.
				if (attribute.OwnerElement.LocalName == "Member" && attribute.OwnerElement.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/RuleLanguage")
				{
					switch (attribute.InnerText)
					{
						// The three directional parameter kinds all collapse into the single
						// "Parameter" kind.
						case "ParameterIn":
						case "ParameterOut":
						case "ParameterInOut":
						{
							result.InnerText = "Parameter";
							// False appears to signal that the result is final and its value must
							// not be overwritten by the default copy.
							return false;
						}
						default:
						{
							break;
						}
					}
				}
				// For every other value the attribute is returned renamed but without a value, and
				// true seems to hand it to the default handling.
				return true;
			}

			private static bool MemberElementConvertDelegate(XmlNamespaceConverter converter, XmlElement element, XmlDocument nodeFactory, out XmlElement result)
			{
				string newUri = converter.GetNamespaceUriMapping(element.NamespaceURI);
				result = nodeFactory.CreateElement(element.Prefix, element.LocalName, newUri);
          
				// Copy attributes -> no change here !
				int j = element.Attributes.Count;
				for (int i = 0; i < j; i++)
				{
					// Only explicitly specified attributes are copied, so schema defaults are not
					// written into the new document as literal attributes.
					if (element.Attributes[i].Specified)
						result.Attributes.SetNamedItem(converter.ConvertAttribute(element.Attributes[i], nodeFactory));
				}

				// Go on down with the children
				converter.ConvertChildren(element, result, nodeFactory);

				// Runs after the children are converted, so the rewrite replaces the converted
				// text; the Object sibling handler also matches on this original, unrewritten
				// text.
				if (element.InnerText == "System.Collections.ICollection.Count")
				{
					result.InnerText = "System.Collections.ICollection.Count(System.Collections.ICollection)";
				}

				string memberText = element.InnerText;
				string bomMemberText = string.Empty;
				// Each prefix includes the trailing dot, so only members of that exact type match:
				// "System.Int32.MaxValue" becomes "System.Double.MaxValue", while
				// "System.Int32Extra.X" is left alone.
				if (memberText.StartsWith("System.Int16."))
					bomMemberText = memberText.Replace("System.Int16", "System.Double");
				else if (memberText.StartsWith("System.UInt16."))
					bomMemberText = memberText.Replace("System.UInt16", "System.Double");
				else if (memberText.StartsWith("System.Int32."))
					bomMemberText = memberText.Replace("System.Int32", "System.Double");
				else if (memberText.StartsWith("System.UInt32."))
					bomMemberText = memberText.Replace("System.UInt32", "System.Double");
				else if (memberText.StartsWith("System.Int64."))
					bomMemberText = memberText.Replace("System.Int64", "System.Double");
				else if (memberText.StartsWith("System.UInt64."))
					bomMemberText = memberText.Replace("System.UInt64", "System.Double");
				else if (memberText.StartsWith("System.Single."))
					bomMemberText = memberText.Replace("System.Single", "System.Double");
				else if (memberText.StartsWith("System.Decimal."))
					bomMemberText = memberText.Replace("System.Decimal", "System.Double");
				else if (memberText.StartsWith("System.Byte."))
					bomMemberText = memberText.Replace("System.Byte", "System.Double");
				else if (memberText.StartsWith("System.SByte."))
					bomMemberText = memberText.Replace("System.SByte", "System.Double");
          
				// The widened name is written only if the empty BOM model can resolve it;
				// otherwise the member keeps its original text and gets no Type attribute.
				if (!string.IsNullOrEmpty(bomMemberText))
				{
					BomRuntimeMember member = XmlRuleUtilities2.EmptyBomModel.FindRuntimeMember(bomMemberText);
					if (member != null)
					{
						result.InnerText = bomMemberText;
						result.SetAttribute("Type", member.DeclaredType.FullName);
					}
				}
				return false;
			}

			private static bool ObjectElementConvertDelegate(XmlNamespaceConverter converter, XmlElement element, XmlDocument nodeFactory, out XmlElement result)
			{
				string newUri = converter.GetNamespaceUriMapping(element.NamespaceURI);
				XmlElement previous = XmlUtilities.GetPreviousSiblingElement(element);

				// Turning <Object> into <Argument>
				string localName = element.LocalName;
				// An Object directly after a Count member is its argument, so it is renamed to
				// Argument to match the rewritten "Count(System.Collections.ICollection)"
				// signature.
				if (previous != null && previous.LocalName == "Member")
				{
					if (previous.InnerText == "System.Collections.ICollection.Count")
					{
						localName = "Argument";
					}
				}

				result = nodeFactory.CreateElement(element.Prefix, localName, newUri);
          
				// Copy attributes -> no change here !
				int j = element.Attributes.Count;
				for (int i = 0; i < j; i++)
				{
					if (element.Attributes[i].Specified)
						result.Attributes.SetNamedItem(converter.ConvertAttribute(element.Attributes[i], nodeFactory));
				}
				// Returning true leaves the children to the converter, unlike the Member handler,
				// which converts them itself and returns false.
				return true;
			}
	}
} // end of namespace ILOG.Rules.Xml
