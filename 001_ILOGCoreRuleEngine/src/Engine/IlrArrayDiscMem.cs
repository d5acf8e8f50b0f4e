/*
 * Specializes the custom discrimination memory for collections held as object arrays, either plain
 * or wrapped in an IlrDynamicArray whose GetData supplies the array. Each entry point converts the
 * navigated value with ToArray and then walks its elements in index order. Before touching memory
 * it skips null elements, elements the class tester rejects and elements that fail the node tests.
 * InitMemory fills memory from scratch, IsObjectEnumerated answers membership for the base class's
 * UpdateObject, and UpdateContext reconciles the current elements against the previous contents
 * the base class hands in.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrArrayDiscMem : IlrCustomDiscMem
    {
        /// <summary>
        /// Set at construction and not changed here; it decides whether ToArray unwraps an
        /// IlrDynamicArray or casts the value straight to object[].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool dynamicArray;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrArrayDiscMem(IlrEngine engine, IlrDiscNode discNode, bool dynamicArray_0)
            : base(engine, discNode)
        {
            this.dynamicArray = dynamicArray_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private object[] ToArray(object arg)
        {
            object[] array = null;
            // Neither branch checks the type before casting, so the navigated value must match the
            // shape this flag selects.
            if (this.dynamicArray)
            {
                array = (object[]) ((IlrDynamicArray) arg).GetData();
            }
            else
            {
                array = (object[]) arg;
            }
            return array;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreDiscMem(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            object collection = this.GetNavigatedObject();
            // A null collection leaves memory unchanged. This includes the null that
            // GetNavigatedObject returns after a user exception has been handled.
            if (collection == null)
            {
                return;
            }
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            object[] array = this.ToArray(collection);
            int length = array.Length;
            for (int i = 0; i < length; i++)
            {
                object element = array[i];
                if (element != null)
                {
                    if (this.tester.IsInstance(element))
                    {
                        // Matching elements are inserted without SendAdd, because this fill runs
                        // on activation, on reset and on first attachment, before observers are
                        // told of changes.
                        if (this.Evaluate(context, element))
                        {
                            this.memory.Insert(element);
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(object arg, object element)
        {
            // arg is not null-checked here; the base UpdateObject tests the collection for null
            // before calling. Null slots are still compared, and support.SameObject decides what
            // counts as the same object.
            object[] array = this.ToArray(arg);
            int length = array.Length;
            for (int i = 0; i < length; i++)
            {
                if (this.support.SameObject(element, array[i]))
                {
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateContext(object arg, IlrList oldlist, bool flag)
        {
            // oldlist holds what memory contained before the base class cut it. Each surviving
            // element is taken out of oldlist, so whatever remains afterwards is reported as
            // removed by the caller.
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            object[] array = this.ToArray(arg);
            int length = array.Length;
            for (int i = 0; i < length; i++)
            {
                object element = array[i];
                if (element != null)
                {
                    if (this.tester.IsInstance(element))
                    {
                        if (this.Evaluate(context, element))
                        {
                            // A match keeps the previously stored instance and reports it as an
                            // update, while a new element is announced with SendAdd and then
                            // inserted. Example: old memory {a, b} and array [b, c] give an update
                            // for b and an add for c, and leave a in oldlist for removal.
                            object old = oldlist.Remove(element, this.support);
                            if (old != null)
                            {
                                this.memory.Insert(old);
                                this.SendUpdate(old, flag);
                            }
                            else
                            {
                                this.SendAdd(element);
                                this.memory.Insert(element);
                            }
                        }
                    }
                }
            }
        }
    }
}
