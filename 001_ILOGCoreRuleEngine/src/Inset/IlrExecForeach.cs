/*
 * Runs a foreach statement over an IlrDynamicArray, a System.Array or an ICollection, binding each
 * element to a rule variable and running the body once per element. Execute drives the iteration,
 * resetting the action index and level before each element so every pass starts at the same
 * position. ExecuteBlock checks each element against the variable's declared type, stores it in
 * the variable's location slot, notifies listeners and runs the body. A null collection raises a
 * formatted NullReferenceException wrapped in UserRuntimeException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecForeach : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecRhsVariable var;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrType typeofVar;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue collection;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool asArray = false;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecForeach(IlrExecRhsVariable var_0, IlrExecValue collection_1, bool asArray_2, IlrExecStatement[] statements)
			: base(statements)
		{
			this.var = var_0;
			if (var_0 != null)
			{
				if (var_0.type != null)
				{
					typeofVar = var_0.type.GetXOMClass();
				}
			}
			this.collection = collection_1;
			this.asArray = asArray_2;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ExecuteBlock(object value_, IlrMatchContext env, IlrExecStatementBlock block, int index, int level)
		{
			IlrReflect reflect = var.type.GetReflect();
			IlrReflectClass valClass = (value_ != null) ? reflect.MapClass(value_.GetType()) : reflect.ObjectClass();
			IlrType valType = valClass.GetXOMClass();
			// The runtime type of the element; a null element is typed as the object class.
			IlrType elementType = (value_ != null) ? reflect.GetXOMClass(value_) : reflect.ObjectClass().GetXOMClass();
			// A primitive variable needs an element whose native class equals that primitive's
			// wrapper, with no widening. A null element therefore fails too, being typed as the
			// object class, and the mismatch throws an InvalidCastException formatted from
			// Typing.70.
			if (var.type.IsPrimitive())
			{
				IlrType wrapperType = reflect.GetWrapperType(typeofVar);
				if (wrapperType.GetNativeClass() != (elementType.GetNativeClass()))
				{
					string a = "messages.Typing.70";
					object[] b = new object[2];
					b[0] = value_;
					b[1] = ((IlrModelElement)var.type).GetFullyQualifiedName();
					string s = IlrMessages.Format(a, b);
					InvalidCastException thrown = new InvalidCastException(s);
					throw new UserRuntimeException(thrown);
				}
			}
			else
			{
				// For a reference type a null element passes and is bound as null; otherwise the
				// declared type must be assignable from the element's type.
				if (value_ != null)
				{
					if (!typeofVar.IsAssignableFrom(elementType))
					{
						string a = "messages.Typing.70";
						object[] b = new object[2];
						b[0] = value_;
						b[1] = ((IlrModelElement)var.type).GetFullyQualifiedName();
						string s = IlrMessages.Format(a, b);
						InvalidCastException thrown = new InvalidCastException(s);
						throw new UserRuntimeException(thrown);
					}
				}
			}
			// The element is bound before the body runs, so the body reads the current element.
			env.SetLocationValue(var.index, value_);
			env.NotifyAssignVariable(var.name, var.type, value_, true);
			block.Execute(env, index, level);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			int action_index = env.actionKey.index;
			IlrActionKey key = env.actionKey;
			int level = ++key.level;
			object value_ = collection.GetValue(env);
			if (value_ == null)
			{
				string a = "messages.Typing.71";
				object[] b = new object[1];
				b[0] = ((IlrExecLocationValue)(object)collection).name;
				string s = IlrMessages.Format(a, b);
				NullReferenceException thrown = new NullReferenceException(s);
				throw new UserRuntimeException(thrown);
			}
			int actionIndex = action_index;
			if (asArray)
			{
				// IlrDynamicArray supplies its own length and Get; any other value is treated as a
				// System.Array.
				bool isDynamicArray = value_ is IlrDynamicArray;
				int length;
				if (isDynamicArray)
				{
					length = ((IlrDynamicArray)value_).length;
				}
				else
				{
					length = ((Array)value_).Length;
				}
				for (int count = 0; count < length; count++)
				{
					// Each element step is announced at the foreach's own index, so the position
					// is reset before NextAction.
					env.actionKey.index = actionIndex;
					env.actionKey.level = level;
					env.NextAction("NextValue");
					object element;
					if (isDynamicArray)
					{
						element = ((IlrDynamicArray)value_).Get(count);
					}
					else
					{
						element = Arrays.Get(value_, count);
					}
					// The body starts just after the foreach's own slot.
					ExecuteBlock(element, env, this, action_index + 1, level);
					int ctrlStatus = env.controlStatus;
					// Status 1 ends the iteration with the status unchanged; any other status is
					// reset to 4 first, and status 2 still ends it.
					if (ctrlStatus == 1)
					{
						break;
					}
					env.controlStatus = 4;
					if (ctrlStatus == 2)
					{
						break;
					}
				}
			}
			else
			{
				IlrClassDriver_Constants.ClassTester tester = var.type.GetTester();
				ICollection collection_1 = (ICollection)value_;
				IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(collection_1.GetEnumerator());
				while (i.HasNext())
				{
					env.actionKey.index = actionIndex;
					env.actionKey.level = level;
					env.NextAction("NextValue");
					object element = i.Next();
					// On the collection path an element that fails the type tester is skipped,
					// while the array path throws in ExecuteBlock; null elements are kept.
					if (element != null && !(tester.IsInstance(element)))
					{
						continue;
					}
					ExecuteBlock(element, env, this, action_index + 1, level);
					int ctrlStatus = env.controlStatus;
					if (ctrlStatus == 1)
					{
						break;
					}
					env.controlStatus = 4;
					if (ctrlStatus == 2)
					{
						break;
					}					
				} // while
			}
			// go to the end of the foreach statement
			env.actionKey.index = action_index + base.GetStatementCount() + 1;
			env.actionKey.level = level - 1;
		}
	}
}
