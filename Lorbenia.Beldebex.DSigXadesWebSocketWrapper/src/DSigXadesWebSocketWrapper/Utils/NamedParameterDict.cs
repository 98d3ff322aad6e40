/*
 * Wraps a Dictionary so that named parameters serialize, through ISerializable, as an object with
 * one member per key. Entries go in through Add or the indexer and come out through GetObjectData
 * or the non-generic enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils
{
    /// <summary>
    /// class to support native serialization to JSON, only used to retreive Args from JsonObj
    /// </summary>
    /// <typeparam name="K"></typeparam>
    /// <typeparam name="V"></typeparam>
    [Serializable]
    internal class NamedParameterDict<K, V> : ISerializable, IEnumerable
    {
        private Dictionary<K, V> dict = new Dictionary<K, V>();

        public NamedParameterDict() { }

        /// <summary>
        /// Reads nothing from info, so a deserialized instance is always empty.
        /// </summary>
        protected NamedParameterDict(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Each key's ToString text becomes a member name holding that key's value.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (K key in dict.Keys)
            {
                info.AddValue(key.ToString(), dict[key]);
            }
        }

        /// <summary>
        /// Throws if the key is already present; the indexer setter overwrites instead.
        /// </summary>
        public void Add(K key, V value)
        {
            this.dict.Add(key, value);
        }

        public V this[K index]
        {
            get
            {
                return dict[index];
            }

            set
            {
                dict[index] = value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dict.GetEnumerator();
        }
    }
}
