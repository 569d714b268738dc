/*
 * Reuses instances of T: CreateObject takes the most recently freed object if there is one and
 * otherwise constructs a new one, and RemoveObject moves an object from the active list onto the
 * free stack.
 */
using System.Collections.Generic;

namespace Burst.System
{
    public class TObjectPool<T>
        where T:new()
    {
        List<T> mObjects = new List<T>();
        Stack<T> mFreeObjects = new Stack<T>();

        public TObjectPool()
        {
        }

        public T CreateObject()
        {
            if (mFreeObjects.Count > 0)
            {
                T freeObject = mFreeObjects.Pop();
                mObjects.Add(freeObject);
                return freeObject;
            }

            T newObject = new T();
            mObjects.Add(newObject);
            return newObject;
        }

        /// <summary>
        /// The object is pushed whether or not it was in the active list, so each object should be
        /// removed once.
        /// </summary>
        public void RemoveObject(T obj)
        {
            mObjects.Remove(obj);
            mFreeObjects.Push(obj);
        }

        public int ActiveObjectCount
        {
            get { return mObjects.Count; }
        }

        public int FreeObjectCount
        {
            get { return mFreeObjects.Count; }
        }
    }
}
