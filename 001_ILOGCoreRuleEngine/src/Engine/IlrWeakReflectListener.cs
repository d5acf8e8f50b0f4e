/*
 * Forwards reflect-update notifications to a listener held only through a weak reference, so
 * registering this wrapper does not keep the listener alive; once the listener is collected,
 * notifications are dropped.
 */
using System;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine
{
  using System;
  using IlrReflectListener = ILOG.CoreRuleEngine.Factory.IlrReflectListener;

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class IlrWeakReflectListener : IlrReflectListener
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal System.WeakReference listenerRef;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrWeakReflectListener(IlrReflectListener listener)
    {
      listenerRef = new System.WeakReference(listener);
    }

    /// <summary>
    /// Target is read once into a local, so the null check and the call use the same reference even
    /// if a collection happens in between.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void NotifyUpdateReflect()
    {
      IlrReflectListener listener = (IlrReflectListener)listenerRef.Target;
      if (listener != null)
        listener.NotifyUpdateReflect();
    }
  }//class
}//namespace
