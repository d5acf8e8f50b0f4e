/*
 * Lends out pooled resources with a bounded wait and first-come order. PoolManager holds the idle
 * objects and creates new ones, up to the pool size, through CreateResource, which forwards to the
 * createResource event. When nothing is free, a caller joins a queue of waiting threads and polls.
 * While that queue is non-empty, only the thread at its head may take the next available object,
 * so newer callers can't get ahead of it. A caller that waits past the timeout leaves the queue
 * and gets an exception; resources come back through FreeObject.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ILOG.Rules.ExecutionServer.Session.Util
{
    /// <summary>
    /// Factory a pool user attaches to createResource. PoolManager casts its result to T.
    /// </summary>
    public delegate object CreateResource();
    public sealed class GenericPool<T> where T:class
    {
        private readonly object mPoolQueueLock = new Object();
        private readonly Queue<Thread> mPoolQueue = new Queue<Thread>();
        private readonly PoolManager <T>mPoolManager;
        /// <summary>
        /// Both delays are in milliseconds: tryDelay is the sleep between polls and timeOutDeplay
        /// is the total wait allowed.
        /// </summary>
        private readonly int tryDelay;
        private readonly int timeOutDeplay;
        public event CreateResource createResource;

        public GenericPool(int tryDelay, int timeOutDeplay, int poolSize)
        {
            this.mPoolManager = new PoolManager<T>(poolSize);
            this.mPoolManager.createObject+=new CreateObject(CreateResource);
            this.timeOutDeplay = timeOutDeplay;
            this.tryDelay = tryDelay;
        }

        /// <summary>
        /// Rebuilds the queue without the given thread while keeping the others in their order.
        /// Callers must hold mPoolQueueLock.
        /// </summary>
        private void RemoveFromQueue(Thread thread)
        {
            Thread[] threadTemps = this.mPoolQueue.ToArray();
            this.mPoolQueue.Clear();
            foreach (Thread temp in threadTemps)
            {
                if (temp != thread)
                {
                    this.mPoolQueue.Enqueue(temp);
                }
            }
        }
        private object CreateResource()
        {
            // With no handler attached, any attempt to grow the pool fails with
            // PoolResourceCreationException.
            if (this.createResource == null)
            {
                throw new ILOG.Rules.ExecutionServer.Xu.Util.PoolResourceCreationException();
            }
            else{
                return this.createResource();
            }
        }
        public T GetObject()
        {
            T resource = this.TryGetResource();
            bool getDone = resource != null;
            if (!getDone)
            {
                // The clock starts after the first failed try. For example, tryDelay 50 and
                // timeOutDeplay 1000 allow about 20 retries before the exception.
                DateTime start = DateTime.Now;
                while (true)
                {
                    DateTime end = DateTime.Now;
                    TimeSpan time = end.Subtract(start);
                    if (time.TotalMilliseconds >= timeOutDeplay)
                    {
                        // The thread leaves the queue before throwing so it no longer holds up the
                        // threads behind it.
                        lock (this.mPoolQueueLock)
                        {
                            this.RemoveFromQueue(Thread.CurrentThread);
                        }
                        String errorMessage = ExecutionServer.Execution.Properties.ExecutionCodeMessage.GetMessage("RESES_POOL_0001");
                        throw new ILOG.Rules.ExecutionServer.Xu.Util.ExceedPoolSizeException(errorMessage);
                    }
                    Thread.Sleep(tryDelay);
                    resource = this.TryGetResource();
                    if (resource != null)
                    {
                        return resource;
                    }
                }
            }
            else
            {
                return resource;
            }
        }

        public void FreeObject(T resource)
        {
            this.mPoolManager.AddObject(resource);
        }

        private T TryGetResource()
        {
            // All queue decisions happen under this one lock; the inner locks on the same object
            // simply re-enter it.
            lock (this.mPoolQueueLock)
            {
            if (this.mPoolQueue.Count == 0)
            {
                T resource = this.mPoolManager.ReleaseObject();
                if (resource != null)
                {
                    return resource;
                }
                else
                {
                    lock (this.mPoolQueueLock)
                    {
                        // First waiter: the thread queues itself and returns null, which sends
                        // GetObject into its polling loop.
                        this.mPoolQueue.Enqueue(Thread.CurrentThread);
                    }
                }
            }
            else
            {
                // Other threads are waiting, so only the head may take an object, and it leaves
                // the queue only after it actually gets one.
                if (this.mPoolQueue.Peek() != Thread.CurrentThread)
                {
                    return null;
                }
                else
                {
                    T resourceInPool = this.mPoolManager.ReleaseObject();
                    if (resourceInPool != null)
                    {
                        lock (this.mPoolQueueLock)
                        {
                            this.mPoolQueue.Dequeue();
                        }
                    }
                    return resourceInPool;
                }
            }
            }
            return null;
        }
    }
}
