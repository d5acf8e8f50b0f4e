/*
 * Builds parts of a rule model: a class condition that can bind the matched object to a variable,
 * the split and fork nodes of a task flow graph, values for static fields and static method calls
 * resolved through an IlrReflect model, and a task factory that wraps another task element. Split
 * nodes collect their branches through SetNextNode. Close then creates the matching join node and
 * links every dangling branch end to it. PropagateScopeNode later walks the graph to record each
 * node's enclosing split node, and GetForkNode climbs those links. The static field and method
 * values look up their member when constructed; a member that exists but is not static is dropped,
 * which leaves the reference null.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSimpleCondition : IlrClassCondition
    {
        /// <summary>
        /// Variable created by BindObject; it stays null until BindObject is called and is replaced
        /// on each later call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrVariable binding;


        /// <summary>
        /// Parameterless constructor that skips Init, so the class is left unset here for internal
        /// code to fill in afterwards.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSimpleCondition()
        {
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSimpleCondition(IlrReflectClass clazz)
        {
            Init(clazz);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSimpleCondition(ILOG.CoreRuleEngine.Bom.IlrClass clazz)
        {
            // The owning object model of the Bom class is cast to IlrReflect, so a class from any
            // other kind of model fails with InvalidCastException before Init runs.
            Init(((IlrReflect)clazz.GetObjectModel()).MapClass(clazz));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSimpleCondition(IlrReflect reflect, System.Type clazz)
        {
            Init(reflect.MapClass(clazz));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSimpleCondition(IlrReflect reflect, string className)
        {
            // FindClassByName may return null for an unknown name, and that result is passed to
            // Init unchecked.
            Init(reflect.FindClassByName(className));
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetEventCondition(bool eventCondition)
        {
            // Sets the inherited isEventCondition flag directly, with no other check or side
            // effect.
            this.isEventCondition = eventCondition;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable BindObject(string name)
        {
            // Wraps the inherited objectValue under the given name, so rule code can refer to the
            // matched object; a second call replaces the earlier variable rather than adding one.
            this.binding = new IlrVariable(name, objectValue);
            return binding;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable GetObjectBinding()
        {
            // Returns null if BindObject has never been called.
            return binding;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreCondition(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreCondition(this);
        }
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrSplitNodeStatement : IlrControlNodeStatement
    {
        /// <summary>
        /// Branches in the order they were added through SetNextNode; the initial capacity of 5
        /// only presizes the list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList outputNodes;

        /// <summary>
        /// Copied into the join node built by CreateJoinNode; the fork subclass sets it to 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int kind;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTaskJoinNodeStatement joinNode;


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSplitNodeStatement(string name)
            : base(name)
        {
            outputNodes = new System.Collections.ArrayList(5);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSplitNodeStatement(string name, IlrFlowNodeStatement previousNode)
            : base(name, previousNode)
        {
            outputNodes = new System.Collections.ArrayList(5);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsSplitNode()
        {
            return true;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTaskJoinNodeStatement GetJoinNode()
        {
            return joinNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetJoinNode(IlrTaskJoinNodeStatement joinNode_0)
        {
            // Links both directions, but an existing back-link on the join node is kept, so a join
            // already tied to another split is not redirected.
            this.joinNode = joinNode_0;
            if (joinNode_0.splitNode == null)
            {
                joinNode_0.SetSplitNode(this);
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetNextNode(IlrFlowNodeStatement node)
        {
            // Appends instead of replacing, so each call adds one more branch; calling it twice
            // with the same node records that node twice.
            outputNodes.Add(node);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrFlowNodeStatement[] GetOutputNodes()
        {
            // Returns a fresh array on each call, so changes to the returned array do not touch
            // outputNodes. For example, two added branches give a two-element array in insertion
            // order, and no branches give an empty array rather than null.
            IlrFlowNodeStatement[] nodes;
            int count = outputNodes.Count;
            if (count > 0)
            {
                nodes = new IlrFlowNodeStatement[count];
                outputNodes.CopyTo(nodes);
            }
            else
            {
                nodes = new IlrFlowNodeStatement[0];
            }
            return nodes;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrTaskForkNodeStatement GetForkNode()
        {
            IlrTaskForkNodeStatement forkNode = null;
            // The search starts at this node's scope, not at the node itself, so a fork node finds
            // the fork that encloses it, not itself. It returns null when no split up the chain is
            // a fork.
            for (IlrSplitNodeStatement scope1 = scope; scope1 != null; scope1 = scope1.scope)
            {
                if (scope1.IsForkNode())
                {
                    forkNode = (IlrTaskForkNodeStatement)scope1;
                    break;
                }
            }
            return forkNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsForkNode()
        {
            // Recognised purely by runtime type, so any IlrTaskForkNodeStatement counts as a fork.
            return this is IlrTaskForkNodeStatement;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void PropagateScopeNode(IlrFlowFactory flow)
        {
            // The visited set in flow keeps a split that is reached along several paths from being
            // processed again.
            if (flow.HasBeenVisited(this))
            {
                return;
            }
            // Each branch is walked through the two-argument overload below, which stamps this
            // split as the scope of every node up to the join node.
            IlrFlowNodeStatement[] nodes = GetOutputNodes();
            for (int i = 0; i < nodes.Length; i++)
            {
                PropagateScopeNode(nodes[i], flow);
            }
            // The split is recorded only after its branches are walked, and the walk then moves on
            // past the join node so the nodes after the merge get their own scope.
            flow.RecordVisitedNode(this);
            joinNode.PropagateScopeNode(flow);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ExploreGotoNodes(IlrFlowFactory flow)
        {
            // Same shape as PropagateScopeNode: visit each branch once, mark this split, then
            // continue after the join node.
            if (flow.HasBeenVisited(this))
            {
                return;
            }
            foreach (IlrFlowNodeStatement node in GetOutputNodes())
            {
                node.ExploreGotoNodes(flow);
            }
            flow.RecordVisitedNode(this);
            joinNode.ExploreGotoNodes(flow);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PropagateScopeNode(IlrFlowNodeStatement node, IlrFlowFactory flow)
        {
            // Reaching this split's own join node ends the walk along this path. The join is
            // marked visited only the first time, so later branches that arrive there stop in the
            // same way.
            if (node == joinNode)
            {
                if (!flow.HasBeenVisited(joinNode))
                {
                    flow.RecordVisitedNode(node);
                }
                return;
            }
            // Every node between the split and its join gets this split as its scope; GetForkNode
            // later follows these links upward.
            node.scope = this;
            if (node.IsSplitNode())
            {
                // A nested split handles its own inner branches, and the walk then resumes from
                // that split's join node. This way nodes inside the nested block keep the nested
                // split as scope, while nodes after its join get this split. For example, with S →
                // T → (inner nodes) → TJ → SJ, T and TJ get scope S, and the inner nodes get scope
                // T.
                node.PropagateScopeNode(flow);
                PropagateScopeNode(((IlrSplitNodeStatement)node).joinNode, flow);
            }
            else
            {
                // A plain node is marked visited and the walk goes on through all of its outputs
                // until each path reaches the join node.
                flow.RecordVisitedNode(node);
                IlrFlowNodeStatement[] nodes = node.GetOutputNodes();
                for (int i = 0; i < nodes.Length; i++)
                {
                    PropagateScopeNode(nodes[i], flow);
                }
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrFlowNodeStatement Close()
        {
            // Close ends the split block. It creates a join node of this split's kind, links it
            // both ways, then follows every branch to its end. Callers continue building the flow
            // from the returned join node.
            IlrTaskJoinNodeStatement joinNode = CreateJoinNode();
            SetJoinNode(joinNode);
            IlrFlowNodeStatement[] nodes = GetOutputNodes();
            for (int i = 0; i < nodes.Length; i++)
            {
                Close(nodes[i]);
            }
            // An if node with only one branch gets the join node as its false branch. For example,
            // an if whose only branch is A → B ends with B linked to the join and the false path
            // going straight to the join.
            if ((this is IlrTaskIfNodeStatement) && nodes.Length == 1)
            {
                ((IlrTaskIfNodeStatement)this).SetFalseNode(joinNode);
            }
            return joinNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void Close(IlrFlowNodeStatement node)
        {
            // A nested split is skipped over by continuing from its join node, so only the end of
            // the nested block, not its inner branches, is linked to this split's join.
            if (node.IsSplitNode())
            {
                Close(((IlrSplitNodeStatement)node).joinNode);
                return;
            }
            IlrFlowNodeStatement[] nodes = node.GetOutputNodes();
            // A node with no outputs is the end of a branch and is linked to this split's join
            // node. For example, branches A → B and C give B → join and C → join, while A is left
            // as it is.
            if (nodes.Length == 0)
            {
                node.SetNextNode(joinNode);
            }
            else
            {
                // Nodes that already have outputs are followed down each path until an open end is
                // found.
                for (int i = 0; i < nodes.Length; i++)
                {
                    Close(nodes[i]);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrTaskJoinNodeStatement CreateJoinNode()
        {
            // Uses the current kind value, so a subclass must set kind before Close is called.
            return new IlrTaskJoinNodeStatement(kind);
        }
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrStaticFieldValue : IlrValue, IlrAssignable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue obj0;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectField field;


        /// <summary>
        /// Passes a null model to the base; Init must be called afterwards to set reflect and the
        /// field.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrStaticFieldValue()
            : base(null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Init(IlrReflectClass clazz, string fieldName)
        {
            // reflect is set before the field lookup so that this value belongs to the same model
            // as the class.
            this.reflect = clazz.GetReflect();
            InitField(clazz, fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitField(IlrReflectClass clazz, string fieldName)
        {
            this.field = clazz.GetField(fieldName);
            // An instance field found under this name is discarded, so a non-static match leaves
            // field null instead of pointing at an instance member.
            if ((this.field != null) && !this.field.IsStatic())
            {
                this.field = null;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(IlrReflect reflect, System.Type clazz, string fieldName)
            : base(reflect)
        {
            InitField(reflect.MapClass(clazz), fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(ILOG.CoreRuleEngine.Bom.IlrClass clazz, string fieldName)
            : base((IlrReflect)clazz.GetObjectModel())
        {
            InitField(reflect.MapClass(clazz), fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(IlrReflect reflect, string className, string fieldName)
            : base(reflect)
        {
            IlrReflectClass clazz = reflect.FindClassByName(className);
            // When the class name is unknown, no lookup happens and field stays null.
            if (clazz != null)
            {
                InitField(clazz, fieldName);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(IlrReflect reflect, System.Reflection.FieldInfo field)
            : base(reflect)
        {
            // These mapping constructors take the field as given, without the static check that
            // InitField applies.
            this.field = reflect.MapField(field);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(ILOG.CoreRuleEngine.Bom.IlrAttribute field)
            : base((IlrReflect)field.GetObjectModel())
        {
            this.field = reflect.MapField(field);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(IlrReflectClass clazz, string fieldName)
            : base(clazz.GetReflect())
        {
            InitField(clazz, fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticFieldValue(IlrReflectField field)
            : base(field.GetReflect())
        {
            // The field is stored as given, without checking that it is static.
            this.field = field;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsFinal()
        {
            return field.IsFinal();
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsAssignableFrom(IlrValue value_ren)
        {
            // Delegates to the inherited IsAssignable check, with this field as the target.
            return IsAssignable(value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectField GetReflectField()
        {
            return field;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Reflection.FieldInfo GetField()
        {
            // Goes through the resolved field to the underlying System.Reflection.FieldInfo.
            return field.GetNativeField();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrAttribute GetXOMField()
        {
            return field.GetXOMField();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetName()
        {
            return field.GetName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetClassName()
        {
            // Names the class that declares the field, which may differ from the class the lookup
            // started from.
            return field.GetDeclaringReflectClass().GetClassName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetShortClassName()
        {
            return field.GetDeclaringReflectClass().GetShortClassName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            // The value's type is the declared type of the field.
            return field.GetReflectType();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetObject()
        {
            return this.obj0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetObject(IlrValue obj0)
        {
            this.obj0 = obj0;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object ExploreAssignable(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreAssignable(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment Assign(IlrValue value_ren)
        {
            // Each of these builders creates an IlrAssignment with this field as target and the
            // given value as source. The only difference between them is the number passed as the
            // first argument: 1 here, and 100 to 104 in the methods below.
            int operator1_ = 1;
            return new IlrAssignment(operator1_, this, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment AddAssign(IlrValue value_ren)
        {
            int operator1_ = 100;
            return new IlrAssignment(operator1_, this, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment SubtractAssign(IlrValue value_ren)
        {
            int operator1_ = 101;
            return new IlrAssignment(operator1_, this, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment MultiplyAssign(IlrValue value_ren)
        {
            int operator1_ = 102;
            return new IlrAssignment(operator1_, this, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment DivideAssign(IlrValue value_ren)
        {
            int operator1_ = 103;
            return new IlrAssignment(operator1_, this, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrAssignment RemainderAssign(IlrValue value_ren)
        {
            int operator1_ = 104;
            return new IlrAssignment(operator1_, this, value_ren);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Falls back to the base description when no field was resolved, so printing an
            // unresolved value does not dereference null.
            if (this.field != null)
            {
                return this.field.GetDisplayName() + " value";
            }
            else
            {
                return base.ToString();
            }
        }
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrStaticMethodInvocation : IlrNaryValue, IlrStatement, IlrSourceElement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue obj0;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectMethod method;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool nonStaticMethod;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass[] genericArgs;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool useVarArgs;


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void WriteObject(ILOG.J2CsMapping.IO.IlObjectOutputStream stream)
        {
            // The resolved method is written as its declaring class and name, not as the method
            // object itself, so WriteObject needs a resolved method.
            stream.DefaultWriteObject();
            stream.WriteObject(this.method.GetDeclaringReflectClass());
            stream.WriteObject(GetName());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ReadObject(ILOG.J2CsMapping.IO.IlObjectInputStream stream)
        {
            // Default fields, including the arguments and generic arguments, are restored first,
            // because InitMethod reads the argument types to pick the overload again from the
            // saved class and name.
            stream.DefaultReadObject();
            IlrReflectClass type = (IlrReflectClass)stream.ReadObject();
            string name = (string)stream.ReadObject();
            InitMethod(type, name);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void InitMethod(IlrReflectClass type, string name)
        {
            // Cleared at the start so that an earlier non-static result does not carry over into a
            // new lookup.
            this.nonStaticMethod = false;
            if (type == null)
            {
                // With no class to search, the method is cleared and nothing else changes.
                this.method = null;
                return;
            }
            // Overloads are matched against the reflected types of the current argument values.
            IlrReflectClass[] types = GetReflectArgumentTypes();
            // This local shadows the field and is copied into it only when a static method is
            // finally kept; otherwise the field keeps its earlier value.
            bool useVarArgs = false;
            if (this.genericArgs == null)
            {
                // The regular match comes first. On Java with autoboxing on, an autoboxing match
                // then replaces its result, even when the regular match succeeded.
                this.method = type.GetMethod(name, types, IlrReflectArgument.MatchKind.REGULAR);
                if ((reflect.GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA) && reflect.IsAutoboxing())
                {
                    this.method = type.GetMethod(name, types, IlrReflectArgument.MatchKind.AUTOBOXING);
                    if (this.method != null)
                    {
                        // The argument types of the autoboxing match are passed to AdaptArguments
                        // for the current argument values.
                        AdaptArguments(this.method.GetArgumentTypes());
                    }
                }
                if (this.method == null)
                {
                    // Varargs matching is the last resort and runs only when the earlier matches
                    // failed. The flag is set as soon as it is tried, but it only matters if a
                    // method is kept.
                    this.method = type.GetMethod(name, types, IlrReflectArgument.MatchKind.VARARGS);
                    useVarArgs = true;
                }
            }
            else
            {
                this.method = type.GetMethod(name, types, this.genericArgs, IlrReflectArgument.MatchKind.REGULAR);
                // In the generic branch, autoboxing is tried only when the regular match failed,
                // unlike the non-generic branch above.
                if (this.method == null && (reflect.GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.JAVA) && reflect.IsAutoboxing())
                {
                    this.method = type.GetMethod(name, types, this.genericArgs, IlrReflectArgument.MatchKind.AUTOBOXING);
                    if (this.method != null)
                    {
                        AdaptArguments(this.method.GetArgumentTypes());
                    }
                }
                if (this.method == null)
                {
                    this.method = type.GetMethod(name, types, this.genericArgs, IlrReflectArgument.MatchKind.VARARGS);
                    useVarArgs = true;
                }
            }
            if (this.method != null)
            {
                // A match that is an instance method is rejected: it is recorded in
                // nonStaticMethod and method is cleared, so IsNonStaticMethod reports why
                // resolution failed.
                if (!this.method.IsStatic())
                {
                    this.nonStaticMethod = true;
                    this.method = null;
                    return;
                }
                this.useVarArgs = useVarArgs;
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflect reflect)
            : base(reflect, null)
        {
            // Sets reflect explicitly after a base call that passes no arguments; the method is
            // chosen later through SetMethod.
            this.reflect = reflect;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflect reflect, System.Type clazz, string methodName, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            InitMethod(reflect.MapClass(clazz), methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(ILOG.CoreRuleEngine.Bom.IlrClass clazz, string methodName, IlrValue[] arguments)
            : base((IlrReflect)clazz.GetObjectModel(), arguments)
        {
            InitMethod(reflect.MapClass(clazz), methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(ILOG.CoreRuleEngine.Bom.IlrClass clazz, string methodName, IlrValue[] arguments, IlrReflectClass[] genericArgs)
            : base((IlrReflect)clazz.GetObjectModel(), arguments)
        {
            // Generic arguments must be stored before InitMethod so that the lookup takes the
            // generic branch.
            this.genericArgs = genericArgs;
            InitMethod(reflect.MapClass(clazz), methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflectClass clazz, string methodName, IlrValue[] arguments)
            : base(clazz.GetReflect(), arguments)
        {
            InitMethod(clazz, methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflect reflect, string className, string methodName, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            IlrReflectClass clazz = reflect.FindClassByName(className);
            // An unknown class name leaves method null and does not mark the call as non-static.
            if (clazz != null)
            {
                InitMethod(clazz, methodName);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflectMethod method, IlrValue[] arguments, bool useVarArgs)
            : base(method.GetReflect(), arguments)
        {
            // The method and varargs flag are taken as given, without lookup or static check, and
            // arguments are adapted only when a method is present.
            this.method = method;
            this.useVarArgs = useVarArgs;
            if (this.method != null)
            {
                AdaptArguments(this.method.GetArgumentTypes());
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(IlrReflect reflect, System.Reflection.MethodInfo methodInfo, IlrValue[] arguments)
            : base(reflect, arguments)
        {
            // The mapped MethodInfo is not checked for being static; AdaptArguments runs only when
            // mapping gave a method.
            method = reflect.MapMethod(methodInfo);
            if (method != null)
            {
                AdaptArguments(method.GetArgumentTypes());
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrStaticMethodInvocation(ILOG.CoreRuleEngine.Bom.IlrMethod method, IlrValue[] arguments)
            : base((IlrReflect)method.GetObjectModel(), arguments)
        {
            // The Bom method is cast to IlrReflectMethod, so it must be non-null and of that type,
            // otherwise the cast or the next line throws.
            this.method = (IlrReflectMethod)method;
            AdaptArguments(this.method.GetArgumentTypes());
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            // The call's type is the return type of the resolved method; this needs a resolved
            // method.
            return method.GetReflectReturnType();
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMethod(System.Type clazz, string methodName)
        {
            // Resolves again against the current arguments and genericArgs, replacing the previous
            // method and non-static flag.
            InitMethod(reflect.MapClass(clazz), methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMethod(ILOG.CoreRuleEngine.Bom.IlrClass clazz, string methodName)
        {
            InitMethod(reflect.MapClass(clazz), methodName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectMethod GetReflectMethod()
        {
            return method;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsUsingVarArgs()
        {
            return this.useVarArgs;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Reflection.MethodInfo GetMethod()
        {
            // Goes through the resolved method to the underlying System.Reflection.MethodInfo.
            return method.GetNativeMethod();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrMethod GetXOMMethod()
        {
            return method.GetXOMMethod();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass[] GetGenericArguments()
        {
            return this.genericArgs;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetName()
        {
            return method.GetName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetClassName()
        {
            // Names the class that declares the method, not necessarily the class passed to the
            // constructor.
            return method.GetDeclaringReflectClass().GetClassName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetShortClassName()
        {
            return method.GetDeclaringReflectClass().GetShortClassName();
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object ExploreStatement(IlrFactoryExplorer explorer)
        {
            // As a statement, the call is visited through ExploreStatement; used as a value it
            // goes through ExploreValue instead.
            return explorer.ExploreStatement(this);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetObject()
        {
            return this.obj0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetObject(IlrValue obj0)
        {
            this.obj0 = obj0;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Falls back to the base description when no method was resolved.
            if (this.method != null)
            {
                return this.method.GetDisplayName() + " call";
            }
            else
            {
                return base.ToString();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsNonStaticMethod()
        {
            return nonStaticMethod;
        }
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrTaskElementFactory : IlrTaskFactory
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrTaskElement element;


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTaskElementFactory(IlrReflect reflect, string name, IlrTaskElement elt)
            : base(reflect, (IlrPackageFactory)null, name)
        {
            SetElement(elt);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool HasEmptyBody()
        {
            // A wrapped element that is not a task factory counts as a non-empty body.
            return this.element is IlrTaskFactory && ((IlrTaskFactory)this.element).HasEmptyBody();
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetElement(IlrTaskElement elt)
        {
            // The element is stored even when it is not a task factory. In that case the package
            // and name keep their previous values.
            this.element = elt;
            if (elt is IlrTaskFactory)
            {
                IlrTaskFactory task = (IlrTaskFactory)this.element;
                IlrPackageFactory pkg = task.GetPackage();
                // The package is copied from the wrapped task, and the name is rebuilt from this
                // factory's short name plus that package's name. A null package passes a null
                // package name to ComputeFQName.
                this.SetPackage(pkg);
                string pkgName = pkg == null ? null : pkg.name;
                this.name = ILOG.CoreRuleEngine.Util.IlrPackageUtilities.ComputeFQName(GetShortName(), pkgName);
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Reset()
        {
            // Reset has no effect unless the wrapped element is a task factory.
            if (this.element is IlrTaskFactory)
            {
                ((IlrTaskFactory)this.element).Reset();
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreTask(IlrFactoryExplorer explorer)
        {
            if (this.element is IlrTaskFactory)
            {
                // Exploring forwards to the wrapped task, so the explorer sees that task rather
                // than this wrapper; for any other element it returns null.
                return ((IlrTaskFactory)this.element).ExploreTask(explorer);
            }
            else
            {
                return null;
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void PrintTaskBody(IlrRuleWriter writer)
        {
            if (this.element is IlrTaskFactory)
            {
                ((IlrTaskFactory)this.element).PrintTaskBody(writer);
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsInterchangeableWith(IlrTaskFactory task)
        {
            // Returns false for elements that are not task factories.
            return this.element is IlrTaskFactory && ((IlrTaskFactory)this.element).IsInterchangeableWith(task);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrTaskFactory AsTaskFactory()
        {
            if (this.element is IlrTaskFactory)
            {
                // Unwraps to the inner task factory, or null when the wrapped element is of
                // another kind.
                return (IlrTaskFactory)this.element;
            }
            else
            {
                return null;
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrPackageElement GetPackageElement()
        {
            // Forwarded for every element type, without the task factory check used above; this
            // needs a non-null element.
            return element.GetPackageElement();
        }
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrTaskForkNodeStatement : IlrSplitNodeStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTaskForkNodeStatement(string name)
            : base(name)
        {
            // kind must be set here because CreateJoinNode reads it when Close builds the matching
            // join node.
            kind = 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTaskForkNodeStatement(string name, IlrFlowNodeStatement previousNode)
            : base(name, previousNode)
        {
            kind = 0;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrFactoryExplorer explorer)
        {
            // Visiting passes this fork node to the explorer's statement overload.
            return explorer.ExploreStatement(this);
        }
    }
}
