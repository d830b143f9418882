using System;
using System.Collections.Generic;

namespace org.ralnovel.Common {
    /// <summary>
    /// Wrapper for Dictionary to simplify processing lists of name/value enum pairs. Could be a [Flags(byte)] but doesn't have to be.
    /// </summary>
    public class EnumListGeneric<TKey, TValue> : Dictionary<TKey, TValue> {
        public bool HasKey(TKey key) {
            // Keys match by their ToString text rather than by the dictionary's own comparer.
            foreach (TKey k in this.Keys) {
                if (key.ToString() == k.ToString()) { return true; }
            }
            return false;
        }
        public bool HasValue(TValue value) {
            foreach (TValue v in this.Values) {
                if (value.ToString() == v.ToString()) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Goes through the base Dictionary.Add, so a duplicate key throws ArgumentException.
        /// </summary>
        public void Add(TKey key, TValue value) {
            this._Add(key, value);
        }
        public void Remove(TKey key) {
            base.Remove(key);
        }
        /// <summary>
        /// Exposes only a getter, so entries cannot be assigned through this type's indexer.
        /// </summary>
        public TValue this[TKey index] {
            get { return base[index]; }
        }
        protected void _Add(TKey key, TValue value) {
            base.Add(key, value);
        }
    }

    public class EnumList : EnumListGeneric<int, string> { }
}
