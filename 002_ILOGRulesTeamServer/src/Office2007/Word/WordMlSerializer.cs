/*
 * Streams a WordprocessingML document and treats each w:sdt content control tagged with a rule or
 * ruleflow URN as its own buffered block. Process moves through the XmlReader with a small state
 * machine, copying each node into the writer of the current WordMlBlock. It raises three private
 * callbacks: when a top-level control closes, when the body is about to close, and when a rule
 * body's content is complete. Read, ReadRule, ReadRuleBody and Write each attach their own
 * handlers, run Process once and detach them, so an instance serves one call at a time. Write
 * drops controls listed for removal, swaps in updated rule bodies and appends added rules and
 * ruleflows before the body ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer.Office2007.Word
{
  internal class WordMlSerializer
  {
    /// <summary>
    /// Tag value prefix that marks a ruleflow control; the rest of the value is parsed as its GUID.
    /// The rule prefix ends in "Rule_", so a value with this prefix never also matches the rule
    /// prefix.
    /// </summary>
    public const string UrnRuleFlow = "urn:ILOG.RuleDoc.3:Ruleflow_";

    /// <summary>
    /// Block whose writer receives the node being copied. Process and the handlers share it, and
    /// the handlers read it when they fire.
    /// </summary>
    private WordMlBlock _currentBlock;

    /// <summary>
    /// Input for Write: rule text keyed by GUID, appended before the body closes.
    /// </summary>
    private Dictionary<Guid, string> _rulesToAdd;
    /// <summary>
    /// GUIDs of rule controls that Write leaves out of the output.
    /// </summary>
    private List<Guid> _rulesToRemove;
    /// <summary>
    /// New rule text keyed by GUID; Write replaces the body of each matching rule control.
    /// </summary>
    private Dictionary<Guid, string> _rulesToUpdate;

    /// <summary>
    /// Ruleflow XML fragments that Write appends as raw XML; only the values are used.
    /// </summary>
    private Dictionary<Guid, string> _ruleFlowsToAdd;
    /// <summary>
    /// GUIDs of ruleflow controls that Write leaves out.
    /// </summary>
    private List<Guid> _ruleFlowsToRemove;

    /// <summary>
    /// Set by the ReadRuleBody handler; stays empty when no control matches.
    /// </summary>
    private string _readRuleBodyResult;
    /// <summary>
    /// w:id values already written while ProcessIds is on; kept across calls on the same instance.
    /// </summary>
    private List<double> _identifiers;

    /// <summary>
    /// Fired when a top-level content control closes; returning false stops Process with that block
    /// still current. With several handlers attached, the last handler's return value decides.
    /// </summary>
    private SerializerHandler RuleBlockParseEnded;
    /// <summary>
    /// Fired on the body end tag before that tag is copied, so anything it writes lands inside
    /// w:body.
    /// </summary>
    private SerializerHandler BodyEnding;
    /// <summary>
    /// Receives the GUID of the enclosing control and the buffered body XML; a non-null result is
    /// written in place of that XML.
    /// </summary>
    private ChangingRuleBodyHandler ChangingRuleBody;

    /// <summary>
    /// Culture and RuleFormat are only passed to the fragment builder when rules are created.
    /// </summary>
    public CultureInfo Culture { get; set; }
    public string RuleFormat { get; set; }
    /// <summary>
    /// When true, Copy renumbers the val of each w:id element so no value repeats; see
    /// ProcessElement.
    /// </summary>
    public bool ProcessIds { get; set; }
    /// <summary>
    /// Passed to CreateRuleFlowBlock for each added ruleflow.
    /// </summary>
    public string DataStoreItemId { get; set; }

    /// <summary>
    /// Created on first access, like the other collections below, so callers can fill them directly
    /// before calling Write.
    /// </summary>
    public Dictionary<Guid, string> RulesToAdd
    {
      get
      {
        if (_rulesToAdd == null)
        {
          _rulesToAdd = new Dictionary<Guid, string>();
        }
        return _rulesToAdd;
      }
    }

    public List<Guid> RulesToRemove
    {
      get
      {
        if (_rulesToRemove == null)
        {
          _rulesToRemove = new List<Guid>();
        }
        return _rulesToRemove;
      }
    }

    public Dictionary<Guid, string> RulesToUpdate
    {
      get
      {
        if (_rulesToUpdate == null)
        {
          _rulesToUpdate = new Dictionary<Guid, string>();
        }
        return _rulesToUpdate;
      }
    }

    public Dictionary<Guid, string> RuleFlowsToAdd
    {
      get
      {
        if (_ruleFlowsToAdd == null)
        {
          _ruleFlowsToAdd = new Dictionary<Guid, string>();
        }
        return _ruleFlowsToAdd;
      }
    }

    public List<Guid> RuleFlowsToRemove
    {
      get
      {
        if (_ruleFlowsToRemove == null)
        {
          _ruleFlowsToRemove = new List<Guid>();
        }
        return _ruleFlowsToRemove;
      }
    }

    private List<double> Identifiers
    {
      get
      {
        if (_identifiers == null)
        {
          _identifiers = new List<double>();
        }
        return _identifiers;
      }
    }
    /// <summary>
    /// Collects the text of every rule control, keyed by GUID, without writing output; a GUID seen
    /// twice makes Add throw. The handler always returns true, so the whole document is read.
    /// </summary>
    internal Dictionary<Guid, string> Read(XmlReader reader)
    {
      Dictionary<Guid, string> ruleTextList = new Dictionary<Guid, string>();
      RuleBlockParseEnded += delegate
      {
        if (_currentBlock.IsRule)
        {
          ruleTextList.Add(_currentBlock.Guid, _currentBlock.RuleText);
        }
        return true;
      };
      Process(reader, null);
      // Detached so a later call on this instance does not run this handler too; if Process
      // throws, the handler stays attached.
      RuleBlockParseEnded = null;
      return ruleTextList;
    }
    /// <summary>
    /// Returns the XML of the rule control with the given GUID, from its w:sdt start tag to its end
    /// tag. The handler returns false at that control's end, which stops Process while
    /// _currentBlock is still that control's buffer.
    /// </summary>
    internal string ReadRule(XmlReader reader, Guid guid)
    {
      RuleBlockParseEnded += delegate
      {
        if (_currentBlock.IsRule && _currentBlock.Guid == guid)
        {
          return false;
        }
        return true;
      };
      Process(reader, null);
      RuleBlockParseEnded = null;
      // Flushing is needed because Content shows only what the writer has already pushed into its
      // StringBuilder.
      _currentBlock.Writer.Flush();
      _currentBlock.Writer.Close();
      return _currentBlock.Content;
    }
    /// <summary>
    /// Returns the buffered w:sdtContent of the body inside the matching rule control, or an empty
    /// string when no rule matches. The body handler returns null, so nothing is replaced while
    /// reading.
    /// </summary>
    internal string ReadRuleBody(XmlReader reader, Guid guid)
    {
      _readRuleBodyResult = string.Empty;
      RuleBlockParseEnded += delegate
      {
        if (_currentBlock.IsRule && _currentBlock.Guid == guid)
        {
          return false;
        }
        return true;
      };
      ChangingRuleBody += delegate(Guid id, string RuleBodyBlock)
      {
        if (id == guid)
        {
          _readRuleBodyResult = RuleBodyBlock;
        }
        return null;
      };
      Process(reader, null);
      RuleBlockParseEnded = null;
      ChangingRuleBody = null;
      return _readRuleBodyResult;
    }
    /// <summary>
    /// Copies the document from reader to writer, keeping content controls except removed rules and
    /// ruleflows, replacing the bodies of rules in RulesToUpdate and appending added items. It
    /// returns the text of every rule read, removed ones included; with a null writer only the text
    /// is collected.
    /// </summary>
    internal Dictionary<Guid, string> Write(XmlReader reader, XmlWriter writer)
    {
      Dictionary<Guid, string> ruleTextList = new Dictionary<Guid, string>();
      // Control blocks are buffered and reach the output only when this handler writes them, so
      // skipping WriteRaw is what removes a rule or ruleflow. Controls that are neither are always
      // copied.
      RuleBlockParseEnded += delegate
      {
        if (writer != null)
        {
          if (!_currentBlock.IsRule && !_currentBlock.IsRuleFlow)
          {
            _currentBlock.Writer.Flush();
            writer.WriteRaw(_currentBlock.Content);
          }
          else if (_currentBlock.IsRule)
          {
            if (!RulesToRemove.Contains(_currentBlock.Guid))
            {
              _currentBlock.Writer.Flush();
              writer.WriteRaw(_currentBlock.Content);
            }
          }
          else if (_currentBlock.IsRuleFlow && !RuleFlowsToRemove.Contains(_currentBlock.Guid))
          {
            _currentBlock.Writer.Flush();
            writer.WriteRaw(_currentBlock.Content);
          }
        }
        return true;
      };

      // A second handler on the same event; both return true, so parsing never stops early.
      RuleBlockParseEnded += delegate
      {
        if (_currentBlock.IsRule)
        {
          ruleTextList.Add(_currentBlock.Guid, _currentBlock.RuleText);
        }
        return true;
      };

      // Runs before the w:body end tag is copied. Each added rule block is followed by an empty
      // w:p, then ruleflow fragments are written raw.
      BodyEnding += delegate
      {
        if (writer != null)
        {
          //Writing added rules in dictionary
          if (RulesToAdd.Count > 0)
          {
            foreach (Guid g in _rulesToAdd.Keys)
            {
              CreateRuleBlock(writer, g, _rulesToAdd[g]);
              writer.WriteElementString("w", "p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", string.Empty);
            }
          }
          //Writing added RuleFlow in dictionary
          if (RuleFlowsToAdd.Count > 0)
          {
            foreach (Guid g in _ruleFlowsToAdd.Keys)
            {
              CreateRuleFlowBlock(writer, DataStoreItemId, _ruleFlowsToAdd[g]);
            }
          }
          writer.WriteRaw(_currentBlock.Content);
        }
        return true;
      };

      // Rules not in RulesToUpdate return null, so their original body is kept.
      ChangingRuleBody += delegate(Guid id, string RuleBodyBlock)
      {
        if (RulesToUpdate.ContainsKey(id))
        {
          return CreateRuleBodyBlock(id, _rulesToUpdate[id]);
        }
        else
        {
          return null;
        }
      };

      Process(reader, writer);
      RuleBlockParseEnded = null;
      BodyEnding = null;
      ChangingRuleBody = null;
      return ruleTextList;
    }

    /// <summary>
    /// Builds a new rule document with WordDocumentUtilities and extracts its rule control with a
    /// separate serializer. A separate one is needed because this instance's _currentBlock and
    /// handlers are in use by the running Process.
    /// </summary>
    private void CreateRuleBlock(XmlWriter writer, Guid guid, string ruleText)
    {
      string ruleDoc = WordDocumentUtilities.CreateNewRuleFragment
        (RuleFormat, ruleText, guid, RuleArtifactType.BalRule, Culture);
      WordMlSerializer serializer = new WordMlSerializer();
      using (XmlReader reader = new XmlTextReader(new StringReader(ruleDoc)))
      {
        string s = serializer.ReadRule(reader, guid);
        writer.WriteRaw(s);
      }
    }
    /// <summary>
    /// Follows the same route as CreateRuleBlock but keeps only the body's w:sdtContent, so it can
    /// replace an existing body inside its control.
    /// </summary>
    private string CreateRuleBodyBlock(Guid guid, string ruleText)
    {
      string ruleDoc = WordDocumentUtilities.CreateNewRuleFragment
        (RuleFormat, ruleText, guid, RuleArtifactType.BalRule, Culture);
      WordMlSerializer serializer = new WordMlSerializer();
      using (XmlReader reader = new XmlTextReader(new StringReader(ruleDoc)))
      {
        return serializer.ReadRuleBody(reader, guid);
      }
    }
    /// <summary>
    /// Writes the fragment unchanged.
    /// </summary>
    private static void CreateRuleFlowBlock(XmlWriter writer, string dataStoreItemId, string imageXMLFragment)
    {
      writer.WriteRaw(imageXMLFragment);
    }

    /// <summary>
    /// The first switch runs before the node is copied, so a block switched there receives the node
    /// itself (an sdt start goes into the new control buffer). The second switch runs after the
    /// copy, so a closing node lands in the old block before the switch. When writer is set, the
    /// document and body blocks write straight to it, while content controls are always buffered.
    /// </summary>
    private void Process(XmlReader reader, XmlWriter writer)
    {
      WordMlBlock BlockDocument = new WordMlBlock(WordMlBlock.DocumentSettings);
      WordMlBlock BlockBody = new WordMlBlock();
      // The top-level control being parsed; its Depth counts open nested w:sdt elements so that
      // its own end tag can be told apart.
      WordMlBlock BlockControlContent = new WordMlBlock();
      string curText = string.Empty;
      // Counts w:sdt elements opened inside a rule body, so a nested control's sdtContent end does
      // not end the body.
      int nest_count = 0;
      // True after a w:t with xml:space="preserve" until that element yields non-empty text.
      bool space = false;
      bool goOn = true;
      if (writer != null)
      {
        BlockDocument.Writer = writer;
        BlockBody.Writer = writer;
      }
      _currentBlock = BlockDocument;
      SerializerState state = SerializerState.BuildingWordDocument;
      while (goOn && reader.Read())
      {
        // Whitespace, comments and declarations are copied here and the reader advanced, so the
        // node examined below may already be the next one.
        if (IsNotSignificant(reader))
        {
          CopyTillNextSignificantElement(reader, _currentBlock.Writer);
        }
        Dictionary<string, string> readDico = ReadElement(reader);
        switch (state)
        {
          case SerializerState.BuildingWordBody:
            // On the body end tag, added items are written first, and the tag itself is copied
            // through the document block.
            if (IsWordTag(readDico, "body", true))
            {
              if (BodyEnding != null)
              {
                BodyEnding();
              }
              _currentBlock = BlockDocument;
              state = SerializerState.BuildingWordDocument;
            }
            if (IsWordTag(readDico, "sdt"))
            {
              // In this state _currentBlock is the body block, so each body-level sdt starts a new
              // buffer with Depth 0.
              if (!_currentBlock.IsContentControl)
              {
                _currentBlock = new WordMlBlock();
                BlockControlContent = _currentBlock;
                _currentBlock.IsContentControl = true;
                state = SerializerState.StartingContentControl;
              }
              else
              {
                BlockControlContent.Depth++;
              }
            }
            break;
          case SerializerState.StartingContentControl:
          case SerializerState.SearchingRuleBody:
          case SerializerState.SearchingRuleText:
          case SerializerState.CollectingRuleText:
          case SerializerState.EndingContentControl:
            if (state == SerializerState.CollectingRuleText && IsWordTag(readDico, "sdt"))
            {
              nest_count++;
            }
            // The body control's content starts a fresh buffer, so its start tag, text and end tag
            // are captured apart from the enclosing control.
            if (state == SerializerState.SearchingRuleText && IsWordTag(readDico, "sdtContent"))
            {
              state = SerializerState.CollectingRuleText;
              _currentBlock = new WordMlBlock();
              curText = string.Empty;
              nest_count = 0;
            }
            // Nested sdt starts raise Depth. For example, the outer control has Depth 0 and its
            // inner body control raises it to 1; the inner end brings it back to 0, and the outer
            // end at 0 closes the block.
            if (IsWordTag(readDico, "sdt") && _currentBlock.IsContentControl && state != SerializerState.CollectingRuleText)
            {
              BlockControlContent.Depth++;
            }
            break;
        }
        Copy(reader, _currentBlock.Writer);

        switch (state)
        {
          case SerializerState.BuildingWordDocument:
            if (IsWordTag(readDico, "body"))
            {
              _currentBlock.Writer.Flush();
              _currentBlock = BlockBody;
              state = SerializerState.BuildingWordBody;
            }
            break;
          case SerializerState.StartingContentControl:
            if (IsWordTag(readDico, "tag"))
            {
              string urn = readDico["val"];
              // A tag whose remainder is not a GUID makes the Guid constructor throw.
              if (urn.StartsWith("urn:ILOG.RuleDoc.3:Rule_", StringComparison.OrdinalIgnoreCase))
              {
                string extract = urn.Substring("urn:ILOG.RuleDoc.3:Rule_".Length);
                _currentBlock.Guid = new Guid(extract);
                _currentBlock.IsRule = true;
                state = SerializerState.SearchingRuleBody;
              }
              if (urn.StartsWith(UrnRuleFlow, StringComparison.OrdinalIgnoreCase))
              {
                string extract = urn.Substring(UrnRuleFlow.Length);
                _currentBlock.Guid = new Guid(extract);
                _currentBlock.IsRuleFlow = true;
                state = SerializerState.SearchingRuleBody;
              }
            }
            // A control that never gets a rule or ruleflow tag ends here and reaches the handler
            // with IsRule and IsRuleFlow both false.
            if (IsWordTag(readDico, "sdt", true))
            {
              if (BlockControlContent.Depth > 0)
              {
                BlockControlContent.Depth--;
              }
              else
              {
                if (RuleBlockParseEnded != null)
                {
                  goOn = RuleBlockParseEnded();
                }
                // When the handler stops parsing, _currentBlock stays on the control so that
                // ReadRule can read its Content.
                if (goOn)
                {
                  _currentBlock = BlockBody;
                  state = SerializerState.BuildingWordBody;
                }
              }
            }
            break;
          case SerializerState.SearchingRuleBody:
            if (IsWordTag(readDico, "tag"))
            {
              string urn = readDico["val"];
              // Either tag moves on to looking for the body's w:sdtContent.
              if (urn.StartsWith("urn:ILOG.RuleDoc.3:RuleBody", StringComparison.OrdinalIgnoreCase)
                       || urn.StartsWith("urn:ILOG.RuleDoc.3:RuleflowDiagram", StringComparison.OrdinalIgnoreCase))
              {
                state = SerializerState.SearchingRuleText;
              }
            }
            if (IsWordTag(readDico, "sdt", true))
            {
              if (BlockControlContent.Depth > 0)
              {
                BlockControlContent.Depth--;
              }
              else
              {
                if (RuleBlockParseEnded != null)
                {
                  goOn = RuleBlockParseEnded();
                }
                if (goOn)
                {
                  _currentBlock = BlockBody;
                  state = SerializerState.BuildingWordBody;
                }
              }
            }
            break;
          case SerializerState.SearchingRuleText:
            // Only nested control ends are counted in this state.
            if (IsWordTag(readDico, "sdt", true) && BlockControlContent.Depth > 0)
            {
              BlockControlContent.Depth--;
            }
            break;
          case SerializerState.CollectingRuleText:
            // Attributes are keyed by local name, so xml:space is read under the key space.
            if (IsWordTag(readDico, "t") && readDico.ContainsKey("space") && readDico["space"] == "preserve")
            {
              space = true;
            }
            else if (IsWordTag(readDico, "t"))
            {
              space = false;
            }

            // ExtractText turns text nodes, w:tab and the end of w:p into text: a, tab, b, end of
            // paragraph gives a, a tab character, b and a newline.
            string text = ExtractText(readDico);
            curText += text;
            if (IsWordTextTag(readDico))
            {
              if (space && !string.IsNullOrEmpty(text))
              {
                space = false;
              }
            }
            // A preserving w:t that held no text, such as <w:t xml:space="preserve"></w:t>, adds
            // one space. An empty-element w:t has no end node and adds none.
            if (IsWordTag(readDico, "t", true))
            {
              if (space)
              {
                curText += " ";
              }
            }
            // Only the body's own sdtContent end closes collection. The body XML, possibly
            // replaced by ChangingRuleBody, is written raw into the control buffer, whose writer
            // never saw the sdtContent start, so its open-element stack still matches.
            if (IsWordTag(readDico, "sdtContent", true) && nest_count == 0)
            {
              _currentBlock.Writer.Flush();
              _currentBlock.RuleText = curText;
              string contentBlock = _currentBlock.Content;
              if (ChangingRuleBody != null)
              {
                String ruleBody = ChangingRuleBody(BlockControlContent.Guid, contentBlock);
                if (ruleBody != null)
                {
                  contentBlock = ruleBody;
                }
              }
              BlockControlContent.Writer.WriteRaw(contentBlock);
              // RuleText is set on the control block too, because the handlers read it from
              // _currentBlock.
              _currentBlock = BlockControlContent;
              _currentBlock.RuleText = curText;
              state = SerializerState.EndingContentControl;
            }
            // Balances the increment made on a nested sdt start; it runs after the check above, so
            // a nested sdtContent end is seen while the count is still above 0.
            if (IsWordTag(readDico, "sdt", true))
            {
              nest_count--;
            }
            break;
          case SerializerState.EndingContentControl:
            // The body control's end brings Depth back to 0; the next end at Depth 0 closes the
            // top-level control.
            if (IsWordTag(readDico, "sdt", true))
            {
              if (BlockControlContent.Depth > 0)
              {
                BlockControlContent.Depth--;
              }
              else
              {
                if (RuleBlockParseEnded != null)
                {
                  goOn = RuleBlockParseEnded();
                }

                if (goOn)
                {
                  _currentBlock = BlockBody;
                  state = SerializerState.BuildingWordBody;
                }
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Maps one node's dictionary to rule text: a text node gives its value, a w:tab start gives a
    /// tab, a w:p end gives Environment.NewLine, and anything else gives an empty string.
    /// </summary>
    private static string ExtractText(IDictionary<string, string> element)
    {
      if (IsWordTextTag(element))
      {
        string s = element["__Text"];
        return s;
      }
      else if (IsWordTag(element, "tab"))
      {
        return "\t";
      }
      else if (IsWordTag(element, "p", true))
      {
        return Environment.NewLine;
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// True for anything other than element start and end tags, text nodes included.
    /// </summary>
    private static bool IsNotSignificant(XmlReader reader)
    {
      return reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement;
    }

    private static bool IsWordTag(IDictionary<string, string> dico, string elementName)
    {
      return IsWordTag(dico, elementName, false);
    }

    /// <summary>
    /// Matches only elements in the WordprocessingML main namespace; end chooses between start and
    /// end nodes, whose __Type holds the XmlNodeType name.
    /// </summary>
    private static bool IsWordTag(IDictionary<string, string> dico, string elementName, bool end)
    {
      const string wordml = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
      return dico.ContainsKey("__Namespace") && dico["__Namespace"] == wordml
                && dico.ContainsKey("__Element") && dico["__Element"] == elementName
                && dico.ContainsKey("__Type")
                && (end ? dico["__Type"] == "EndElement" : dico["__Type"] == "Element");
    }

    /// <summary>
    /// Matches text nodes only; whitespace nodes are copied before this point and never reach here
    /// as Text.
    /// </summary>
    private static bool IsWordTextTag(IDictionary<string, string> dico)
    {
      return dico.ContainsKey("__Type") && dico["__Type"] == "Text";
    }

    private delegate bool SerializerHandler();
    private delegate string ChangingRuleBodyHandler(Guid guid, string ruleBodyBlock);

    /// <summary>
    /// States of Process: the document, the body, then a control's progress from its start through
    /// its tag, its body tag, the body content and its end.
    /// </summary>
    private enum SerializerState
    {
      BuildingWordDocument = 1,
      BuildingWordBody = 2,
      StartingContentControl,
      SearchingRuleBody,
      SearchingRuleText,
      CollectingRuleText,
      EndingContentControl,
    }

    /// <summary>
    /// Whitespace and the XML declaration are copied and the reader advanced. Copying continues
    /// recursively only while the new node has a different local name and is still neither an
    /// element start nor an end. Comments, processing instructions and other node kinds are copied
    /// once; element, attribute, end and text nodes are left in place.
    /// </summary>
    internal static void CopyTillNextSignificantElement(XmlReader reader, XmlWriter writer)
    {
      string name = reader.LocalName;

      switch (reader.NodeType)
      {
        case XmlNodeType.Element:
        case XmlNodeType.Attribute:
        case XmlNodeType.Text:
        case XmlNodeType.EndElement:
          break;
        case XmlNodeType.Whitespace:
        case XmlNodeType.SignificantWhitespace:
        case XmlNodeType.XmlDeclaration:
          writer.WriteNode(reader, true);
          if (name != reader.LocalName && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
          {
            CopyTillNextSignificantElement(reader, writer);
          }
          break;
        default:
          writer.WriteNode(reader, true);
          break;
      }
    }

    /// <summary>
    /// Reads the current node's name, namespace, type, attributes or text into a dictionary without
    /// writing anything.
    /// </summary>
    internal Dictionary<string, string> ReadElement(XmlReader reader)
    {
      return ProcessElement(reader, null);
    }

    /// <summary>
    /// Does the same as ReadElement while also copying the node to writer.
    /// </summary>
    internal Dictionary<string, string> Copy(XmlReader reader, XmlWriter writer)
    {
      return ProcessElement(reader, writer);
    }
    /// <summary>
    /// Keys starting with __ hold node data; other keys are attribute local names. A node kind
    /// other than element start, end tag or text yields an empty dictionary and writes nothing.
    /// </summary>
    internal Dictionary<string, string> ProcessElement(XmlReader reader, XmlWriter writer)
    {
      Dictionary<string, string> dico = new Dictionary<string, string>();

      XmlNodeType initialNodeType = reader.NodeType;
      switch (reader.NodeType)
      {
        case XmlNodeType.Element:
          if (writer != null)
          {
            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
          }
          dico.Add("__Element", reader.LocalName);
          dico.Add("__Namespace", reader.NamespaceURI);
          dico.Add("__Type", initialNodeType.ToString("G"));
          if (reader.HasAttributes)
          {
            if (writer != null)
            {
              // When renumbering, the attributes of a w:id are not copied here; they are written
              // below once the new val is chosen.
              if (!ProcessIds || !IsWordTag(dico, "id"))
              {
                writer.WriteAttributes(reader, true);
              }
            }
            for (int i = 0; i < reader.AttributeCount; i++)
            {
              reader.MoveToAttribute(i);
              // Two attributes sharing a local name make Add throw.
              dico.Add(reader.LocalName, reader.Value);
            }
            if (writer != null && ProcessIds && IsWordTag(dico, "id"))
            {
              // A val already used is replaced by a random whole number from 0 to 9999999, retried
              // until it is new. All non-internal keys are then written as attributes in the w
              // namespace.
              double doubleId = Double.Parse(dico["val"]);
              while (Identifiers.Contains(doubleId))
              {
                Random random = new Random();
                doubleId = Math.Floor(random.NextDouble() * 10000000);
              }
              Identifiers.Add(doubleId);
              dico["val"] = Convert.ToString(doubleId);
              foreach (KeyValuePair<String, String> kvp in dico)
              {
                if (!kvp.Key.StartsWith("__"))
                {
                  writer.WriteAttributeString("w", kvp.Key, @"http://schemas.openxmlformats.org/wordprocessingml/2006/main", kvp.Value);
                }
              }
            }
            // Returns the reader to the element so that IsEmptyElement and the next Read work from
            // it.
            reader.MoveToElement();
          }
          // An empty element produces no EndElement node, so it is closed here, written as a start
          // and end tag pair.
          if (reader.IsEmptyElement && writer != null)
          {
            writer.WriteFullEndElement();
          }
          break;
        case XmlNodeType.EndElement:
          dico.Add("__Element", reader.LocalName);
          dico.Add("__Namespace", reader.NamespaceURI);
          dico.Add("__Type", initialNodeType.ToString("G"));
          if (writer != null)
          {
            // Flushing keeps the block's Content current after each end tag.
            writer.WriteEndElement();
            writer.Flush();
          }
          break;
        case XmlNodeType.Text:
          dico.Add("__Text", reader.Value);
          dico.Add("__Type", initialNodeType.ToString("G"));
          if (writer != null)
          {
            // WriteString escapes the text again as it is written.
            writer.WriteString(reader.Value);
          }
          break;
        case XmlNodeType.None:
          break;
        case XmlNodeType.EndEntity:
          break;
        case XmlNodeType.XmlDeclaration:
          break;
        default:
          break;
      }
      return dico;
    }

    /// <summary>
    /// Holds one part of the document: an XmlWriter over a StringBuilder, plus what Process learned
    /// about the content control it holds. Once Writer is replaced, Content no longer receives the
    /// output.
    /// </summary>
    internal class WordMlBlock
    {
      private readonly StringBuilder _contentBuilder;

      internal int Depth { get; set; }
      internal string RuleText { get; set; }
      internal Guid Guid { get; set; }
      internal bool IsContentControl { get; set; }

      internal bool IsRule { get; set; }
      internal bool IsRuleFlow { get; set; }

      /// <summary>
      /// Shows only what the writer has flushed so far.
      /// </summary>
      internal string Content
      {
        get
        {
          return _contentBuilder.ToString();
        }
      }

      internal XmlWriter Writer { get; set; }

      /// <summary>
      /// A new settings object on each access; fragment level allows several top-level nodes and
      /// writes no declaration.
      /// </summary>
      private static XmlWriterSettings FragmentSettings
      {
        get
        {
          XmlWriterSettings set = new XmlWriterSettings();
          set.ConformanceLevel = ConformanceLevel.Fragment;
          set.OmitXmlDeclaration = true;
          return set;
        }
      }
      /// <summary>
      /// Used for the document block, which receives the XML declaration and the root element.
      /// </summary>
      internal static XmlWriterSettings DocumentSettings
      {
        get
        {
          XmlWriterSettings set = new XmlWriterSettings();
          set.ConformanceLevel = ConformanceLevel.Document;
          set.OmitXmlDeclaration = false;
          return set;
        }
      }

      internal WordMlBlock(XmlWriterSettings settings)
      {
        _contentBuilder = new StringBuilder();
        Writer = XmlWriter.Create(_contentBuilder, settings);
        Depth = 0;
        IsContentControl = false;
      }

      internal WordMlBlock() : this(FragmentSettings) { }
    }
  }
}
