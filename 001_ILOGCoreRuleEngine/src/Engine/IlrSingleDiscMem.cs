/*
 * Memory of a discrimination node whose input is one navigated object rather than a collection.
 * InitMemory stores that object when it passes the type test and Evaluate. UpdateContext re-checks
 * the object and treats it as an update or an add, depending on the list of objects held before.
 */
using ILOG.CoreRuleEngine.Inset;
using System;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrSingleDiscMem : IlrCustomDiscMem
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSingleDiscMem(IlrEngine engine, IlrDiscNode discNode)
            : base(engine, discNode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreDiscMem(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InitMemory()
        {
            IlrMatchContext env = engine.matchContext;
            System.Object obj = GetNavigatedObject();
            // A null navigated object, one of the wrong type or one failing the tests leaves the
            // memory empty.
            if (obj == null)
                return;
            if (!tester.IsInstance(obj))
                return;
            if (!Evaluate(env, obj))
                return;
            memory.Insert(obj);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(System.Object arg, System.Object element)
        {
            // Enumeration is decided only by the support's SameObject comparison between element
            // and arg.
            return support.SameObject(element, arg);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateContext(System.Object obj0, IlrList oldlist, System.Boolean flag)
        {
            // On any failed guard, nothing is inserted or sent and oldlist is left as it was.
            if (obj0 == null)
                return;
            if (!tester.IsInstance(obj0))
                return;
            if (!Evaluate(engine.matchContext, obj0))
                return;
            // If the object was held before, the previous instance taken from oldlist is
            // re-inserted and an update is sent for it. Otherwise an add is sent before the new
            // object is inserted.
            System.Object oldobj = oldlist.Remove(obj0, support);
            if (oldobj != null)
            {
                memory.Insert(oldobj);
                SendUpdate(oldobj, flag);
            }
            else
            {
                SendAdd(obj0);
                memory.Insert(obj0);
            }
        }
    }
}
