using System;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Rf.Model.IO
{
	/// <summary>
	/// Reads the ruleflow model from a ruleflow document: the tasks of Body/TaskList, the nodes of
	/// Body/NodeList and the transitions of Body/TransitionList, each known by its Identifier.
	/// </summary>
	public class IlrRFModelXmlReader
	{
		/// <summary>
		/// A scope read from the RuleList of a rule task.
		/// </summary>
		private sealed class Scope : IlrRFScope
		{
			private readonly List<IlrRFScope_Constants.ScopeEntry> _entries = new List<IlrRFScope_Constants.ScopeEntry>();

			public IList<IlrRFScope_Constants.ScopeEntry> GetEntries()
			{
				return _entries;
			}
		}

		public IlrRFModel ReadRFModel(XmlElement ruleflow)
		{
			IlrRFModel model = new IlrRFModel();
			// A document with no Body gives an empty model.
			XmlElement body = ruleflow.Element("Body");
			if (body == null)
			{
				return model;
			}
			// Tasks are read first so that task nodes can find them by ID.
			Dictionary<string, IlrRFTask> tasks = new Dictionary<string, IlrRFTask>();
			foreach (XmlElement e in Children(body, "TaskList"))
			{
				IlrRFTask task = ReadTask(e);
				// Elements of unknown kinds give null and are left out.
				if (task != null)
				{
					model.GetTaskList().Add(task);
					// A repeated ID keeps both tasks in the list, but the later one wins in
					// lookups.
					tasks[task.GetID()] = task;
				}
			}
			Dictionary<string, IlrRFNode> nodes = new Dictionary<string, IlrRFNode>();
			foreach (XmlElement e in Children(body, "NodeList"))
			{
				IlrRFNode node;
				if (e.LocalName == "TaskNode")
				{
					IlrRFTask task;
					// A missing or unknown Task attribute leaves the node with a null task.
					tasks.TryGetValue(e.GetAttribute("Task"), out task);
					node = new IlrRFTaskNode(e.GetAttribute("Identifier"), task);
				}
				else
				{
					// Any other element becomes a plain node whose kind is the element name.
					node = new IlrRFNode(e.GetAttribute("Identifier"), e.LocalName);
				}
				model.GetNodeList().Add(node);
				nodes[node.GetID()] = node;
			}
			foreach (XmlElement e in Children(body, "TransitionList"))
			{
				IlrRFNode source, target;
				// An unknown Source or Target leaves that end null, and the checker reports it as
				// missing.
				nodes.TryGetValue(e.GetAttribute("Source"), out source);
				nodes.TryGetValue(e.GetAttribute("Target"), out target);
				model.GetTransitionList().Add(new IlrRFTransition(e.GetAttribute("Identifier"), source, target,
					ReadBody(e, "Conditions", IlrRFBodyKind.CONDITION)));
			}
			return model;
		}

		private static IEnumerable<XmlElement> Children(XmlElement body, string listName)
		{
			XmlElement list = body.Element(listName);
			// A missing list gives no elements.
			return list == null ? new XmlElement[0] : list.Elements();
		}

		private static IlrRFTask ReadTask(XmlElement e)
		{
			string id = e.GetAttribute("Identifier");
			// Initial and final actions are read for every kind, but start and stop tasks do not
			// take them.
			IlrRFBody initialActions = ReadBody(e, "InitialActions", IlrRFBodyKind.ACTION);
			IlrRFBody finalActions = ReadBody(e, "FinalActions", IlrRFBodyKind.ACTION);
			switch (e.LocalName)
			{
				case "StartTask":
					return new IlrRFStartTask(id, ReadBody(e, "Actions", IlrRFBodyKind.ACTION));
				case "StopTask":
					return new IlrRFStopTask(id, ReadBody(e, "Actions", IlrRFBodyKind.ACTION));
				case "ActionTask":
					return new IlrRFFunctionTask(id, initialActions, finalActions, ReadBody(e, "Actions", IlrRFBodyKind.ACTION));
				case "SubflowTask":
					return new IlrRFSubflowTask(id, initialActions, finalActions, e.GetAttribute("Uuid"));
				case "RuleTask":
					return new IlrRFRuleTask(id, initialActions, finalActions, ReadBody(e, "Select", IlrRFBodyKind.SELECT),
						ReadEnum(e, "ExecutionMode", IlrRFAlgorithm.RETEPLUS), ReadEnum(e, "Ordering", IlrRFOrdering.DEFAULT),
						ReadEnum(e, "ExitCriteria", IlrRFExitCriteria.NONE), ReadScope(e.Element("RuleList")));
			}
			return null;
		}

		private static IlrRFBody ReadBody(XmlElement e, string name, IlrRFBodyKind kind)
		{
			XmlElement b = e.Element(name);
			// A missing element gives a null body. An empty element gives a body with empty text.
			return b == null ? null : new IlrRFBody(kind, b.InnerText);
		}

		/// <summary>
		/// The enum value named by the attribute, whatever its case; the default when the
		/// attribute is missing or names no value.
		/// </summary>
		private static T ReadEnum<T>(XmlElement e, string attribute, T defaultValue) where T : struct
		{
			T value;
			// Enum.TryParse also takes numbers, so "7" parses even when no value is named 7.
			return Enum.TryParse(e.GetAttribute(attribute), true, out value) ? value : defaultValue;
		}

		private static IlrRFScope ReadScope(XmlElement ruleList)
		{
			if (ruleList == null)
			{
				return null;
			}
			Scope scope = new Scope();
			// Child elements other than Rule and Package are ignored.
			foreach (XmlElement entry in ruleList.Elements())
			{
				if (entry.LocalName == "Rule")
				{
					// A Rule entry is known by its Uuid, a Package entry by its Name. A missing
					// attribute gives "".
					scope.GetEntries().Add(new IlrRFScope_Constants.ScopeEntry("Rule", entry.GetAttribute("Uuid")));
				}
				else if (entry.LocalName == "Package")
				{
					scope.GetEntries().Add(new IlrRFScope_Constants.ScopeEntry("Package", entry.GetAttribute("Name")));
				}
			}
			return scope;
		}
	}
}
