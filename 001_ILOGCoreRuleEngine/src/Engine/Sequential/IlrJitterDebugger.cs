/*
 * Relays debugging events from the calling code to the engine's event dispatcher. It turns the
 * integer indexes that callers pass in into actions, names, types, reflected methods, fields,
 * functions and rule names through a lookup map. It keeps a stack of action keys, each a name with
 * a running action index and a nesting level. Beginning a rule instance or a function pushes a key
 * and reports a starting action, and the matching end call pops it. Most notifications are dropped
 * unless the notifying flag is on; the rule instance begin methods switch it on and the end
 * methods switch it off, so guarded events flow only between those calls, and every begin must be
 * paired with its end to keep the stack aligned.
 */
using System.Reflection;
using System.Collections;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// Class IlrJitterDebugger
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrJitterDebugger
    {

        /// <summary>
        /// Method IlrJitterDebugger
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrJitterDebugger()
        {
            // Being private, this can be called only from inside the class; unlike the public
            // constructor it leaves the map, context and key stack null and pushes no root key.
            notifying = false;
            map = null;
            context = null;
            actionKeys = null;
        }


        /// <summary>
        /// Method IlrJitterDebugger
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrJitterDebugger(IlrJitterDebuggerMap map_0, RuleEngineBase context_1)
        {
            // Starts with guarded notifications off; they turn on when a rule instance begins.
            notifying = false;
            map = map_0;
            context = context_1;
            actionKeys = new ArrayList();
            // Pushes a root key with an empty name, index 0 and level 0, so GetActionKey and the
            // index and level accessors have a top key before any rule or function has begun, and
            // paired begin and end calls never pop below it.
            this.PushActionKey(new IlrActionKey("", 0, 0));
        }


        /// <summary>
        /// Method IsNotifying
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsNotifying()
        {
            // Reports whether the guarded Notify methods will currently dispatch anything; the
            // begin and end instance methods change this as a side effect.
            return notifying;
        }


        /// <summary>
        /// Method SetNotifying
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetNotifying()
        {
            // Same as SetNotifying(true).
            SetNotifying(true);
        }


        /// <summary>
        /// Method SetNotifying
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetNotifying(bool on)
        {
            // Sets the flag directly; a later begin or end instance call will set it to true or
            // false again.
            notifying = on;
        }


        /// <summary>
        /// Method GetMap
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrJitterDebuggerMap GetMap()
        {
            return map;
        }


        /// <summary>
        /// Method GetContext
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public RuleEngineBase GetContext()
        {
            return context;
        }


        /// <summary>
        /// Method PushActionKey
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void PushActionKey(IlrActionKey actionKey)
        {
            // Adds the key to the list; GetActionKey and PopActionKey treat the last element as
            // the top, so the list works as a stack. The begin methods push first and then advance
            // the index and level of the key they hold.
            ILOG.J2CsMapping.Collections.Collections.Add(this.actionKeys, actionKey);
        }

        /// <summary>
        /// Method PopActionKey
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrActionKey PopActionKey()
        {
            // Removes and returns the last element. With an empty list, top is -1 and the
            // ArrayList indexer throws ArgumentOutOfRangeException before anything is removed.
            // Example: with the root key and one rule key held, size is 2 and top is 1, so the
            // rule key is returned and the root key becomes the top again.
            int size = this.actionKeys.Count;
            int top = size - 1;
            IlrActionKey r = (IlrActionKey)actionKeys[top];
            ILOG.J2CsMapping.Collections.Collections.RemoveAt(actionKeys, top);
            return r;
        }


        /// <summary>
        /// Method GetActionKey
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrActionKey GetActionKey()
        {
            // Reads the top key without removing it, and throws on an empty list because index -1
            // is out of range. Every index and level accessor below goes through this method, so
            // each acts on whichever rule or function key was pushed most recently.
            int size = this.actionKeys.Count;
            int top = size - 1;
            IlrActionKey r = (IlrActionKey)actionKeys[top];
            return r;
        }


        /// <summary>
        /// Method GetActionIndex
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetActionIndex()
        {
	    // The index counts the actions reported under the top key: NotifyNextAction reports the
	    // current value and then adds one.
	    IlrActionKey cur = GetActionKey();
            return cur.index;
        }


        /// <summary>
        /// Method SetActionIndex
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetActionIndex(int index)
        {
            // Overwrites the index of the top key only; the next NotifyNextAction reports this
            // value.
            IlrActionKey cur = GetActionKey();
            cur.index = index;
        }


        /// <summary>
        /// Method MoveActionIndex
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void MoveActionIndex(int count)
        {
	    // Shifts the top key's index by count, which may be negative; for example, index 4 with
	    // count -2 gives 2.
	    IlrActionKey cur = GetActionKey();
            cur.index += count;
        }


        /// <summary>
        /// Method GetActionLevel
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetActionLevel()
        {
	    // Nesting level of the top key; the begin methods set it to 1 right after reporting their
	    // starting action.
	    IlrActionKey cur = GetActionKey();
            return cur.level;
        }


        /// <summary>
        /// Method SetActionLevel
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetActionLevel(int level)
        {
	    // Overwrites the level of the top key only; keys lower in the stack keep their own levels.
	    IlrActionKey cur = GetActionKey();
            cur.level = level;
        }


        /// <summary>
        /// Method MoveActionLevel
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void MoveActionLevel(int count)
        {
	    // Adds count to the top key's level; for example, level 1 with count 2 gives 3.
	    IlrActionKey cur = GetActionKey();
            cur.level += count; 
        }


        /// <summary>
        /// Method IncrementActionLevel
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void IncrementActionLevel()
        {
	    IlrActionKey cur = GetActionKey();
            cur.level++;
        }


        /// <summary>
        /// Method DecrementActionLevel
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void DecrementActionLevel()
        {
	    IlrActionKey cur = GetActionKey();
            cur.level--;
        }


        /// <summary>
        /// Method NotifyNextAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyNextAction(int actionIndex)
        {
            // Reports the action text that the map holds for actionIndex together with the top
            // key, then advances that key's index so the next action is reported one higher.
            // Example: right after a rule instance begins, the rule key has index 1, so the first
            // action goes out with index 1 and leaves it at 2. The actionIndex argument selects
            // only the text; the numbering comes from the key.
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                string action = map.GetAction(actionIndex);
                IlrActionKey actionKey = GetActionKey();
                eventDispatcher.NotifyNextAction(action, actionKey);
                actionKey.index++;
            }
        }


        /// <summary>
        /// Method NotifyMethodCall
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyMethodCall(int methodIndex)
        {
            if (notifying)
            {
                // Looks up the reflected method by index and dispatches only when it has a native
                // MethodInfo; otherwise the call produces no event. The dispatcher receives null
                // as its first argument.
                IlrReflectMethod method = map.GetMethod(methodIndex);
                MethodInfo mtd = method.GetNativeMethod();
                if (mtd != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyMethodCall(null, mtd);
                }
            }
        }
        
        
        /// <summary>
        /// Method NotifyStaticMethodCall
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyStaticMethodCall(int methodIndex)
        {
            if (notifying)
            {
                // Uses the same lookup and null check as NotifyMethodCall, but reports through the
                // static-call event, which takes only the MethodInfo.
                IlrReflectMethod method = map.GetMethod(methodIndex);
                MethodInfo field = method.GetNativeMethod();
                if (field != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyStaticMethodCall(field);
                }
            }
        }
        
        
        /// <summary>
        /// Method NotifyAssignVariable
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignVariable(int nameIndex, int typeIndex, object value_ren, bool inActions)
        {
            if (notifying)
            {
                // Resolves the variable's name and type from their separate map indexes; value_ren
                // and inActions pass through unchanged.
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                string variableName = map.GetName(nameIndex);
                IlrReflectClass variableType = map.GetType(typeIndex);
                eventDispatcher.NotifyAssignVariable(variableName, variableType, value_ren,
                                                     inActions);
            }
        }


        /// <summary>
        /// Method NotifyAssignRulesetVariable
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignRulesetVariable(int nameIndex, int typeIndex, object value_ren, bool
                                                inActions)
        {
            if (notifying)
            {
                // Same resolution as NotifyAssignVariable, reported as a ruleset variable
                // assignment.
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                string variableName = map.GetName(nameIndex);
                IlrReflectClass variableType = map.GetType(typeIndex);
                eventDispatcher.NotifyAssignRulesetVariable(variableName, variableType,
                                                            value_ren, inActions);
            }
        }


        /// <summary>
        /// Method NotifyBeginFunction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyBeginFunction(int functionIndex)
        {
            if (notifying)
            {
                // Opens a new key named by the function identifier, so actions inside the function
                // are numbered apart from the caller's. Order matters: the key is pushed,
                // "StartingFunction" is reported with index 0 and level 0, and then the key moves
                // to index 1 and level 1, so the function's first NotifyNextAction reports index
                // 1. The begin-function event goes out last.
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                IlrFunction function = map.GetFunction(functionIndex);
                string s = function.GetIdentifier();
                IlrActionKey actionKey = new IlrActionKey(s,0,0,IlrActionKey.Function);
                PushActionKey(actionKey);
                eventDispatcher.NotifyNextAction("StartingFunction", actionKey);
                actionKey.index++;
                actionKey.level++;
                eventDispatcher.NotifyBeginFunction(function);
            }
        }


        /// <summary>
        /// Method NotifyEndFunction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyEndFunction(int functionIndex, object returnValue)
        {
            if (notifying)
            {
                // Reports the end with the return value, then pops the function key so the
                // caller's key is on top again, with its index as it stood before the call. This
                // runs only while notifying, the same condition under which NotifyBeginFunction
                // pushes.
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                IlrFunction function = map.GetFunction(functionIndex);
                eventDispatcher.NotifyEndFunction(function, returnValue);
                PopActionKey();
            }
        }


        /// <summary>
        /// Method NotifyAssignArrayElement
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignArrayElement(object array, int index)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                // Wraps the single index in a one-element array so the dispatcher sees one form
                // for every rank; for example, index 3 becomes {3}.
                int [] index_ = { index };
                eventDispatcher.NotifyAssignArrayElement(array, index_);
            }
        }
        
        
        /// <summary>
        /// Method NotifyAssignArrayElement
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignArrayElement(object array, int[] indexes)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                // Multi-dimensional form; indexes is passed through as given.
                eventDispatcher.NotifyAssignArrayElement(array, indexes);
            }
        }
        
        
        /// <summary>
        /// Method NotifyAssignField
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignField(object obj0, int fieldIndex, object newValue)
        {
            if (notifying)
            {
                // Dispatches only when the reflected field has a native FieldInfo; a field without
                // one produces no event.
                IlrReflectField field = map.GetField(fieldIndex);
                FieldInfo fld = field.GetNativeField();
                if (fld != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyAssignField(obj0, fld, newValue);
                }
            }
        }
        
        
        /// <summary>
        /// Method NotifyEndAssignField
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyEndAssignField(object obj0, int fieldIndex, object newValue)
        {
            if (notifying)
            {
                // End counterpart of NotifyAssignField, with the same lookup and null check.
                IlrReflectField field = map.GetField(fieldIndex);
                FieldInfo fld = field.GetNativeField();
                if (fld != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyEndAssignField(obj0, fld, newValue);
                }
            }
        }


        /// <summary>
        /// Method NotifyAssignStaticField
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssignStaticField(int fieldIndex, object newValue)
        {
            if (notifying)
            {
                // Static form: there is no owning object, only the field and the new value.
                IlrReflectField field = map.GetField(fieldIndex);
                FieldInfo fld = field.GetNativeField();
                if (fld != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyAssignStaticField(fld, newValue);
                }
            }
        }
        
        
        /// <summary>
        /// Method NotifyEndAssignStaticField
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyEndAssignStaticField(int fieldIndex, object newValue)
        {
            if (notifying)
            {
                // End counterpart of NotifyAssignStaticField, with the same lookup and null check.
                IlrReflectField field = map.GetField(fieldIndex);
                FieldInfo fld = field.GetNativeField();
                if (fld != null)
                {
                    IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                    eventDispatcher.NotifyEndAssignStaticField(fld, newValue);
                }
            }
        }


        /// <summary>
        /// Method NotifyAssertAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyAssertAction(object obj0)
        {
            // This method and the apply, modify, update and retract notifications below forward
            // the object unchanged and need no map lookup.
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                eventDispatcher.NotifyAssertAction(obj0);
            }
        }


        /// <summary>
        /// Method NotifyApplyAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyApplyAction(object obj0)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                eventDispatcher.NotifyApplyAction(obj0);
            }
        }

        /// <summary>
        /// Method NotifyModifyAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyModifyAction(object obj0)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                eventDispatcher.NotifyModifyAction(obj0);
            }
        }


        /// <summary>
        /// Method NotifyUpdateAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyUpdateAction(object obj0)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                eventDispatcher.NotifyUpdateAction(obj0);
            }
        }


        /// <summary>
        /// Method NotifyRetractAction
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyRetractAction(object obj0)
        {
            if (notifying)
            {
                IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
                eventDispatcher.NotifyRetractAction(obj0);
            }
        }

        /// <summary>
        /// Method NotifyBeginSequentialInstance
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyBeginSequentialInstance(int ruleNameIndex, object[] tuple, int priority)
        {
            // Not gated by notifying. It resolves the rule by name in the context's ruleset,
            // pushes a new rule key, and reports the instance start followed by a "StartingRule"
            // action at index 0 and level 0. It then moves the key to index 1 and level 1.
            // Notifying is turned on last, so the guarded methods report only the rule's body.
            string ruleName = map.GetRuleName(ruleNameIndex);
            RuleSetBase ruleset = context.GetRuleset();
            RuleBase rule = ruleset.GetRule(ruleName);
            IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
            IlrActionKey actionKey = new IlrActionKey(ruleName,0,0,IlrActionKey.Rule);
            PushActionKey(actionKey);
            eventDispatcher.NotifyBeginSequentialInstance(rule, tuple, priority);
            eventDispatcher.NotifyNextAction("StartingRule", actionKey);
            actionKey.index++;
            actionKey.level++;
            notifying = true;
        }


        /// <summary>
        /// Method NotifyEndSequentialInstance
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyEndSequentialInstance(int ruleNameIndex, object[] tuple, int priority)
        {
            // Also ungated: it looks the rule up again by name, reports the end, pops the rule key
            // and turns notifying off. Guarded events after this are dropped until the next begin.
            string ruleName = map.GetRuleName(ruleNameIndex);
            RuleSetBase ruleset = context.GetRuleset();
            RuleBase rule = ruleset.GetRule(ruleName);
            IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
            eventDispatcher.NotifyEndSequentialInstance(rule, tuple, priority);
            PopActionKey();
            notifying = false;
        }


        /// <summary>
        /// Method NotifyBeginInstance
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyBeginInstance(RuleInstance instance)
        {
            // Follows the same sequence as NotifyBeginSequentialInstance, but the name, rule,
            // tuple and priority come from the instance instead of the map and ruleset; the event
            // sent is still the sequential-instance begin.
            string ruleName = instance.GetRuleName();
            RuleBase rule = instance.GetRule();
            object[] tuple = instance.InternalGetObjects();
            int priority = instance.GetPriority();

            IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
            IlrActionKey actionKey = new IlrActionKey(ruleName,0,0,IlrActionKey.Rule);
            PushActionKey(actionKey);
            eventDispatcher.NotifyBeginSequentialInstance(rule, tuple, priority);
            eventDispatcher.NotifyNextAction("StartingRule", actionKey);
            actionKey.index++;
            actionKey.level++;
            notifying = true;
        }


        /// <summary>
        /// Method NotifyEndInstance
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void NotifyEndInstance(RuleInstance instance)
        {
            // Mirrors NotifyEndSequentialInstance using the instance's rule, objects and priority,
            // and likewise pops the key and turns notifying off.
            RuleBase rule = instance.GetRule();
            object[] tuple = instance.InternalGetObjects();
            int priority = instance.GetPriority();
            IlrEventDispatcher eventDispatcher = context.GetEventDispatcher();
            eventDispatcher.NotifyEndSequentialInstance(rule, tuple, priority);
            PopActionKey();
            notifying = false;
        }


        /// <summary>
        /// Gates every Notify method except the four instance begin and end methods, which set it
        /// to true and false.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool notifying;
        /// <summary>
        /// Translates the integer indexes passed by callers into actions, names, types, methods,
        /// fields, functions and rule names.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrJitterDebuggerMap map;
        /// <summary>
        /// Supplies the event dispatcher for every notification and the ruleset used to find rules
        /// by name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private RuleEngineBase context;
        /// <summary>
        /// Stack of action keys with the top at the end; the public constructor puts a root key at
        /// the bottom.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ArrayList actionKeys;
    }
}
