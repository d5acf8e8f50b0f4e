using System;
using System.ComponentModel.Design;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The commands of the ruleflow editor; the editors built on it number theirs in the same group.
	/// </summary>
	public static class RuleflowEditorCommands
	{
		public static readonly Guid CommandGroup = new Guid("5d1e6c2a-7f43-4b8e-9a0c-3e2f1b7d4c61");

		/// <summary>
		/// Adds a node of the type given as argument (a type or its full name).
		/// </summary>
		public static readonly CommandID AddNode = new CommandID(CommandGroup, 1024);

		/// <summary>
		/// Adds a node of the type given as argument before the selected node.
		/// </summary>
		public static readonly CommandID AddNodeBefore = new CommandID(CommandGroup, 1025);

		/// <summary>
		/// Adds a node of the type given as argument after the selected node.
		/// </summary>
		public static readonly CommandID AddNodeAfter = new CommandID(CommandGroup, 1026);

		/// <summary>
		/// Edits a property of an element; argument { element or null for the selection, property name }.
		/// </summary>
		public static readonly CommandID EditElementProperty = new CommandID(CommandGroup, 1027);

		public static readonly CommandID PerformGraphLayout = new CommandID(CommandGroup, 1028);
	}
}
