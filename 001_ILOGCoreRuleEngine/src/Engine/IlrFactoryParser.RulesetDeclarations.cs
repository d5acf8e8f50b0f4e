/*
 * Turns factory descriptions of a ruleset into runtime structures: update actions, hashers, class
 * instance lists, the rule-overriding graph between groups, ruleset parameters and package
 * variables, and tasks and flows. Problems are reported through AddError or AddWarning and
 * processing goes on. Variables and tasksets are handled in two passes. The declaration pass
 * registers bindings in rulesetBindings or packageBindings, or creates task objects through
 * MakeTask into rttasks. The definition pass then explores initializers, tasks and flows against
 * those records. The shared taskFactory field holds the current task factory only while MakeTask
 * or ExploreTask runs.
 */
#pragma warning disable

namespace ILOG.CoreRuleEngine.Engine {
	using System;
	using System.Collections;

	using ILOG.CoreRuleEngine.Util;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Engine.Base;
	using ILOG.Rules;
	using ILOG.J2CsMapping.Util;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Text;
	using ILOG.J2CsMapping.Util.Logging;
using System.ComponentModel;
public partial class IlrFactoryParser : IlrFactoryExplorer { 
/// <summary>
/// Builds a runtime update action from an update factory. The extended value is made before the
/// object value. A null object value adds messages.Expr.53 and returns null, so the caller gets no
/// action. Otherwise the action carries the flushing flag, the extended value and the factory's
/// source zone.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public object ExploreStatement(IlrUpdateAction factory)  { 
    IlrRtExtendedValue ev = MakeExtendedValue(factory.GetExtendedValue());
    IlrRtValue value_ren = MakeValue(factory.GetObject());
    if (value_ren == null) {
      string message = IlrMessages.GetMessage("messages.Expr.53");
      AddError(message);
      return null;
    }
    IlrRhsUpdate act = new IlrRhsUpdate(value_ren, factory.IsFlushing());
    act.SetExtendedValue(ev);
    act.SetSourceZone(factory.GetSourceZone());
    return act;
  } 
/// <summary>
/// Adds messages.Names.20 with the class's qualified name when the class is not public; it only
/// records the error and does not stop the caller.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectClass clazz)  {
    if (!((IlrClass)clazz).IsPublic()) {
      string key = "messages.Names.20";
      string message = IlrMessages.Format(key, ((IlrModelElement)clazz).
                                               GetFullyQualifiedName());
      AddError(message);
    }
  }
/// <summary>
/// Adds messages.Names.21 when the class is abstract, so a constructor of an abstract class is
/// reported.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckNonAbstract(IlrReflectClass clazz)  {
    if (((IlrClass)clazz).IsAbstract()) {
      string key = "messages.Names.21";
      string message = IlrMessages.Format(key, ((IlrModelElement)clazz).
                                               GetFullyQualifiedName());
      AddError(message);
    }
  }
/// <summary>
/// Checks the constructor's own visibility, then checks that its declaring class is public and not
/// abstract. The dynamic-creator check runs only for a native reflect kind, because IsOnlyChecking
/// returns early for every other kind.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectConstructor constructor)  {
    if (!constructor.IsPublic()) {
      string key = "messages.Names.24";
      string message = IlrMessages.Format(key, constructor);
      AddError(message);
    }
    // The declaring class goes through Map before the class checks, unlike the method, field and
    // property overloads, which pass it on directly.
    IlrReflectClass clazz = Map(constructor.GetDeclaringReflectClass());
    CheckPublic(clazz);
    CheckNonAbstract(clazz);
    if (IsOnlyChecking()) {
      return;
    }
    // A dynamic constructor with no creator adds messages.Names.13; a non-dynamic constructor
    // never reaches this error.
    if (constructor.IsDynamic() && constructor.GetCreator() == null) {
      string key = "messages.Names.13";
      string message = IlrMessages.Format(key, constructor);
      AddError(message);
    }
  }
/// <summary>
/// Same pattern as the constructor check, but the declaring class is only checked for being public,
/// not for being abstract.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectMethod method)  {
    if (!method.IsPublic()) {
      string key = "messages.Names.23";
      string message = IlrMessages.Format(key, method);
      AddError(message);
    }
    CheckPublic(method.GetDeclaringReflectClass());
    if (IsOnlyChecking()) {
      return;
    }
    // A dynamic method must have an invoker; a missing one adds messages.Names.10.
    if (method.IsDynamic() && method.GetInvoker() == null) {
      string key = "messages.Names.10";
      string message = IlrMessages.Format(key, method);
      AddError(message);
    }
  }
/// <summary>
/// Field check: visibility first, then the declaring class. In native mode, a public dynamic field
/// needs a reader unless it is write-only and a writer unless it is read-only. A non-public field
/// reports only the visibility error.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectField field)  {
    if (!field.IsPublic()) {
      string key = "messages.Names.22";
      string message = IlrMessages.Format(key, field);
      AddError(message);
    }
    CheckPublic(field.GetDeclaringReflectClass());
    if (IsOnlyChecking()) {
      return;
    }
    // Both accessor checks can fire for the same field, for example a dynamic field that is
    // neither read-only nor write-only and has no reader and no writer gives two errors.
    if (field.IsDynamic() && field.IsPublic()) {
      if (!field.IsWriteonly()) {
        if (field.GetReader() == null) {
          string key = "messages.Names.11";
          string message = IlrMessages.Format(key, field);
          AddError(message);
        }
      }
      if (!field.IsReadonly()) {
        if (field.GetWriter() == null) {
          string key = "messages.Names.12";
          string message = IlrMessages.Format(key, field);
          AddError(message);
        }
      }
    }
  }
/// <summary>
/// Property check keyed by display name. The &amp;&amp; order matters: GetReadMethod is only called
/// when the property is not write-only, and GetWriteMethod only when it is not read-only. Reversing
/// the conditions would query an accessor the property does not have.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectComponentProperty prop)  {
    if (!prop.IsPublic()) {
      string key = "messages.Property.2";
      object[] param = new object[] { prop.GetDisplayName() };
      string message = IlrMessages.Format(key, param);
      AddError(message);
    }
    CheckPublic(prop.GetDeclaringReflectClass());
    if (!IsOnlyChecking() && prop.IsPublic()) {
      if (!prop.IsWriteonly() &&
          prop.GetReadMethod().IsDynamic() &&
          prop.GetReaderInvoker() == null) {
        string key = "messages.Property.3";
        object[] param = new object[] { prop.GetDisplayName() };
        string message = IlrMessages.Format(key, param);
        AddError(message);
      }
      if (!prop.IsReadonly() &&
          prop.GetWriteMethod().IsDynamic() &&
          prop.GetWriterInvoker() == null) {
        string key = "messages.Property.4";
        object[] param = new object[] { prop.GetDisplayName() };
        string message = IlrMessages.Format(key, param);
        AddError(message);
      }
    }
  }
/// <summary>
/// Mirrors the property check for indexed properties, using the Indexer message keys instead.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void CheckPublic(IlrReflectIndexedComponentProperty index)  {
    if (!index.IsPublic()) {
      string key = "messages.Indexer.2";
      object[] param = new object[] { index.GetDisplayName() };
      string message = IlrMessages.Format(key, param);
      AddError(message);
    }
    CheckPublic(index.GetDeclaringReflectClass());
    if (!IsOnlyChecking() && index.IsPublic()) {
      if (!index.IsWriteonly() &&
          index.GetReadMethod().IsDynamic() &&
          index.GetReaderInvoker() == null) {
        string key = "messages.Indexer.3";
        object[] param = new object[] { index.GetDisplayName() };
        string message = IlrMessages.Format(key, param);
        AddError(message);
      }
      if (!index.IsReadonly() &&
          index.GetWriteMethod().IsDynamic() &&
          index.GetWriterInvoker() == null) {
        string key = "messages.Indexer.4";
        object[] param = new object[] { index.GetDisplayName() };
        string message = IlrMessages.Format(key, param);
        AddError(message);
      }
    }
  }
/// <summary>
/// True for any reflect kind other than NATIVE. In that case the CheckPublic overloads stop after
/// the visibility checks and skip the accessor checks.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private bool IsOnlyChecking()  {
    return !(reflect.GetKind() == IlrObjectModel_Constants.Kind.NATIVE);
  }
/// <summary>
/// Each hasher factory is handed to CreateHasher together with one shared list that collects error
/// messages. An empty list means the hasher is added to the ruleset; otherwise every message
/// becomes an error and that hasher is dropped. For example, with three hashers where the second
/// yields two messages, the ruleset gets the first and third hashers and two errors are added.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreRulesetHashers(IlrRulesetFactory factory)  {
    IList hashers = factory.GetHashers();
    int n = hashers.Count;
    IlrRtHasherFactory hasherFactory = new IlrRtHasherFactory();
    ArrayList possibleRules = new ArrayList();
    for (int i = 0; i < n; i++) {
      IlrHasher hasherfactory = (IlrHasher)hashers[i];
      IlrRtHasher hasher = hasherFactory.CreateHasher(hasherfactory,
                                               this,
                                               possibleRules);
      int size = possibleRules.Count;
      if (size == 0) {
        ruleset.AddHasher(hasher);
      } else {
        for (int j = 0; j < size; j++) {
          AddError((string)possibleRules[j]);
        }
      }
      // Clearing the list and resetting variables per hasher keeps messages and variables from one
      // hasher out of the next.
      ResetVariables();
      possibleRules.Clear();
    }
  }
/// <summary>
/// The class list and the instance list are read in parallel by index j: instanceList holds the
/// class, and list holds either one IlrValue or an IList of values. A single value is checked
/// against the collection class and stored with SetInstance. Each value in a list is checked
/// against the class itself and gathered into one instances list.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreRulesetClassList(IlrRulesetFactory factory)  {
    IList list = factory.GetClassList();
    IList instanceList = factory.GetInstanceList();
    int size = list.Count;
    // The collection class is mapped once, before the loop, and reused for every single-value
    // entry.
    IlrReflectClass collClass = Map(reflect.CollectionClass());
    for (int j = 0; j < size; j++) {
      IList instances = null;
      IlrReflectClass clazz = (IlrReflectClass)instanceList[j];
      object cl = list[j];
      if (cl is IlrValue) {
        IlrValue valueFactory = (IlrValue)cl;
        IlrRtValue value_ren = MakeValue(valueFactory);
        // On a type mismatch the error names the value type, the class and the expected type,
        // which is the collection class here. The value is still stored afterwards.
        if (!collClass.IsApplicable(value_ren.
                                       type)) {
          string key = "messages.Instances.0";
          object[] param = new object[] { value_ren.type.
                                                   GetFullyQualifiedName(),
                                          clazz.
                                           GetFullyQualifiedName(),
                                          collClass.
                                           GetFullyQualifiedName() };
          string message = IlrMessages.Format(key, param);
          AddError(message);
        }
        ruleset.SetInstance(clazz, value_ren);
        continue;
      } else {
        IList values = (IList)cl;
        int n = values.Count;
        for (int i = 0; i < n; i++) {
          IlrValue valueFactory = (IlrValue)values[i];
          IlrRtValue value_ren = MakeValue(valueFactory);
          if (!clazz.IsApplicable(value_ren.
                                       type)) {
            string key = "messages.Instances.0";
            object[] param = new object[] { value_ren.type.
                                                     GetFullyQualifiedName(),
                                            clazz.
                                             GetFullyQualifiedName(),
                                            clazz.
                                             GetFullyQualifiedName() };
            string message = IlrMessages.Format(key, param);
            AddError(message);
          }
          // The instances list is created and registered on the first value only, so a class whose
          // value list is empty gets no SetInstances call.
          if (instances == null) {
            instances = new ArrayList();
            ruleset.SetInstances(clazz, instances);
          }
          instances.Add(value_ren);
        }
      }
    }
  }
/// <summary>
/// Builds a group overriding graph from the factory's relations. Each relation names a parent group
/// and child groups. An unknown name adds warning messages.Group.0 and a new empty group is put
/// into result. The graph is assigned to result only after the loop completes; with no overriding
/// factory nothing changes.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void ExploreRuleOverridingGraph(
    IlrRulesetFactory factory)
  {
    IlrRuleOverridingFactory overridingFactory = factory.
                                                        GetRuleOverriding();
    if (overridingFactory == null) {
      return;
    }
    IlrRuleOverridingGraph ruleOverridingGraph =
      new IlrRuleOverridingGraph();
    IList relations = overridingFactory.GetRelations();
    int n = relations.Count;
    for (int i = 0; i < n; i++) {
      IlrRuleOverridingFactory.OverridingRelation relation_ren =
        (IlrRuleOverridingFactory.OverridingRelation)relations[i];
      string parentName = relation_ren.GetName();
      IlrGroup parent = GetGroup(parentName);
      if (parent == null) {
        string message = IlrMessages.Format("messages.Group.0",
                                            new object[] { parentName });
        AddWarning(message);
        parent = new IlrGroup(parentName);
        result.PutGroup(parent);
      }
      ArrayList children = FindGroups(relation_ren.GetChildren());
      if (children == null) {
        return;
      }
      ruleOverridingGraph.CreateRelation(parent, children);
    }
    result.ruleOverridingGraph = ruleOverridingGraph;
  }
/// <summary>
/// Resolves child names in order to groups, applying the same warn-and-create rule as for parents,
/// and returns them in that order.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private ArrayList FindGroups(ArrayList childrenNames)  {
    ArrayList children = new ArrayList();
    int n = childrenNames.Count;
    for (int i = 0; i < n; i++) {
      string name = (string)childrenNames[i];
      IlrGroup group = GetGroup(name);
      if (group == null) {
        string message = IlrMessages.Format("messages.Group.0",
                                            new object[] { name });
        AddWarning(message);
        group = new IlrGroup(name);
        result.PutGroup(group);
      }
      children.Add(group);
    }
    return children;
  }
/// <summary>
/// Looks in the ruleset's groups first, then in result.groups, and returns null when neither has
/// the name.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrGroup GetGroup(string name)  {
    IlrGroup group = ruleset.GetGroup(name);
    if (group == null &&
        result.groups != null)
    {
      group = result.groups != null?(IlrGroup)ILOG.J2CsMapping.Collections.Collections.Get(result.groups, name):null;
    }
    return group;
  }
/// <summary>
/// Does nothing when no new overriding graph was built. With an existing ruleset graph, the new
/// relations are checked for cycles together with it; otherwise only the new graph is checked. A
/// non-empty result is printed as a path in a single messages.Group.10 error.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void DetectCyclesIxbeLixOverridingGraph()  {
    if (result.ruleOverridingGraph == null) {
      return;
    }
    IList list;
    if (ruleset.ruleOverridingGraph == null) {
      list = result.ruleOverridingGraph.DetectCycles();
    } else {
      list = ruleset.ruleOverridingGraph.
              DetectCycles(result.ruleOverridingGraph);
    }
    if (list.Count > 0) {
      string str = IlrRuleOverridingGraph.PathToString((ArrayList)list);
      string message = IlrMessages.Format("messages.Group.10",
                                          new object[] { str });
      AddError(message);
    }
  }
/// <summary>
/// Parameter and return bindings are both declared in ruleset scope, which is why the package name
/// is null.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreRulesetParametersDeclaration(IlrRulesetFactory factory)  {
    IList stats = factory.GetParameterBindingStatements();
    ExploreVariablesDeclaration(stats, null);
    stats = factory.GetReturnBindingStatements();
    ExploreVariablesDeclaration(stats, null);
  }
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExplorePackageVariablesDeclaration(
    IlrPackageFactory factory,
    string pkgName)
  {
    IList stats = factory.GetVariableBindingStatements();
    ExploreVariablesDeclaration(stats, pkgName);
  }
/// <summary>
/// Declaration pass. Each bind statement looks up an existing binding, from the current package or
/// else from the ruleset parameters. An existing binding must match the statement's type and
/// modifier; on a mismatch LookAtCompatibility reports it and the statement is skipped. Otherwise a
/// new binding is made with the statement's type and modifier. The binding is then registered in
/// the matching stack and binding map.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreVariablesDeclaration(IList stats, string pkgName)  {
    int n = stats.Count;
    // When the package name is not found in the ruleset, current stays null and the lookup falls
    // back to the ruleset parameters, while a new binding still gets pkgName.
    IlrPackage current = (pkgName != null) ? ruleset.GetPackage(pkgName):null;
    for (int i = 0; i < n; i++) {
      IlrBindStatement stat = (IlrBindStatement)stats[i];
      string varname = stat.GetName();
      int modifier = stat.GetModifier();
      IlrVariableBinding varb;
      if (current != null) {
        varb = current.GetVariableBinding(varname);
      } else {
        varb = ruleset.GetRulesetParameter(varname);
      }
      bool ok;
      if (varb != null) {
        ok = LookAtCompatibility(varb, stat);
        if (!ok) {
          continue;
        }
        }
      else
      {
        IlrReflectClass cl = stat.GetType();
        if (pkgName != null) {
          varb = new IlrVariableBinding(varname, cl, pkgName);
        } else {
          varb = new IlrVariableBinding(varname, cl);
        }
        varb.modifier = modifier;
      }
      // Package bindings are keyed by shortName, ruleset bindings by the statement name.
      if (pkgName != null) {
        ILOG.J2CsMapping.Collections.Collections.Put((IDictionary)packageVariableStack, varb.shortName, varb);
        ILOG.J2CsMapping.Collections.Collections.Put(packageBindings, varb.shortName, varb);
      } else {
        rulesetVariableStack.AddObject(varname, varb);
        ILOG.J2CsMapping.Collections.Collections.Put(rulesetBindings, varname, varb);
      }
      ResetVariables();
    }
  }
/// <summary>
/// Definition pass. The stack is reset first, so declaration-pass entries are pushed again one by
/// one as each definition is explored.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreRulesetParametersDefinition(IlrRulesetFactory factory)  {
    rulesetVariableStack.Reset();
    IList stats = factory.GetParameterBindingStatements();
    ExploreVariablesDefinition(stats, null);
    stats = factory.GetReturnBindingStatements();
    ExploreVariablesDefinition(stats, null);
  }
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExplorePackageVariablesDefinition(IlrPackageFactory factory,
                                         IlrPackage pkg) {
    packageVariableStack.Clear();
    IList stats = factory.GetVariableBindingStatements();
    ExploreVariablesDefinition(stats, pkg);
  }
/// <summary>
/// Only statements whose binding was recorded in the declaration pass are explored.
/// exploringRulesetVariable is set while the initializer statement is explored. For a variable with
/// no earlier definition, each binding in rulesetBindingDependents gets varb as a dependent and the
/// list is cleared. The variable is pushed onto the stack only after its own initializer has been
/// explored.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ExploreVariablesDefinition(IList stats, IlrPackage pkg)  {
    IlrBindStatement stat;
    string varname;
    int n = stats.Count;
    IlrRhsBind act = null;
    IlrRhsBind previous = null;
    IlrPackage current = (pkg != null) ? ruleset.GetPackage(pkg.GetName()):null;
    for (int i = 0; i < n; i++) {
      stat = (IlrBindStatement)stats[i];
      varname = stat.GetName();
      IlrVariableBinding varb;
      if (pkg != null) {
        varb = (IlrVariableBinding)ILOG.J2CsMapping.Collections.Collections.Get(packageBindings, varname);
      } else {
        varb = (IlrVariableBinding)ILOG.J2CsMapping.Collections.Collections.Get(rulesetBindings, varname);
      }
      if (varb != null) {
        exploringRulesetVariable = true;
        act = (IlrRhsBind)ExploreStatement(stat);
        // A null action returns from the whole method, so later statements in the list are not
        // explored.
        if (act == null) {
          return;
        }
        if (current != null) {
          previous = current.GetBindingForVariable(varname);
        } else {
          previous = ruleset.GetBindingForVariable(varname);
        }
        if (previous == null) {
          int size = rulesetBindingDependents.Count;
          if (size > 0) {
            for (int j = 0; j < size; j++) {
              IlrVariableBinding vb = (IlrVariableBinding)
                                    rulesetBindingDependents[j];
              vb.AddDependent(varb);
            }
          }
          rulesetBindingDependents.Clear();
        }
        exploringRulesetVariable = false;
        if (pkg != null) {
          ILOG.J2CsMapping.Collections.Collections.Put((IDictionary)packageVariableStack, varb.shortName, varb);
        } else {
          rulesetVariableStack.AddObject(varb.shortName, varb);
        }
        // For a new definition, the declared binding takes the value from the action's temporary
        // binding. The action is then rebound to the declared binding and stored on the package,
        // or in result.variables for ruleset scope.
        if (previous == null) {
          varb.value_ren = act.binding.value_ren;
          act.binding = varb;
          if (pkg != null) {
            pkg.AddRhsVariableBinding(act);
          } else {
            ILOG.J2CsMapping.Collections.Collections.Add((ICollection)result.variables, act);
          }
          ResetVariables();
        }
      }
    }
  }
/// <summary>
/// For every ruleset binding whose modifier has the bit with value 2 set, marks all bindings
/// depending on it, directly or transitively, as inDependent. For example, if a has that bit, b
/// depends on a and c depends on b, then b and c are marked but a is not.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ComputeBindingDependency()  {
    IIterator it = new IteratorAdapter(
      rulesetBindings.GetEnumerator());
    while (it.HasNext()) {
      DictionaryEntry entry = (DictionaryEntry)it.Next();
      IlrVariableBinding varb = (IlrVariableBinding)entry.Value;
      if ((varb.modifier & 2) !=
          0)
      {
        PropageInDependency(varb);
      }
    }
  }
/// <summary>
/// Walks dependentBindings depth-first, recursing into each dependent after setting its flag.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void PropageInDependency(IlrVariableBinding varb)  {
    IList deps = varb.dependentBindings;
    int n = deps.Count;
    for (int i = 0; i < n; i++) {
      IlrVariableBinding dependent = (IlrVariableBinding)deps[i];
      dependent.inDependent = true;
      PropageInDependency(dependent);
    }
  }
/// <summary>
/// Compares the mapped types by reference first; only when they are the same are the modifiers
/// compared, so at most one error is added. For example, an already defined int binding redeclared
/// as string gives messages.Variable.5, while the same type with different modifiers gives
/// messages.Variable.4 showing both modifiers as text.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private bool LookAtCompatibility(IlrVariableBinding alreadyDefined,
                          IlrBindStatement stat) {
    string name = stat.GetName();
    bool error = false;
    string message = null;
    IlrReflectClass rc1 = Map(alreadyDefined.type);
    IlrReflectClass rc2 = Map(stat.GetType());
    if (rc1 != rc2) {
      string key = "messages.Variable.5";
      message = IlrMessages.Format(key,
                                   new Object[] { name,
                                                  rc1.GetFullyQualifiedName(),
                                                  rc2.GetFullyQualifiedName() });
      error = true;
    } else {
      int m1 = alreadyDefined.modifier;
      int m2 = stat.GetModifier();
      if (m1 != m2) {
        string key = "messages.Variable.4";
        message = IlrMessages.Format(key, new Object[] {
                                           name,
                                           IlrRulesetFactory.
                                            ModifierToString(m1),
                                           IlrRulesetFactory.
                                            ModifierToString(m2)});
        error = true;
      }
    }
    if (error) {
      AddError(message);
      return false;
    }
    return true;
  }
/// <summary>
/// A task whose mainflowtask property is true becomes result.mainTaskDeclared. Because that field
/// lives on result, a main task set while handling an earlier package makes the first flagged task
/// here an error too. The error names both tasks and the loop stops, so only the first conflict is
/// reported.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  internal void ComputeMainTask(IlrPackage pkg) {
    IList tasks = pkg.GetTasks();
    int n = tasks.Count;
    for (int i = 0; i < n; i++) {
      TaskBase task = (TaskBase)tasks[i];
      object prop = task.GetProperty("mainflowtask");
      if (prop != null &&
          ((bool)prop))
      {
        if (result.mainTaskDeclared == null) {
          result.mainTaskDeclared = task;
        } else {
          string str = result.mainTaskDeclared.GetShortName() +
                       ", " + task.GetShortName() + ": ";
          string message = IlrMessages.Format("messages.Task.35",
                                              new object[] { str });
          AddError(message);
          break;
        }
      }
    }
  }
/// <summary>
/// Sets the shared taskFactory for each task so MakeTask can read it, then nulls it again. Each
/// task made is added through AddTask, which creates the package's taskset on demand.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void MakeTasksetDeclaration(IlrTasksetFactory factory,
                             IlrPackage pkg) {
    IlrTaskset taskset = new IlrTaskset(pkg);
    IlrTaskFactory[] tasks = factory.GetTasks();
    int n = tasks.Length;
    for (int i = 0; i < n; i++) {
      taskFactory = tasks[i];
      TaskBase task = MakeTask();
      if (task != null) {
        AddTask(pkg, task);
      }
      taskFactory = null;
    }
  }
/// <summary>
/// Explores every task first, then every flow, adding each built flow to the package taskset.
/// LinkFlows runs only after all flows exist, then the main task is chosen. The rtflowtasks and
/// rtflows maps are cleared at the end so the next taskset starts with empty maps.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void MakeTasksetDefinition(IlrTasksetFactory factory,
                            IlrPackage pkg) {
    IlrTaskFactory[] tasks = factory.GetTasks();
    int n = tasks.Length;
    int i;
    for (i = 0; i < n; i++) {
      taskFactory = tasks[i];
      ExploreTask();
      taskFactory = null;
    }
    IlrFlowFactory[] flows = factory.GetFlows();
    n = flows.Length;
    for (i = 0; i < n; i++) {
      IlrFlowFactory flowfactory = flows[i];
      IlrFlow flow = ExploreFlow(flowfactory);
      if (flow != null) {
        AddFlow(pkg, flow);
      }
    }
    LinkFlows();
    ComputeMainTask(pkg);
    rtflowtasks.Clear();
    rtflows.Clear();
  }
/// <summary>
/// Creates the package taskset lazily, so the first added task or flow is what creates it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void AddTask(IlrPackage pkg, TaskBase task) {
    IlrTaskset taskset = pkg.GetTaskset();
    if (taskset == null) {
      taskset = pkg.CreateTaskset();
    }
    taskset.AddTask(task);
  }
[EditorBrowsable(EditorBrowsableState.Never)]
  private void AddFlow(IlrPackage pkg, IlrFlow flow) {
    IlrTaskset taskset = pkg.GetTaskset();
    if (taskset == null) {
      taskset = pkg.CreateTaskset();
    }
    taskset.AddFlow(flow);
  }
/// <summary>
/// An existing task with the same name must be interchangeable with the factory, or
/// messages.Task.36 is added and null is returned. In every other case a new task is built: a rule
/// task that keeps the no-body flag, a function task, or by default a flow task. The new task is
/// recorded in rttasks under its factory.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private TaskBase MakeTask()  {
    if (taskFactory == null) {
      return null;
    }
    TaskBase task = ruleset.GetTask(taskFactory.GetName());
    if (task != null) {
      if (!task.IsInterchangeableWith(taskFactory)) {
        string message = IlrMessages.Format("messages.Task.36",
                                            new object[] { taskFactory.
                                                            GetName() });
        AddError(message);
        return null;
      }
    }
    if (taskFactory is IlrRuleTaskFactory) {
      IlrRuleTaskFactory ruleTaskFactory = (IlrRuleTaskFactory) taskFactory;
      IlrRuleTask ruleTask = new IlrRuleTask(ruleset.GetReflectContextClass(),
                                             currentPackage, 
                                             taskFactory.GetShortName());
      ruleTask.noBodyDefined = ruleTaskFactory.HasNoBodyDefined();
      task = ruleTask;
    } else if (taskFactory is IlrFunctionTaskFactory) {
      task = new IlrFunctionTask(ruleset.GetReflectContextClass(), 
                                 currentPackage, 
                                 taskFactory.GetShortName());
    } else {
      task = new IlrFlowTask(ruleset.GetReflectContextClass(), currentPackage,
                             taskFactory.GetShortName());
    }
    ILOG.J2CsMapping.Collections.Collections.Put(rttasks, taskFactory, task);
    return task;
  }
/// <summary>
/// Hands control to the current task factory, which explores itself by calling back into this
/// parser.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private void ExploreTask()  {
    if (taskFactory != null) {
      taskFactory.ExploreTask(this);
    }
  }
/// <summary>
/// Handles only an undotted name, in a non-default package, when package declarations are not
/// allowed. It looks in result's default package first, then in the ruleset's default package, and
/// a found rule is imported and appended to possibleRules. It returns true whenever those
/// conditions hold, found or not. For example, "r1" in package p returns true; "p.r1" returns
/// false.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private bool ImportRule(string name, IList possibleRules)  {
    RuleBase rule;
    int dotindex = name.IndexOf('.');
    if (!allowPackageDeclaration &&
        dotindex == -1 &&
        !currentPackage.IsDefaultPackage())
    {
      IlrPackage df = result.defaultPackage;
      rule = df.GetRule(name);
      if (rule != null) {
        currentPackage.AddImportedRule(rule);
        possibleRules.Add(rule);
        }
      else
      {
        df = ruleset.defaultPackage;
        rule = df.GetRule(name);
        if (rule != null) {
          currentPackage.AddImportedRule(rule);
          possibleRules.Add(rule);
        }
      }
      return true;
    }
    return false;
  }
} // end of class IlrFactoryParser
} // end of namespace ILOG.CoreRuleEngine.Engine

#pragma warning restore
