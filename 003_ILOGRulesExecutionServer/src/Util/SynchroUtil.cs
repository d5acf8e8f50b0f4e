/*
 * Pairs a Monitor lock on a SynchroObject with a counter kept in that object. Lock enters the
 * monitor and then increments the count; Unlock decrements it and then exits. The count thus
 * tracks how many entries are held. An Unlock with no matching Lock drives it below zero and
 * throws OutOfSynchronization.
 */
using System;
using System.Threading;

namespace ILOG.Rules.ExecutionServer.Util
{
    class SynchroUtil
    {
        internal static void Lock(String method, SynchroObject lockedObject)
        {
            Monitor.Enter(lockedObject);
            lockedObject.Lock();
        }

        internal static void Lock(SynchroObject lockedObject)
        {
            Monitor.Enter(lockedObject);
            lockedObject.Lock();
        }


        internal static void Unlock(String method, SynchroObject lockedObject)
        {
            lockedObject.Unlock();                         
            Monitor.Exit(lockedObject);
        }

        internal static void Unlock(SynchroObject lockedObject)
        {
            lockedObject.Unlock();
            Monitor.Exit(lockedObject);
        }

    }


    public class SynchroObject
    {
        private String label;

        private int count = 0;

        public SynchroObject(String label)
        {
            this.label = label;
        }


        public override string ToString()
        {
            // Shows the label and the current count; for example, label q with two held locks
            // gives q:2.
            return label + ":" + count;
        }

        internal void Lock()
        { count++;
        }

        internal void Unlock()
        {
            count--;
            if (count < 0)
                throw new OutOfSynchronization(label);
        }
    }

    class OutOfSynchronization : Exception        
    {
        public OutOfSynchronization(String label)
            : base("OutofSynchronization in object " + label)
        { }            
    }
}
