/*
 * Keeps the idle objects of a bounded pool and creates new ones on demand. ReleaseObject hands out
 * the oldest idle object first. Failing that, it creates one through createObject while fewer than
 * the pool size have been made, and otherwise it returns null. AddObject puts an object back.
 * mObjCount counts the objects created here, while mCurrentObjCount counts those idle right now.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace ILOG.Rules.ExecutionServer.Session.Util
{
    internal sealed class PoolManager<T> where T:class
    {
        public event CreateObject createObject;
        private readonly Object mObjLock = new Object();
        private readonly Queue<T> mPoolQueue;
        private readonly Hashtable mObjPool;

        private readonly int POOL_SIZE;
        private int mCurrentObjCount;
        private int mObjCount;


        public PoolManager(int poolSize)
        {
            POOL_SIZE = poolSize;
            mPoolQueue = new Queue<T>(poolSize);
            mObjPool = new Hashtable(poolSize);
        }
        public void AddObject(T obj)
        {
            lock (this.mObjLock)
            {
                // Keyed by hash code, so returning an object whose hash code is already pooled
                // makes Hashtable.Add throw before anything is queued or counted.
                this.mObjPool.Add(obj.GetHashCode(), obj);
                this.mPoolQueue.Enqueue(obj);
                this.mCurrentObjCount++;
            }
        }

        public T ReleaseObject()
        {
            lock (this.mObjLock)
            {
                if (this.mCurrentObjCount != 0)
                {
                    T obj =  this.mPoolQueue.Dequeue();
                    this.mObjPool.Remove(obj.GetHashCode());
                    this.mCurrentObjCount -= 1;
                    return obj;
                }
                else if (mObjCount < POOL_SIZE && mObjCount < this.POOL_SIZE)
                {
                    T obj = (T)this.createObject();
                    this.mObjCount++;
                    return obj;
                }
                else
                {
                    return null;
                }
          }
        }

        public int CurrentObjectsInPool
        {
            get
            {
                return mCurrentObjCount;
            }
        }

        public int ObjectsInPool
        {
            get
            {
                return this.mObjCount;
            }
        }

        public int MaxObjectsInPool
        {
            get {
            return POOL_SIZE;
            }
        }
    }
}
