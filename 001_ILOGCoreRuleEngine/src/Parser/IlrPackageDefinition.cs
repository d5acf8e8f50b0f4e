/*
 * Holds the parsed definitions of one ruleset package and drives the parser's two exploration
 * passes over them. Children are added with AddDefinition, and imports are also tracked
 * separately. DispatchDefinitions moves artifacts and tasks with dotted names into other packages,
 * copying this package's imports into each target. Each pass gets or creates the shared package
 * factory, sets parser.currentPackageFactory, and explores every non-taskset child before the
 * taskset. While a child is explored, parser.currentDefinition points at it and then back at this
 * package; the factory is cleared and parser.EndPackage is called last.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using System;

	using System.Collections.Generic;

	using IlrSourceSupport = ILOG.CoreRuleEngine.Data.IlrSourceSupport;
	using IlrBlockSourceSupport = ILOG.CoreRuleEngine.Data.IlrBlockSourceSupport;
	using IlrSourceZone = ILOG.CoreRuleEngine.Data.IlrSourceZone;
	using IlrPackageSourceSupport = ILOG.CoreRuleEngine.Data.IlrPackageSourceSupport;

	//--------------------------------------------------------------
	// IlrPackageDefinition
	//--------------------------------------------------------------
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrPackageDefinition:IlrDefinition
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPackageDefinition(Token keyword, IlrSimpleTypeExpression name, Token open)
		{
			definitions = new System.Collections.ArrayList();
			empty = true;
			defaultPackage = false;
			this.keyword = keyword;
			this.name = name.GetName();
			this.open = open;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPackageDefinition(string name, bool defPkg)
		{
			definitions = new System.Collections.ArrayList();
			empty = true;
			defaultPackage = false;
			this.name = name;
			defaultPackage = defPkg;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void   AddDefinition(IlrDefinition definition)
		{
			// Only a package without a keyword takes the first child's keyword, so
			// MakeBlockSupport has a token for its source zone; empty is cleared only on this
			// branch.
			if (empty&&keyword==null)
			{
				keyword = definition.keyword;
				empty = false;
			}
			definitions.Add(definition);
			// Imports are also kept in a lazily created list, so CopyImportDefinitions can
			// replicate them in packages that receive moved artifacts.
			if (definition is IlrImportDefinition)
			{
				if (importDefinitions==null)
				{
					importDefinitions = new System.Collections.ArrayList();
				}
				importDefinitions.Add(definition);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrSourceZone GetDefinitionZone(IlrRulesetParser parser)
		{
			// On the first call for a non-empty package, the last child's lastTokenRead is cached,
			// so the zone computed by the base class runs to the end of that child.
			if (!empty&&lastTokenRead==null)
			{
				IlrDefinition d = (IlrDefinition)definitions[definitions.Count - 1];
				lastTokenRead = d.lastTokenRead;
			}
			return base.GetDefinitionZone(parser);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal string ComputeFQName(string shortName)
		{
			// For name "a.b", shortName "R" gives "a.b.R"; in the default package it returns "R"
			// unchanged.
			if (defaultPackage)
			{
				return shortName;
			}
			return name + '.' + shortName;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
		{
        // No plain support is built for a package; its source structure comes from
        // MakeBlockSupport.
        return null;
        }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
		{
			// With no keyword the package support gets a null zone; child supports are then added
			// in list order.
			IlrSourceZone sourceZone = (keyword==null?null:parser.MakeSourceZone(keyword));

			IlrPackageSourceSupport packSupport = new IlrPackageSourceSupport(name, sourceZone);
			for (int i = 0; i < definitions.Count; i++)
			{
				IlrDefinition def = (IlrDefinition)definitions[i];
				IlrBlockSourceSupport defSupport = def.MakeBlockSupport(parser);
				packSupport.AddSupport(defSupport);
			}
			return packSupport;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExploreFirstPass(IlrRulesetParser parser)
		{
			// force package initialization here, because of 'export' keyword
			// for 'bind' in task def
			parser.GetPackageDefinitions(name);

			// get package factory
			ILOG.CoreRuleEngine.Factory.IlrPackageFactory packageFactory = parser.GetPackage(name);
			// A factory already registered under this name is reused, so several package blocks
			// with one name share a factory.
			if (packageFactory==null)
			{
				packageFactory = new ILOG.CoreRuleEngine.Factory.IlrPackageFactory(parser.reflect, parser.ruleset, name);
				parser.AddPackage(packageFactory);
			}

			// set local class finder
			parser.GetOrSetClassFinder(packageFactory);

			// declare package before adding definitions
			if (!defaultPackage)
			{
				// handle missing '{' and '}' in package declaration
				// declare package in parser
				Token pkgCloseToken = (close!=null?close:open);
				// When close is null, the open token is also passed as the closing token and
				// requireOpenCloseTokens is false.
				bool requireOpenCloseTokens = close!=null && !defaultPackage;

				parser.DeclarePackage(packageFactory, name, keyword, pkgCloseToken, open, pkgCloseToken, requireOpenCloseTokens);
			}
			else
			{
				parser.SetDefaultPackageFactory(packageFactory);
			}

			// Children read the current package factory during exploration; it is cleared at the
			// end, before EndPackage.
			parser.currentPackageFactory = packageFactory;

			// 1.
			int def_count = definitions.Count;
			IlrDefinition def;
			// Iterates over the count read before the loop, exploring children in list order while
			// skipping the taskset field.
			for (int i = 0; i < def_count; i++)
			{
				def = (IlrDefinition)definitions[i];

				// don't handle tasksets in 1st pass, must declare function and bindings tasks
				// before traversing the tasksets.
				if (def!=taskset)
				{
					parser.currentDefinition = def;

					// continue exploration
					def.ExploreFirstPass(parser);

					parser.currentDefinition = this;
				}
			}

			// handle tasksets 1st pass
			if (taskset!=null)
			{
				parser.currentDefinition = taskset;
				taskset.ExploreFirstPass(parser);
				parser.currentDefinition = this;
			}

			parser.currentPackageFactory = null;

			// end declaration of package
      parser.EndPackage();

    }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExploreSecondPass(IlrRulesetParser parser)
		{
			// get package factory
			ILOG.CoreRuleEngine.Factory.IlrPackageFactory packageFactory = parser.GetPackage(name);
			// With no factory registered under this name, the second pass does nothing, not even
			// EndPackage.
			if (packageFactory==null)
			{
				return;
			}

			// The package's comments become the factory's formal comment before any child is
			// explored.
			packageFactory.formalComment = comments;

			// declare package
			if (open!=null)
			{
				// Exploration is declared only for a package written with an opening token, but
				// EndPackage at the end runs either way.
				parser.DeclarePackageExploration(name);
			}
			parser.currentPackageFactory = packageFactory;

			// 2.
			int def_count = definitions.Count;
			IlrDefinition def;
			for (int i = 0; i < def_count; i++)
			{
				def = (IlrDefinition)definitions[i];

				// don't handle tasksets in 2nd pass
				if (def!=taskset)
				{
					parser.currentDefinition = def;
					def.ExploreSecondPass(parser);
					parser.currentDefinition = this;
				}
			}

			// handle tasksets 2nd pass
			if (taskset!=null)
			{
				parser.currentDefinition = taskset;
				taskset.ExploreSecondPass(parser);
				parser.currentDefinition = this;
			}

			// package end
			parser.currentPackageFactory = null;
			parser.EndPackage();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void Reset()
		{
			// Only the child list is cleared; importDefinitions and taskset keep their contents.
			definitions.Clear();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Collections.IList GetDefinitionZones(IlrRulesetParser parser)
		{
			// Zones are listed in child order, skipping taskset definitions; then one zone per
			// task of this package's taskset is appended, so a taskset appears as its tasks.
			System.Collections.IList definitionZones = new System.Collections.ArrayList();
			for (int i = 0; i < definitions.Count; i++)
			{
				IlrDefinition def = (IlrDefinition)definitions[i];
				if (!(def is IlrTasksetDefinition))
					definitionZones.Add(def.GetDefinitionZone(parser));
			}
			if (taskset!=null)
			{
				System.Collections.IList tasks = taskset.GetTasks();
				for (int i = 0; i < tasks.Count; i++)
				{
					IlrTaskDefinition task = (IlrTaskDefinition)tasks[i];
					definitionZones.Add(task.GetDefinitionZone(parser));
				}
			}
			return definitionZones;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.Collections.IList GetCommentZones(IlrRulesetParser parser)
		{
			// Built like GetDefinitionZones: child comment zones in order without tasksets, then
			// one per task.
			System.Collections.IList commentZones = new System.Collections.ArrayList();

			for (int i = 0; i < definitions.Count; i++)
			{
				IlrDefinition def = (IlrDefinition)definitions[i];
				if (!(def is IlrTasksetDefinition))
				{
					commentZones.Add(def.GetCommentZone(parser));
				}
			}

			if (taskset!=null)
			{
				System.Collections.IList tasks = taskset.GetTasks();
				for (int i = 0; i < tasks.Count; i++)
				{
					IlrTaskDefinition task = (IlrTaskDefinition)tasks[i];
					commentZones.Add(task.GetCommentZone(parser));
				}
			}
			return commentZones;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void DispatchDefinitions(IlrRulesetParser parser, System.Collections.ArrayList defs)
		{
			// Parse artifacts
			int def_count = definitions.Count;
			// Rebuilds the child list: non-artifacts and artifacts that stay here keep their
			// order, moved artifacts go to their target package along with copies of this
			// package's imports.
			System.Collections.IList newdefinitions = new System.Collections.ArrayList();
			{
				IlrDefinition def;
				for (int i = 0; i < def_count; i++)
				{
					def = (IlrDefinition)definitions[i];
					if (def is IlrArtifactDefinition)
					{
						IlrArtifactDefinition adef = (IlrArtifactDefinition)def;
						// DispatchDefinition may create the target package and append it to defs,
						// so callers find newly created packages there.
						IlrPackageDefinition packdef = DispatchDefinition(parser, adef, defs);
						if (packdef == this)
						{
							newdefinitions.Add(adef);
						}
						else
						{
							packdef.AddDefinition(adef);
							CopyImportDefinitions(packdef);
						}
					}
					else
					{
						newdefinitions.Add(def);
					}
				}
			}

			// Parse taskset
			if (taskset!=null)
			{
				// Tasks are split the same way; a moved task goes into the target's taskset,
				// created on demand, with its flow, whose packageDefinition is repointed to the
				// target.
				System.Collections.IList tasks = taskset.tasks;
				System.Collections.ArrayList newtasks = new System.Collections.ArrayList();
				int tasks_count = tasks.Count;
				for (int i = 0; i < tasks_count; i++)
				{
					IlrTaskDefinition task = (IlrTaskDefinition)tasks[i];
					IlrPackageDefinition package = DispatchDefinition(parser, task, defs);

					if (package == this)
					{
						newtasks.Add(task);
					}
					else
					{
						IlrTasksetDefinition newTaskset = package.CreateTasksetDefinition();
						newTaskset.AddTask(task);
						if (task.flow !=null)
						{
							IlrFlowDefinition flowDef = task.flow;
							newTaskset.AddFlow(flowDef);
							flowDef.packageDefinition = package;
						}
					}
				}

				int size = newtasks.Count;
				// Three tasks with one moved give size 2, so the taskset is reset and
				// reinitialized with two; if all moved, the taskset field becomes null.
				if (size != tasks_count)
				{
					// Reset flow
					taskset.Reset();
					if (size == 0)
					{
						taskset = null;
					}
					else
					{
						taskset.Init(newtasks);
					}
				}
			}
			// The rebuilt list replaces definitions, so moved artifacts are no longer children
			// here.
			definitions = newdefinitions;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPackageDefinition DispatchDefinition(IlrRulesetParser parser, IlrArtifactDefinition artifactDef, System.Collections.ArrayList newPkgs)
		{
			// A single name token means an unqualified name that stays in this package.
			if (artifactDef.nameTokens.Length == 1)
			{
				return this;
			}
			else
			{
				// Check if package already exists
				IlrPackageDefinition packDef = ExistsPackageDefinition(parser, artifactDef.nameTokens);
				// An existing package for the qualified name is reused; otherwise one is created
				// and recorded in newPkgs; in both cases MoveTo hands the artifact over.
				if (packDef == null)
				{
					// Create package
					packDef = CreatePackageDefinition(parser, artifactDef, artifactDef.keyword, artifactDef.nameTokens);
					newPkgs.Add(packDef);
				}

				artifactDef.MoveTo(packDef);
				return packDef;
			}
		}

		//***
		//* ExistsPackageDefinition
		//***
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrPackageDefinition ExistsPackageDefinition(IlrRulesetParser parser, Token[] tokens)
		{
			// The tokens are joined into a dotted name, FindPackageName takes its package part,
			// and the first definition registered under that name is returned, or null if none
			// exists.
			string fullName = IlrArtifactDefinition.FormatName(tokens);
			// try to find packageDefinitions
			IlrPackageDefinition packageDef = null;
			// need package name if name of a rule or function instead of package want to know
			// if package definition already exists.
			string packageName = ILOG.CoreRuleEngine.Util.IlrPackageUtilities.FindPackageName(fullName);
			System.Collections.IList packageDefinitions = parser.GetPackageDefinitions(packageName);
			if (packageDefinitions != null)
			{
				packageDef = (IlrPackageDefinition)packageDefinitions[0];
			}
			// package did not exist,
			return packageDef;
		}

		//***
		//* CreatePackageDefinition
		//***
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static IlrPackageDefinition CreatePackageDefinition(IlrRulesetParser parser, IlrDefinition def, Token keyword, Token[] tokens)
		{
			IlrPackageDefinition packageDef = null;
			System.Collections.IList tokenList = new System.Collections.ArrayList();
			// ruleflow leads to new package if it has one in its name
			int len = tokens.Length - 2; // will NEVER add artifactName token
			for (int i = 0; i < len; i++)
			{
				if (!tokens[i].image.Equals("."))
				{
					tokenList.Add(tokens[i]);
				}
			}
			len = tokenList.Count;
			Token[] nameToken = new Token[len];
			tokenList.CopyTo(nameToken,0);
			IlrSimpleTypeExpression simpleName = new IlrSimpleTypeExpression(nameToken);

			// The keyword serves as both keyword and opening token of the created package.
			packageDef = parser.CreatePackageDefinition(keyword, simpleName, keyword);

			return packageDef;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrTasksetDefinition CreateTasksetDefinition()
		{
			// Returns the existing taskset; otherwise creates one owned by this package, without
			// adding it to definitions.
			if (taskset != null)
			{
				return taskset;
			}

			IlrTasksetDefinition res = new IlrTasksetDefinition();
			taskset = res;
			res.packageDefinition = this;

			return res;
		}


		//***
		//* CopyImportDefinitions
		//***
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void CopyImportDefinitions(IlrPackageDefinition newPkg)
		{
			// Without imports nothing is copied.
			if (importDefinitions == null)
			{
				return;
			}
			System.Collections.ArrayList newDefs = new System.Collections.ArrayList();
			for (int i = 0, len = importDefinitions.Count; i < len; ++ i)
			{
				IlrImportDefinition impDef = (IlrImportDefinition)importDefinitions[i];
				IlrPackageImportDefinition newDef = impDef.CopyInto(newPkg);
				newDefs.Add(newDef);
			}
			// The copies go in at index 0, keeping their order, so they come before the target's
			// existing definitions.
			ILOG.J2CsMapping.Collections.Collections.AddAll(newPkg.definitions, 0, newDefs);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal Token open;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal Token close;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal string name;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal bool defaultPackage;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal bool empty;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal System.Collections.ArrayList importDefinitions;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  public System.Collections.IList definitions;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		  internal IlrTasksetDefinition taskset;
	}
}
