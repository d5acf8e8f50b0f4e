/*
 * Abstract base for a task definition in a ruleset factory. It holds the task's names, comment,
 * properties, optional initial and final action functions, a completion flag value, and the
 * reflect and package it belongs to. Subclasses supply the body through the abstract members.
 * GetClasses and GetUsedObjects run ExploreTask with a collector as the explorer. The action and
 * completion flag setters check types through reflect and throw ArgumentException with a formatted
 * message when a check fails. GetAllValues and GetAllStatements return new lists that subclasses
 * extend.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Factory
{
	[System.Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrTaskFactory : IlrTaskElement, IlrRulesetElement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal static int Count;
		/// <summary>
		/// Public and also reachable through the getter and setter; ResetCommonSettings sets it to
		/// null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string formalComment;
		/// <summary>
		/// Qualified with the package name when the three-argument constructor is used; shortName
		/// always keeps the unqualified definition name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal string name;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private string shortName;
		/// <summary>
		/// Set through SetTaskset; IlrFlowTaskFactory.Compile passes its flow to it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrTasksetFactory taskset;
		/// <summary>
		/// Replaced, never edited, by SetProperties and ResetCommonSettings; GetProperties returns
		/// the live instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.Rules.PropertyList properties;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFunctionFactory initialActions;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrFunctionFactory finalActions;
		/// <summary>
		/// Only stored after SetCompletionFlagValue confirms it is boolean-typed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrValue completionFlagValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrReflect reflect;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrPackageFactory packageFactory;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract object ExploreTask(IlrFactoryExplorer explorer);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract void PrintTaskBody(IlrRuleWriter writer);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsInterchangeableWith(IlrTaskFactory task);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract void Reset();
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool HasEmptyBody();
		
		/// <summary>
		/// With no package, name and shortName are both definitionName.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTaskFactory(IlrReflect reflect, string definitionName)
		{
			this.properties = new ILOG.Rules.PropertyList();
			this.reflect = reflect;
			packageFactory = null;
			shortName = definitionName;
			this.name = definitionName;
		}
		
		/// <summary>
		/// A null package passes a null package name to ComputeFQName.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTaskFactory(IlrReflect reflect, IlrPackageFactory pkg, string definitionName)
		{
			this.properties = new ILOG.Rules.PropertyList();
			this.reflect = reflect;
			packageFactory = pkg;
			shortName = definitionName;
			System.String pkgName = pkg == null ? null : pkg.name;
			name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetName()
		{
			return name;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetShortName()
		{
			return this.shortName;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string GetFormalComment()
		{
			return formalComment;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetFormalComment(string comment)
		{
			this.formalComment = comment;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetTaskset(IlrTasksetFactory taskset)
		{
			this.taskset = taskset;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetProperties(ILOG.Rules.PropertyList properties)
		{
			this.properties = properties;
		}
		
		/// <summary>
		/// Null clears the initial actions with no checks. Otherwise the function must return void
		/// and take no arguments, and failing either check throws. For example, a void function
		/// with one parameter is rejected.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetInitialActions(IlrFunctionFactory function)
		{
			if (function == null)
			{
				initialActions = function;
				return ;
			}
			// The return type is mapped through this task's reflect before comparing, so it is
			// checked against the same reflect's void type.
			IlrReflectClass retType = reflect.Map(function.GetReflectReturnType());
			int paramCount = function.GetArgumentCount();
			if (!retType.Equals(reflect.VoidType()) || (paramCount != 0))
			{
// The message gets the "initial actions" label and the task's qualified name.
string msg;string edited = "messages.Task.51";object[] append1 = new object[2];append1[0]="initial actions";append1[1]=name;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(edited, append1);throw new System.ArgumentException(msg);
			}
			initialActions = function;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory GetInitialActions()
		{
			return initialActions;
		}
		
		/// <summary>
		/// Follows the same rule as SetInitialActions: null clears, and otherwise the function must
		/// be void with zero arguments.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetFinalActions(IlrFunctionFactory function)
		{
			if (function == null)
			{
				this.finalActions = function;
				return ;
			}
			IlrReflectClass retType = reflect.Map(function.GetReflectReturnType());
			int paramCount = function.GetArgumentCount();
			if (!retType.Equals(reflect.VoidType()) || (paramCount != 0))
			{
string msg;string edited = "messages.Task.51";object[] append1 = new object[2];append1[0]="final actions";append1[1]=name;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(edited, append1);throw new System.ArgumentException(msg);
			}
			this.finalActions = function;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrFunctionFactory GetFinalActions()
		{
			return this.finalActions;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public ILOG.Rules.PropertyList GetProperties()
		{
			return this.properties;
		}
		
		/// <summary>
		/// Has no null branch, unlike the action setters. The value's type is mapped through
		/// reflect and must equal reflect's boolean type, or ArgumentException is thrown and the
		/// old value is kept.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetCompletionFlagValue(IlrValue value)
		{
			IlrReflectClass valType = reflect.Map(value.GetReflectType());
			if (!reflect.BooleanType().Equals(valType))
			{
string msg;string edited = "messages.Task.13";object[] append1 = new object[1];append1[0]=name;msg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(edited, append1);throw new System.ArgumentException(msg);
			}
			this.completionFlagValue = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValue GetCompletionFlagValue()
		{
			return completionFlagValue;
		}
		
		/// <summary>
		/// Leaves the names, taskset, package and completion flag value unchanged; only the
		/// comment, the action functions and the properties are reset.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ResetCommonSettings()
		{
			this.initialActions = null;
			this.finalActions = null;
			this.formalComment = null;
			this.properties = new ILOG.Rules.PropertyList();
		}
		
		/// <summary>
		/// Passes the collector to ExploreTask as the explorer, so what gets collected depends on
		/// the subclass's visit.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void GetClasses(IlrClassCollector collect)
		{
			ExploreTask(collect);
		}
		
		/// <summary>
		/// Each kind test is a runtime type check on the concrete subclass.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsRuleTask()
		{
			return (this is IlrRuleTaskFactory);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsFunctionTask()
		{
			return (this is IlrFunctionTaskFactory);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsFlowTask()
		{
			return (this is IlrFlowTaskFactory);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrTaskFactory AsTaskFactory()
		{
			return this;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void SetPackage(IlrPackageFactory pkg)
		{
			this.packageFactory = pkg;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrPackageFactory GetPackage()
		{
			return packageFactory;
		}
		
		/// <summary>
		/// Returns the same object as GetPackage, typed as a package element.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrPackageElement GetPackageElement()
		{
			return packageFactory;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void GetUsedObjects(IlrPackageObjectCollector collect)
		{
			ExploreTask(collect);
		}
		
		/// <summary>
		/// The base implementation holds at most one entry, the completion flag value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ArrayList GetAllValues()
		{
			ArrayList c = new ArrayList();
			if (completionFlagValue != null)
				ILOG.J2CsMapping.Collections.Collections.Add((System.Collections.ICollection)c, (object)completionFlagValue);
			return c;
		}

		/// <summary>
		/// Initial action statements come before final action statements; the flow subclass appends
		/// its graph nodes after both.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ArrayList GetAllStatements()
		{
			ArrayList c = new ArrayList();
			if (initialActions != null)
			{
				c.AddRange(initialActions.GetStatementsAsList());
			}
			if (finalActions != null)
			{
				c.AddRange(finalActions.GetStatementsAsList());
			}
			return c;
		}
	}
}
