/*
 * Fans each engine event out to the debugging tools held in one list, in the order they were
 * added, so the engine calls a single debugger while any number of tools listen. A tool's id is
 * its 1-based position in that list. The stepper and controller resources each hold the id of at
 * most one tool in a lock field, where 0 means free. Connecting through a factory checks and sets
 * those locks, and disconnecting clears the owner's lock and moves higher lock ids down so they
 * keep naming the same tool. A cached tool count bounds every loop and is kept in step with the
 * list.
 */
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Engine
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrEventDispatcher : IlrDebugger
    {
        /// <summary>
        /// Engine handed to each tool factory's Create so the new tool is built against it; within
        /// this class it is used for nothing else.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private RuleEngineBase context;
        /// <summary>
        /// Tools in connection order. An entry's index plus one is the id returned by ConnectTool
        /// and accepted by DisconnectTool, so removing an entry renumbers every later tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList connectedTools;
        /// <summary>
        /// Cached count of connectedTools that bounds every loop here. Each method that changes the
        /// list updates it afterwards, either by recounting or by adding or subtracting one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int ntools;
        /// <summary>
        /// Id of the tool holding the controller resource (service bit 2), or 0 when free. A
        /// factory requesting that bit is refused while this is nonzero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int lock_controller;
        /// <summary>
        /// Id of the tool holding the stepper resource (service bit 1), or 0 when free. A factory
        /// requesting that bit is refused while this is nonzero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int lock_stepper;

        /// <summary>
        /// Starts with an empty tool list and both resources free; the engine is kept only to pass
        /// to tool factories.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrEventDispatcher(RuleEngineBase context_0)
        {
            this.context = context_0;
            this.connectedTools = new ArrayList();
            this.ntools = 0;
            this.lock_controller = 0;
            this.lock_stepper = 0;
        }

        /// <summary>
        /// Passes lockLoop to each tool in turn. An exception from one tool ends the loop, so tools
        /// after it do not get the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void DelegateControl(bool lockLoop)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.DelegateControl(lockLoop);
            }
        }

        /// <summary>
        /// Left empty, so a disconnect sent to the dispatcher reaches no tool. Each tool gets its
        /// own NotifyDisconnect from DisconnectTool, InnerDisconnection or DisconnectTools.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDisconnect()
        {
        }

        /// <summary>
        /// Left empty for the same reason; ConnectTool calls the new tool's own NotifyConnect right
        /// after adding it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyConnect()
        {
        }

        /// <summary>
        /// Every Notify method in this class has this shape: return at once when no tool is
        /// connected, otherwise pass the same arguments unchanged to each tool from index 0 to
        /// ntools - 1. Tools therefore see each event in connection order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddRule(RuleBase rule)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAddRule(rule);
            }
        }

        /// <summary>
        /// Forwards rule removal to the tools with the same argument that NotifyAddRule would have
        /// passed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveRule(RuleBase rule)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRemoveRule(rule);
            }
        }

        /// <summary>
        /// Activation and deactivation are forwarded separately; the dispatcher keeps no record of
        /// which rules are active.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyActivateRule(RuleBase rule)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyActivateRule(rule);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDeactivateRule(RuleBase rule)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyDeactivateRule(rule);
            }
        }

        /// <summary>
        /// Declaring and defining a function are separate events, and each is forwarded only when
        /// the engine raises it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDeclareFunction(IlrFunction function)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyDeclareFunction(function);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyDefineFunction(IlrFunction function)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyDefineFunction(function);
            }
        }

        /// <summary>
        /// Has no arguments, so each tool receives only the fact that the event happened.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateReflect()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyUpdateReflect();
            }
        }

        /// <summary>
        /// Working-memory events (assert, logical assert, retract, update) pass the same object
        /// reference to every tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertObject(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssertObject(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertLogical(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssertLogical(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractObject(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRetractObject(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateObject(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyUpdateObject(obj0);
            }
        }

        /// <summary>
        /// Forwarded as one event, with no per-object retract notices sent in its place.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractAll()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRetractAll();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyReset()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyReset();
            }
        }

        /// <summary>
        /// The new instance and the one given as previous are forwarded together as a pair; the
        /// dispatcher reads neither.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddInstance(RuleInstance instance, RuleInstance previous)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAddInstance(instance, previous);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveInstance(RuleInstance instance)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRemoveInstance(instance);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRemoveAllInstances()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRemoveAllInstances();
            }
        }

        /// <summary>
        /// Begin and end of an instance are forwarded independently, and the dispatcher does not
        /// check that they come in matching pairs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginInstance(RuleInstance instance)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyBeginInstance(instance);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndInstance(RuleInstance instance)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyEndInstance(instance);
            }
        }

        /// <summary>
        /// The tuple array is one shared reference. If a tool changes its elements, the tools after
        /// it see the changed values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginSequentialInstance(RuleBase rule, object[] tuple, int priority)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyBeginSequentialInstance(rule, tuple, priority);
            }
        }

        /// <summary>
        /// Closes what NotifyBeginSequentialInstance opened, with the same rule, tuple and priority
        /// arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndSequentialInstance(RuleBase rule, object[] tuple, int priority)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyEndSequentialInstance(rule, tuple, priority);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeforeFireRule()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyBeforeFireRule();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAfterFireRule()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAfterFireRule();
            }
        }

        /// <summary>
        /// Every tool receives the same ArrayList instance, so changes one tool makes to it are
        /// visible to the tools after it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifySetInitialRule(ArrayList initialStatements)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifySetInitialRule(initialStatements);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyNextAction(string actionName, IlrActionKey key)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyNextAction(actionName, key);
            }
        }

        /// <summary>
        /// Instance method calls forward both target and method; static calls, further down,
        /// forward only the method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyMethodCall(object obj0, MethodInfo method)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyMethodCall(obj0, method);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginFunction(IlrFunction function)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyBeginFunction(function);
            }
        }

        /// <summary>
        /// The function's return value goes out with the end event so tools can show the result
        /// alongside the matching begin.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndFunction(IlrFunction function, object returnValue)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyEndFunction(function, returnValue);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyStaticMethodCall(MethodInfo method)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyStaticMethodCall(method);
            }
        }

        /// <summary>
        /// The inActions flag is forwarded as given; the dispatcher does not distinguish
        /// action-side assignments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignVariable(string name, IlrReflectClass type, object value_ren, bool inActions)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssignVariable(name, type, value_ren, inActions);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignRulesetVariable(string name, IlrReflectClass type, object value_ren, bool inActions)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssignRulesetVariable(name, type, value_ren, inActions);
            }
        }

        /// <summary>
        /// The indexes array is one shared reference handed to each tool in turn.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignArrayElement(object array, int[] indexes)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssignArrayElement(array, indexes);
            }
        }

        /// <summary>
        /// Field assignment is reported as a begin and end pair with identical arguments. The end
        /// event below carries the same object, field and new value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignField(object obj0, FieldInfo field, object newvalue)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssignField(obj0, field, newvalue);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndAssignField(object obj0, FieldInfo field, object newvalue)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyEndAssignField(obj0, field, newvalue);
            }
        }

        /// <summary>
        /// Static-field counterpart of NotifyAssignField; there is no target object, only the field
        /// and the new value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssignStaticField(FieldInfo field, object newvalue)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssignStaticField(field, newvalue);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndAssignStaticField(FieldInfo field, object newvalue)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyEndAssignStaticField(field, newvalue);
            }
        }

        /// <summary>
        /// Action events (assert, apply, modify, update, retract) each forward one object reference
        /// to every tool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAssertAction(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAssertAction(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyApplyAction(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyApplyAction(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyModifyAction(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyModifyAction(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyUpdateAction(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyUpdateAction(obj0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRetractAction(object obj0)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRetractAction(obj0);
            }
        }

        /// <summary>
        /// Wraps the tool in an adapter and appends it without checking or setting either resource
        /// lock, so this path works even while both are held. The returned id is the new count.
        /// With two tools connected, the adapter lands at index 2 and gets id 3. ntools is set in
        /// the same expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectTool(IlrTool tool)
        {
            IlrDebuggerAdapter adapter = new IlrDebuggerAdapter(tool);
            this.connectedTools.Add(adapter);
            adapter.NotifyConnect();
            return this.ntools = this.connectedTools.Count;
        }

        /// <summary>
        /// Adds a tool built by the factory, whose GetRequestedServices bitmask asks for the
        /// stepper (bit 1) and/or the controller (bit 2), and returns its id. A request is refused
        /// with IlrToolConnectionException naming the id of the current holder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ConnectTool(IlrToolFactory toolFactory, string name)
        {
            // Both checks run before Create, so a refused request never builds a tool or changes
            // the list.
            if ((toolFactory.GetRequestedServices() & 1) != 0 && this.lock_stepper != 0)
            {
                throw new IlrToolConnectionException("Cannot connect tool, stepper resource are locked by connected tool (" + this.lock_stepper + ").");
            }
            if ((toolFactory.GetRequestedServices() & 2) != 0 && this.lock_controller != 0)
            {
                throw new IlrToolConnectionException("Cannot connect tool, controller resource are locked by connected tool (" + this.lock_controller + ").");
            }
            // The new tool is added and told it is connected before any lock is recorded.
            IlrDebugger debugger = toolFactory.Create(this.context, name);
            this.connectedTools.Add(debugger);
            debugger.NotifyConnect();
            // Count right after the add is the new tool's 1-based position. With two tools
            // connected and a request of 3 (both bits), both locks were 0, the tool gets id 3, and
            // both locks become 3.
            int toolId = this.connectedTools.Count;
            if ((toolFactory.GetRequestedServices() & 1) != 0)
            {
                this.lock_stepper = toolId;
            }
            if ((toolFactory.GetRequestedServices() & 2) != 0)
            {
                this.lock_controller = toolId;
            }
            this.ntools = this.connectedTools.Count;
            return toolId;
        }

        /// <summary>
        /// Number of connected tools, which is also the highest valid tool id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetConnectedToolNumber()
        {
            return this.ntools;
        }

        /// <summary>
        /// Removes the tool with the given 1-based id; ids outside 1..ntools are ignored. Example:
        /// three tools, controller held by 2 and stepper by 3. DisconnectTool(2) notifies and
        /// removes index 1 and clears the controller lock. ShiftLocksDown then moves the stepper
        /// from 3 to 2, its owner's new position, and ntools becomes 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisconnectTool(int toolId)
        {
            if (toolId > 0 && toolId <= this.ntools)
            {
                // The tool is notified while still in the list, before its removal renumbers later
                // tools.
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[toolId - 1];
                debugger.NotifyDisconnect();
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(this.connectedTools, toolId - 1);
                if (toolId == this.lock_stepper)
                {
                    this.lock_stepper = 0;
                }
                if (toolId == this.lock_controller)
                {
                    this.lock_controller = 0;
                }
                ShiftLocksDown(toolId);
            }
            // Recount runs even when the id was ignored.
            this.ntools = this.connectedTools.Count;
        }

        // Locks held by tools after the removed id follow their owners down one position.
        private void ShiftLocksDown(int removedId)
        {
            // Only ids strictly above the removed one move. A lock equal to it has just been
            // cleared by the caller, and 0 is never above a valid id of at least 1.
            if (this.lock_stepper > removedId)
            {
                this.lock_stepper--;
            }
            if (this.lock_controller > removedId)
            {
                this.lock_controller--;
            }
        }

        /// <summary>
        /// Removes a tool given by reference rather than by id. The tool is notified first, even if
        /// it is not in the list. The found 0-based index is turned into an id (index + 1) to clear
        /// and shift locks, the same way DisconnectTool does.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InnerDisconnection(IlrDebugger tool)
        {
            tool.NotifyDisconnect();
            int index = this.connectedTools.IndexOf(tool);
            if (index != -1)
            {
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(this.connectedTools, index);
                if (index + 1 == this.lock_stepper)
                {
                    this.lock_stepper = 0;
                }
                if (index + 1 == this.lock_controller)
                {
                    this.lock_controller = 0;
                }
                ShiftLocksDown(index + 1);
            }
            this.ntools = this.connectedTools.Count;
        }

        /// <summary>
        /// Notifies every tool in connection order, then empties the list and frees both resources,
        /// so the next factory connection may take either lock.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DisconnectTools()
        {
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyDisconnect();
            }
            this.connectedTools.Clear();
            this.lock_stepper = 0;
            this.lock_controller = 0;
            this.ntools = 0;
        }

        /// <summary>
        /// Adds a tool only if no equal entry is already listed, so a duplicate is ignored. It
        /// sends no NotifyConnect, returns no id and sets no lock, and ntools rises by one instead
        /// of being recounted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddConnectedTool(object tool)
        {
            if (!this.connectedTools.Contains(tool))
            {
                this.connectedTools.Add(tool);
                this.ntools++;
            }
        }

        /// <summary>
        /// Removes the first equal entry if present without notifying it, and leaves both lock ids
        /// as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveConnectedTool(object tool)
        {
            if (this.connectedTools.Contains(tool))
            {
                ILOG.J2CsMapping.Collections.Collections.Remove((IList)this.connectedTools, tool);
                this.ntools--;
            }
        }

        /// <summary>
        /// Unlike most Notify methods, these task and rule-flow events cast each entry to IlrTool,
        /// so every connected entry must be an IlrTool when they are raised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyBeginTask(TaskBase task)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrTool debugger = (IlrTool)this.connectedTools[i];
                debugger.NotifyBeginTask(task);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndTask(TaskBase task)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrTool debugger = (IlrTool)this.connectedTools[i];
                debugger.NotifyEndTask(task);
            }
        }

        /// <summary>
        /// Casts to IlrDebugger like most Notify methods, unlike the neighbouring task events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyTaskInstance(IlrRtTaskInstance instance)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyTaskInstance(instance);
            }
        }

        /// <summary>
        /// Rule-flow start and end use the IlrTool cast, like the task begin and end events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyStartRuleFlow(TaskBase task)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrTool debugger = (IlrTool)this.connectedTools[i];
                debugger.NotifyStartRuleFlow(task);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyEndRuleFlow(TaskBase task)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrTool debugger = (IlrTool)this.connectedTools[i];
                debugger.NotifyEndRuleFlow(task);
            }
        }

        /// <summary>
        /// Taskset additions and ruleset clearing go to each tool in connection order, like every
        /// other event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyAddTaskset(IlrTaskset taskset)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyAddTaskset(taskset);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyClearRuleset()
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyClearRuleset();
            }
        }

        /// <summary>
        /// Passes the ruleset factory through unchanged so tools can read the ruleset variables
        /// from it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyRulesetVariables(IlrRulesetFactory factory)
        {
            if (this.ntools == 0)
            {
                return;
            }
            for (int i = 0; i < this.ntools; i++)
            {
                IlrDebugger debugger = (IlrDebugger)this.connectedTools[i];
                debugger.NotifyRulesetVariables(factory);
            }
        }
	}
}
