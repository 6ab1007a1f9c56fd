/*
 * Provides a keyed store of values that does nothing until Init is called. Before Init, Add and
 * Remove are ignored, Get returns default(V), Contains returns false and Count returns 0. Each
 * Init call creates a new empty map, so calling it again drops all stored entries. The flag passed
 * to Init chooses how Add treats a key that is already stored.
 */
using BrataRen.Framework.Factory;
using System;

namespace BrataRen.Framework.Factory
{
    public abstract class AbstractFactory<K, V> : IFactory
    {

        private Framework.Common.KeyValueContainer<K, V> factoryDataMap;

        // Keeps track if the current factory has been initialized.
        protected bool initialized = false;
        /// <summary>
        /// When true, Add keeps the first value stored for a key and ignores later ones.
        /// </summary>
        private bool storeAsSingleton;
        protected bool instanceFactory = false;

        /// <summary>
        /// Not read here; subclasses use it to supply their starting data.
        /// </summary>
        protected IFactoryInitalizer<V> initializer;

        protected AbstractFactory() { }

        public virtual bool Init(bool i_storeAsSingleton = false)
        {
            this.factoryDataMap = new Framework.Common.KeyValueContainer<K, V>();
            this.initialized = true;
            this.storeAsSingleton = i_storeAsSingleton;
            return this.initialized;
        }

        public void Add(K i_objectKey, V i_objectValue)
        {
            if (this.initialized == true)
            {
                // In non-singleton mode every pair goes straight to Put, whether or not the key is
                // already present.
                if (this.storeAsSingleton == false)
                {
                    this.factoryDataMap.Put(i_objectKey, i_objectValue, false);
                }
                else
                {
                    if (this.factoryDataMap.Contains(i_objectKey) == false)
                    {
                        this.factoryDataMap.Put(i_objectKey, i_objectValue, false);
                    }
                }
            }
        }

        public bool IsInitialized()
        {
            return this.initialized;
        }

        public V Get(K i_objectKey)
        {
            return this.initialized == true ? this.factoryDataMap.Get(i_objectKey) : default(V);
        }

        public void Remove(K i_objectKey)
        {
            if (this.initialized == true)
            {
                this.factoryDataMap.Remove(i_objectKey);
            }
        }

        public bool Contains(K i_objectKey)
        {
            // A null key short-circuits to false before the map is queried.
            return this.initialized == true && i_objectKey != null && this.factoryDataMap.Contains(i_objectKey) == true;
        }

        /// <summary>
        /// Leaves the map and the initialized flag unchanged and returns true regardless.
        /// </summary>
        public bool Destroy()
        {
            // Called when the factory is destroyed.
            return true;
        }

        public int Count()
        {
            return this.initialized == true ? this.factoryDataMap.Count() : 0;
        }
    }
}
