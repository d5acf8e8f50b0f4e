/*
 * Wraps a rule artifact and its property bag as a reusable template, with one subclass holding a
 * text definition plus freeze information and another holding a decision-table document. A
 * collection then indexes these templates by the identifier read from each template's "Uuid"
 * property. The base class reads Uuid, Name and Documentation from the properties by key and casts
 * them on every access. The collection fills its dictionary once in its constructor and only reads
 * it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Brl;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Common.Data
{
	public abstract class RuleArtifactTemplate
	{
		protected RuleArtifactTemplate(
			RuleArtifact artifact,
			RuleProperties properties)
		{
			Artifact = artifact;
			Properties = properties;
		}

		public abstract Object Definition { get; }

		public RuleArtifact Artifact { get; private set; }

		protected RuleProperties Properties { get; private set; }

		/// <summary>
		/// Parses the property into a new Guid on every read; a non-string value fails the cast,
		/// and a badly formed string makes the Guid constructor throw.
		/// </summary>
		public Guid Uuid { get { return new Guid((String)Properties["Uuid"]); } }
		public String Name { get { return (String)Properties["Name"]; } }
		public String Documentation { get { return (String)Properties["Documentation"]; } }
	}

	public class BrlTemplate : RuleArtifactTemplate
	{
		readonly string _definition;
		readonly IlrBRLTemplateInfo[] _freezeInfoList;

		public BrlTemplate(
			RuleArtifact artifact,
			RuleProperties properties,
			string definition,
			IEnumerable<IlrBRLTemplateInfo> freezeInfoList) : base(artifact, properties)
		{
			_definition = definition;
			// Copies the sequence into an array so later enumeration sees a fixed snapshot; a null
			// list stays null, so FreezeInfoList can also return null.
			_freezeInfoList = freezeInfoList != null ? freezeInfoList.ToArray() : null;
		}

		public IEnumerable<IlrBRLTemplateInfo> FreezeInfoList { get { return _freezeInfoList; } }

		public override object Definition
		{
			get { return _definition; }
		}
	}

	public class DecitionTableTemplate : RuleArtifactTemplate
	{
		readonly DTDocument _definition;

		public DecitionTableTemplate(
			RuleArtifact artifact,
			RuleProperties properties,
			DTDocument definition) : base(artifact, properties)
		{
			_definition = definition;
		}

		public override object Definition
		{
			get { return _definition; }
		}
	}

	public class RuleArtifactTemplateCollection : IEnumerable<RuleArtifactTemplate>
	{
		readonly Dictionary<Guid, RuleArtifactTemplate> _templates;

		/// <summary>
		/// Passes an empty array so the empty collection goes through the same constructor as a
		/// filled one.
		/// </summary>
		public RuleArtifactTemplateCollection() : this(new RuleArtifactTemplate[0])
		{ }

		public RuleArtifactTemplateCollection(IEnumerable<RuleArtifactTemplate> templates)
		{
			_templates = new Dictionary<Guid, RuleArtifactTemplate>();
			foreach (RuleArtifactTemplate t in templates)
			{
				// Keeps the first template seen for each Uuid and silently drops later duplicates,
				// where a bare Dictionary.Add would throw.
				if (!_templates.ContainsKey(t.Uuid))
					_templates.Add(t.Uuid, t);
			}
		}

		public int Count { get { return _templates.Count; } }

		public RuleArtifactTemplate this[Guid templateGuid]
		{
			get
			{
				RuleArtifactTemplate template;
				// An unknown Guid yields null instead of a KeyNotFoundException.
				return _templates.TryGetValue(templateGuid, out template) ? template : null;
			}
		}

		public IEnumerator<RuleArtifactTemplate> GetEnumerator()
		{
			return _templates.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
