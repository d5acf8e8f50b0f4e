namespace ILOG.Rules.Office.Word.Utilities {

  using System.Collections;
  using System.Globalization;
  using System.Text;
  using System.Xml;

  using ContentControlType = Microsoft.Office.Interop.Word.WdContentControlType;
  using ILOG.Rules.Office.Common;
  using ILOG.Rules.Blx.Office;

  /// <summary>
  /// Helper built to construct the WordML of a new Word <b>ContentControl</b>.
  /// </summary>
  internal class ContentControlBuilder {

    public ContentControlBuilder() {
      this.ControlType = ContentControlType.wdContentControlText;
      this.CanDelete = true;
    }

    #region WordML XML Builder

    /// <summary>
    /// Gets or sets the type of the content control.
    /// </summary>
    public ContentControlType ControlType {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether space character should be added after the control.
    /// </summary>
    /// <value><b>true</b> if space character should be added after the control.</value>
    public bool InsertSpaceAfter {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the title of the content control.
    /// </summary>
    public string Title {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the tag of the content control.
    /// </summary>
    public string Tag {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the content control is read-only.
    /// </summary>
    /// <value><b>true</b> if the content control is read-only.</value>
    public bool IsReadOnly {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the content control can be deleted.
    /// </summary>
    /// <value><b>true</b> if the content control can be deleted.</value>
    public bool CanDelete {
      get;
      set;
    }

    #endregion WordML XML Builder

    #region Databinding

    /// <summary>
    /// Gets or sets the XPath expression.
    /// </summary>
    /// <remarks>
    /// The XPath expression is applied on the Custom XML part of the file.
    /// The <see cref='ContentControlBuilder.StoreItemID'/> property must point on an existing Custom XML part on the document.
    /// </remarks>
    public string XPath {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the prefix for the previous XPath expression.
    /// </summary>
    public string PrefixMappings {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the GUID for the custom XML part.
    /// </summary>
    public string StoreItemID {
      get;
      set;
    }

    #endregion Databinding


    #region Drop-Down and Combobox Content Control

    /// <summary>
    /// Gets a dictionary containing all listItems for combobox or dropDown content control.
    /// </summary>
    /// <remarks>
    /// It uses the <see cref="SortedList"/> class that allows to retrieve the sorted items.
    /// </remarks>
    public IDictionary ListItems {
      get {
        if (_listItems == null) {
          _listItems = new SortedList();
        }
        return _listItems;
      }
    }
    #endregion Drop-Down and Combobox Content Control

    #region Datepicker Content Control

    // <w:sdt>
    // <w:sdtPr>
    // <w:date w:fullDate="2011-12-09T00:00:00Z">
    // <w:dateFormat w:val="M/d/yy" />
    // <w:lid w:val="en-US" />
    // <w:storeMappedDataAs w:val="dateTime" />
    // <w:calendar w:val="gregorian" />
    // /w:date>
    // </w:sdtPr>
    // <w:sdtContent>
    // <w:p wsp:rsidR="00DC679E" wsp:rsidRDefault="00B31A19">
    // <w:r>
    // <w:t>12/9/2011</w:t>
    // </w:r>
    // </w:p>
    // </w:sdtContent>
    // </w:sdt>

    /// <summary>
    /// Gets or sets the culture info of the content control.
    /// </summary>
    public CultureInfo Culture { get; set; }

    #endregion Datepicker Content Control


    #region Private methods

    private void WriteWordML(XmlWriter writer) {
      WordMLUtilities.StartWElement(writer, "wordDocument");
      WordMLUtilities.StartWElement(writer, "body");
      // With InsertSpaceAfter set, the control is wrapped in a paragraph so that a trailing space
      // run can follow it inside the same paragraph.
      if (this.InsertSpaceAfter) {
        WordMLUtilities.StartParagraph(writer);
      }

      // Define the Content Control.
      WordMLUtilities.StartWElement(writer, "sdt");
      WordMLUtilities.StartWElement(writer, "sdtPr");

      if (Title != null) {
        WordMLUtilities.WriteWElementWithAttribute(writer, "alias", "val", Title);
      }
      if (Tag != null) {
        WordMLUtilities.WriteWElementWithAttribute(writer, "tag", "val", Tag);
      }
      // Mapping to w:lock values: read-only and deletable gives contentLocked; read-only and not
      // deletable gives sdtContentLocked; editable and not deletable gives sdtLocked. With
      // editable and deletable, no lock element is written.
      if (this.IsReadOnly || !this.CanDelete) {
        string value = this.IsReadOnly ?
                         (this.CanDelete ? "contentLocked" : "sdtContentLocked") :
                         (this.CanDelete ? null : "sdtLocked");
        WordMLUtilities.WriteWElementWithAttribute(writer, "lock", "val", value);
      }
      if (XPath != null) {
        WordMLUtilities.StartWElement(writer, "dataBinding");
        // All three attributes are written whenever XPath is set, so PrefixMappings and
        // StoreItemID should be set together with XPath.
        WordMLUtilities.WriteWAttribute(writer, "prefixMappings", this.PrefixMappings);
        WordMLUtilities.WriteWAttribute(writer, "xpath", this.XPath);
        WordMLUtilities.WriteWAttribute(writer, "storeItemID", this.StoreItemID);
        writer.WriteEndElement();
      }

      if (this.ControlType == ContentControlType.wdContentControlDropdownList) {
        WordMLUtilities.StartWElement(writer, "dropDownList");
        // ListItems is a SortedList, so list items are emitted ordered by display text (the key).
        // Each key must be unique, and both key and value must be non-null for ToString.
        foreach (DictionaryEntry de in this.ListItems) {
          WordMLUtilities.StartWElement(writer, "listItem");
          WordMLUtilities.WriteWAttribute(writer, "displayText", de.Key.ToString());
          WordMLUtilities.WriteWAttribute(writer, "value", de.Value.ToString());
          writer.WriteEndElement();
        }
       writer.WriteEndElement();
     }
     else if (this.ControlType == ContentControlType.wdContentControlDate) {
       // LCID
       string lcid;
       // The invariant culture has no usable language name, so it falls back to en-US, as does a
       // null culture.
       if ((this.Culture != null) && (this.Culture.LCID != CultureInfo.InvariantCulture.LCID)) {
         lcid = this.Culture.Name;
       } else {
         lcid = "en-US";
       }
       // Date Picker Content Control
       WordMLUtilities.StartWElement(writer, "date");
       WordMLUtilities.WriteWElementWithAttribute(writer, "lid", "val", lcid);

       string dateFormat = DesignResources.GetString(this.Culture,
                                                    "Rso.DefaultRuleFormat.DateTimeFormat");
       WordMLUtilities.WriteWElementWithAttribute(writer, "dateFormat", "val", dateFormat);
       WordMLUtilities.WriteWElementWithAttribute(writer, "storeMappedDataAs", "val", "dateTime");
       WordMLUtilities.WriteWElementWithAttribute(writer, "calendar", "val", "gregorian");
       writer.WriteEndElement();
      }
      writer.WriteEndElement();  // wElement:sdtPr.
      // Content
      WordMLUtilities.StartWElement(writer, "sdtContent");
      // With InsertSpaceAfter and no WordMLContent, the content is left empty, because
      // the control already sits inside the outer paragraph.
      if (this.WordMLContent != null) {
        writer.WriteRaw(this.WordMLContent);
      }
      else if (!InsertSpaceAfter) {
        WordMLUtilities.StartParagraph(writer);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
      writer.WriteEndElement();  // wElement:sdt
      // The outer paragraph opened above is closed in this branch, or in the following one when
      // WordMLContent is non-null.
      if (this.InsertSpaceAfter && (this.WordMLContent == null)) {
        // Space after is not required if WordML content is user provided
        WordMLUtilities.StartRun(writer);  // wElement:r
        WordMLUtilities.StartWElement(writer, "t");
        // xml:space="preserve" keeps the single space from being dropped as insignificant
        // whitespace.
        writer.WriteAttributeString("xml", "space", null, "preserve");
        writer.WriteString(" ");
        writer.WriteEndElement();
        WordMLUtilities.EndRun(writer);
        writer.WriteEndElement();  // wElement:p
      }
      else if (this.InsertSpaceAfter) {
        writer.WriteEndElement();  // wElement:p
      }
      writer.WriteEndElement();  // wElement:body
      writer.WriteEndElement();  // wElement:wordDocument
    }

    private IDictionary _listItems;

    #endregion Private methods

    /// <summary>
    /// Fragment conformance is needed because the output is embedded markup with no XML
    /// declaration, and the w prefix namespace is resolved by the WordMLUtilities writers.
    /// </summary>
    public string CreateWordML() {
      var writerSettings = new XmlWriterSettings() {
                                                      ConformanceLevel = ConformanceLevel.Fragment,
                                                      Indent = true,
                                                      CloseOutput = true
                                                    };
      var sb = new StringBuilder(4096);
      XmlWriter writer = XmlWriter.Create(sb, writerSettings);
      this.WriteWordML(writer);
      writer.Close();
      return sb.ToString();
    }

    public string WordMLContent { get; set; }

  }  // ContentControlBuilder
}
