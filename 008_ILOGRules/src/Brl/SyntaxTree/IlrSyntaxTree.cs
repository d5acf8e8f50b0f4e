using System.Collections.Generic;
using System.Text;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.SyntaxTree
{
	/// <summary>
	/// The syntax tree of a text of the business rule language: nodes named after the constructs
	/// of the language (<c>T-rule</c>, <c>T-if</c>, <c>T-sentence</c>, ...), each on a region of the
	/// text, with the vocabulary elements, values and variables they use as properties.
	/// </summary>
	public class IlrSyntaxTree
	{
		/// <summary>Property of a vocabulary node: the vocabulary element it uses.</summary>
		public const string ELEMENT = "element";
		/// <summary>Property of a node: the concept it is about (pattern, placeholder, value).</summary>
		public const string CONCEPT = "concept";
		/// <summary>Property of a value node: the value.</summary>
		public const string VALUE = "value";

		private readonly IlrVocabulary _vocabulary;
		private readonly IlrBRLDefinition _definition;
		private Node _root;
		private object _semanticContext;
		private string _text;
		private IlrBRLElement _editedElement;

		public IlrSyntaxTree(IlrVocabulary vocabulary, IlrBRLDefinition definition)
		{
			_vocabulary = vocabulary;
			_definition = definition;
		}

		public IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		public IlrBRLDefinition GetDefinition()
		{
			return _definition;
		}

		public Node GetRoot()
		{
			return _root;
		}

		public void SetRoot(Node root)
		{
			_root = root;
			if (root != null)
				root.SetTree(this);
		}

		/// <summary>The text the tree was parsed from, or null for a built tree.</summary>
		public string GetText()
		{
			return _text;
		}

		public void SetText(string text)
		{
			_text = text;
		}

		/// <summary>The element (a rule) whose text the tree was parsed from, or null.</summary>
		public IlrBRLElement GetEditedElement()
		{
			return _editedElement;
		}

		public void SetEditedElement(IlrBRLElement editedElement)
		{
			_editedElement = editedElement;
		}

		public object GetSemanticContext()
		{
			return _semanticContext;
		}

		public void SetSemanticContext(object semanticContext)
		{
			_semanticContext = semanticContext;
		}

		public bool HasPlaceHolders()
		{
			Iterator iterator = new Iterator(this);
			while (iterator.HasNext())
				if (iterator.NextNode().IsPlaceHolder())
					return true;
			return false;
		}

		public bool HasErrorRecovery()
		{
			Iterator iterator = new Iterator(this);
			while (iterator.HasNext())
				if (iterator.NextNode().IsErrorRecovery())
					return true;
			return false;
		}

		/// <summary>Iterates over the nodes of one type, in text order.</summary>
		public Iterator GetIterator(IlrSyntaxTreeType type)
		{
			return new Iterator(this, type);
		}

		public override string ToString()
		{
			return _root == null ? string.Empty : _root.ToString();
		}

		/// <summary>
		/// A node of a syntax tree.
		/// </summary>
		public class Node
		{
			private readonly string _name;
			private readonly IlrSyntaxTreeType _type;
			private readonly List<Node> _subNodes = new List<Node>();
			private Dictionary<string, object> _properties;
			private Node _parent;
			private IlrSyntaxTree _tree;
			private string _contents;
			private int _offset = -1;
			private int _length;
			private bool _placeHolder;
			private bool _errorRecovery;

			public Node(string name, IlrSyntaxTreeType type)
			{
				_name = name;
				_type = type;
			}

			public string GetName()
			{
				return _name;
			}

			public IlrSyntaxTreeType GetSyntaxType()
			{
				return _type;
			}

			public Node GetParent()
			{
				return _parent;
			}

			public IlrSyntaxTree GetTree()
			{
				return _tree ?? (_parent == null ? null : _parent.GetTree());
			}

			internal void SetTree(IlrSyntaxTree tree)
			{
				_tree = tree;
			}

			public IList<Node> GetSubNodes()
			{
				return _subNodes;
			}

			public int GetSubNodeCount()
			{
				return _subNodes.Count;
			}

			public Node GetSubNode(int index)
			{
				return _subNodes[index];
			}

			/// <summary>The first sub-node of that name, or null.</summary>
			public Node GetSubNode(string name)
			{
				foreach (Node node in _subNodes)
					if (node._name == name)
						return node;
				return null;
			}

			/// <summary>The sub-nodes that are not keywords: the operands of a construct.</summary>
			public IList<Node> GetOperands()
			{
				return _subNodes.FindAll(n => n._type != IlrSyntaxTreeType.KEYWORD);
			}

			public void AddSubNode(Node node)
			{
				node._parent = this;
				_subNodes.Add(node);
			}

			/// <summary>The text of a leaf node.</summary>
			public string GetContents()
			{
				return _contents;
			}

			public void SetContents(string contents)
			{
				_contents = contents;
			}

			/// <summary>Offset of the node in the text; -1 for a node not from a text.</summary>
			public int GetOffset()
			{
				return _offset;
			}

			public int GetLength()
			{
				return _length;
			}

			public void SetPosition(int offset, int length)
			{
				_offset = offset;
				_length = length;
			}

			public bool IsPlaceHolder()
			{
				return _placeHolder;
			}

			public void SetPlaceHolder(bool placeHolder)
			{
				_placeHolder = placeHolder;
			}

			/// <summary>True for nodes the parser made up to go on after an error.</summary>
			public bool IsErrorRecovery()
			{
				return _errorRecovery;
			}

			public void SetErrorRecovery(bool errorRecovery)
			{
				_errorRecovery = errorRecovery;
			}

			/// <summary>The concept a placeholder node stands for, or null.</summary>
			public IlrConcept GetPlaceHolderConcept()
			{
				return _placeHolder ? GetProperty(CONCEPT) as IlrConcept : null;
			}

			/// <summary>The vocabulary element a vocabulary node uses, or null.</summary>
			public IlrVocabularyElement GetVocabularyElement()
			{
				return GetProperty(ELEMENT) as IlrVocabularyElement;
			}

			/// <summary>True for a node of a vocabulary phrase: a use of a vocabulary element or a value.</summary>
			public bool IsVocabularyElement()
			{
				return _type == IlrSyntaxTreeType.VOCABULARY || _type == IlrSyntaxTreeType.VALUE;
			}

			/// <summary>The value context of a value node, or null for other nodes.</summary>
			public IlrBRLValueContext GetContext()
			{
				if (_type != IlrSyntaxTreeType.VALUE)
					return null;
				IlrConcept concept = GetProperty(CONCEPT) as IlrConcept;
				IlrVocabulary vocabulary = GetTree() == null ? null : GetTree().GetVocabulary();
				return new IlrBRLValueContext(concept, IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, vocabulary));
			}

			public object GetProperty(string name)
			{
				object value = null;
				if (_properties != null)
					_properties.TryGetValue(name, out value);
				return value;
			}

			public void SetProperty(string name, object value)
			{
				if (_properties == null)
					_properties = new Dictionary<string, object>();
				_properties[name] = value;
			}

			internal IDictionary<string, object> GetProperties()
			{
				return _properties;
			}

			public IlrBRLDefinitionHelper GetBRLDefinitionHelper()
			{
				IlrSyntaxTree tree = GetTree();
				return tree == null ? null : new IlrBRLDefinitionHelper(tree.GetDefinition(), tree.GetVocabulary());
			}

			/// <summary>The path of the node from the root, such as <c>/T-rule[1]/T-if[1]</c>.</summary>
			public string GetXPath()
			{
				if (_parent == null)
					return "/" + _name + "[1]";
				int index = 1;
				foreach (Node sibling in _parent._subNodes)
				{
					if (sibling == this)
						break;
					if (sibling._name == _name)
						index++;
				}
				return _parent.GetXPath() + "/" + _name + "[" + index + "]";
			}

			/// <summary>A deep copy of the node, outside of any tree.</summary>
			public Node Clone()
			{
				Node clone = new Node(_name, _type);
				clone._contents = _contents;
				clone._offset = _offset;
				clone._length = _length;
				clone._placeHolder = _placeHolder;
				clone._errorRecovery = _errorRecovery;
				if (_properties != null)
					clone._properties = new Dictionary<string, object>(_properties);
				foreach (Node node in _subNodes)
					clone.AddSubNode(node.Clone());
				return clone;
			}

			public override string ToString()
			{
				StringBuilder buffer = new StringBuilder();
				buffer.Append('(').Append(_name);
				if (_contents != null)
					buffer.Append(" \"").Append(_contents).Append('"');
				foreach (Node node in _subNodes)
					buffer.Append(' ').Append(node.ToString());
				return buffer.Append(')').ToString();
			}
		}

		/// <summary>
		/// Iterates over the nodes of a tree, parents before their sub-nodes, optionally only
		/// over the nodes of one type.
		/// </summary>
		public class Iterator
		{
			private readonly List<Node> _nodes = new List<Node>();
			private int _index = -1;

			public Iterator(IlrSyntaxTree tree)
			{
				Collect(tree.GetRoot(), null);
			}

			public Iterator(IlrSyntaxTree tree, IlrSyntaxTreeType type)
			{
				Collect(tree.GetRoot(), type);
			}

			private void Collect(Node node, IlrSyntaxTreeType? type)
			{
				if (node == null)
					return;
				if (type == null || node.GetSyntaxType() == type)
					_nodes.Add(node);
				foreach (Node subNode in node.GetSubNodes())
					Collect(subNode, type);
			}

			public bool HasNext()
			{
				return _index + 1 < _nodes.Count;
			}

			public object Next()
			{
				return NextNode();
			}

			public Node NextNode()
			{
				return _nodes[++_index];
			}
		}
	}
}
